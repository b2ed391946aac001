using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class PlayerControllerX : MonoBehaviour
{
    [SerializeField] AudioSource burpSound;
    [SerializeField] AudioSource yellSound;
    [SerializeField] AudioSource backgroundMusic;
    [SerializeField] AudioSource yaySound;

    
    

    private Rigidbody playerRb;
    private SpawnManagerX spawnManager;
    private Animator playerAnim;

    [SerializeField] private bool isOnGround = true;
    private bool jumpPressed;
    [SerializeField] float collectibleCooldown = 0.5f;

    public float speed = 5f;
    public float sprintSpeed = 2f;
    public float jumpForce = 5f;
    private int collectionCount;
    private float rotationSpeed = 100f;
    

    private float timer =60;
    
    private List<GameObject> collectedList = new List<GameObject>();
    private List<GameObject> allCollectibles = new List<GameObject>();

    public bool isGameActive;

    public float horizontalInput;
    public float forwardInput;

    public TextMeshProUGUI collectedText;
    public TextMeshProUGUI gameOverText;
    public TextMeshProUGUI timerText;
    public TextMeshProUGUI winText;

    public Button restartButton;
    public Button quitButton;
    public Button quitButton2;
    

    public GameObject titleScreen;
    
    private bool canCollect = true;

    


    // Start is called before the first frame update
    void Start()
    {
        

        
       
        isGameActive = false;

        timerText.text = "Timer: " + Mathf.FloorToInt(timer).ToString();

        spawnManager = FindObjectOfType<SpawnManagerX>();

        
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) && isGameActive)
        {
            jumpPressed = true;
        }
    }

    void FixedUpdate()
    {
        if (isGameActive)
        {
            MovePlayer();
            JumpPlayer();
            RotatePlayer();
            UpdateTimer();
        }
    }

    private void JumpPlayer()
    {
        if (jumpPressed && isOnGround)
        {
            playerRb.AddForce(Vector3.up * jumpForce, ForceMode.Impulse); 
            isOnGround = false; 
        }
        jumpPressed = false;
    }

    private void MovePlayer()
    {
        forwardInput =Input.GetAxis("Vertical");
        transform.Translate(Vector3.forward * Time.deltaTime * speed * forwardInput);

        playerAnim.SetFloat("Speed_f", Mathf.Abs(forwardInput));
    }

    private void RotatePlayer()
    {
        float horizontalInput = Input.GetAxis("Horizontal");

        transform.Rotate(Vector3.up, horizontalInput * rotationSpeed * Time.deltaTime);
    }

    

    private void OnTriggerEnter(Collider other)
    {
        

        if (canCollect) 
        {
            if (other.gameObject.CompareTag("Collectible"))
            {
                collectedList.Add(other.gameObject);
                UpdateCollectionCount(1);
                WinGame();

                if (burpSound != null)
                {
                    burpSound.Play();
                } else
                {
                    Debug.LogWarning("Burp sound is null!");
                }
                    
                Destroy(other.gameObject);
                StartCoroutine(CooldownCoroutine());
            }
        }
        
        
       

        if (other.gameObject.CompareTag("Enemy"))
        {
            if (yellSound != null)
            {
                yellSound.Play();
                if(!gameObject.CompareTag("Enemy"))
                {
                    GameOver();
                    Time.timeScale = 0;
                }
                    
            } else
            {
                Debug.LogWarning("Yell sound is null!");
            }
        }
       

        if (other.gameObject.CompareTag("Powerup")) 
        {
            

            speed *= 2;
            Destroy(other.gameObject);
            StartCoroutine(PowerupCountdownRoutine());
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        isOnGround = true;
    }

   

    private void UpdateCollectionCount(int collectibleToAdd)
    {
        collectionCount += collectibleToAdd;
        collectedText.text = "Bottles collected: " + collectionCount + " / 3"; 
    }

    private IEnumerator PowerupCountdownRoutine()
    {
        yield return new WaitForSeconds(5);
        speed /= 2;
    }

   public void GameOver()
    {
        restartButton.gameObject.SetActive(true);
        quitButton.gameObject.SetActive(true);
        gameOverText.gameObject.SetActive(true);
        isGameActive = false;
        backgroundMusic.Stop();
        
    }

   public void RestartGame()
    {
        

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

        Time.timeScale = 1;
    }

    public void StartGame()
    {
        timerText.gameObject.SetActive(true);
        timer = 60;
        timerText.text = "Timer: " + Mathf.FloorToInt(timer).ToString();

        titleScreen.SetActive(false);
        
        collectedText.gameObject.SetActive(true);
        isGameActive = true;
        playerRb = GetComponent<Rigidbody>();

        AudioSource[] audioSources = GetComponents<AudioSource>();

        burpSound = audioSources[0];
        yellSound = audioSources[1];
        backgroundMusic = audioSources[2];
        yaySound = audioSources[3];

        playerAnim = transform.Find("SimplePeople_Man_Business_White").GetComponent<Animator>();

        collectionCount = 0;

        allCollectibles = spawnManager.allSpawnedCollectibles;

        UpdateCollectionCount(0);
    }

    public void UpdateTimer()
    {
        if (timer > 0 && isGameActive)
        {
           timer -= Time.deltaTime;
            int intTimer = Mathf.FloorToInt(timer);
            timerText.text = "Timer: " + intTimer.ToString();
        }
        

        if (timer < 1)
        {
            Time.timeScale = 0;
            GameOver();
        }
    }

    private void WinGame()
    {
        if (collectedList.Count >= 3)
        {
            backgroundMusic.Stop();
            winText.gameObject.SetActive(true);
            restartButton.gameObject.SetActive(true);
            quitButton.gameObject.SetActive(true);
            isGameActive = false;
            Time.timeScale = 0;
            yaySound.Play();
        }
        
    }

   public void QuitGame()
    {

#if UNITY_EDITOR
        UnityEditor.EditorApplication.isPlaying = false;
#else
        Application.Quit();
#endif
    }







    private IEnumerator CooldownCoroutine()
    {
        canCollect = false;

        yield return new WaitForSeconds(collectibleCooldown);

        canCollect = true;
    }








}
