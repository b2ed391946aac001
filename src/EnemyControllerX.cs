/*
 * While the player's game is active, each enemy drives its rigidbody straight toward the object
 * named Player, faces it and feeds its speed to the model's animator; otherwise it is held still.
 */
using UnityEngine;

public class EnemyControllerX : MonoBehaviour
{
    public float speed = 2.0f;
    public GameObject enemyModel;
    
    private Rigidbody enemyRb;
    private GameObject player;
    private Animator enemyAnim;
    private Animator enemyAnim2;
    private Animator enemyAnim3;

    private PlayerControllerX playerController;



    // Start is called before the first frame update
    void Start()
    {
        enemyRb = GetComponent<Rigidbody>();

        enemyAnim = enemyModel.GetComponent<Animator>();
        
        player = GameObject.Find("Player");

        playerController = player.GetComponent<PlayerControllerX>();
    }

    // Update is called once per frame
    void Update()
    {
        if (playerController.isGameActive)
        {
            MoveTowardsPlayer();
        }
        else 
        { 
           
            enemyRb.velocity = Vector3.zero;
        }
    }

    void MoveTowardsPlayer()
    {
        // Normalizing makes speed alone set the velocity magnitude: a player 6 units away along x
        // gives velocity (2, 0, 0) at speed 2.
        Vector3 direction = (player.transform.position - transform.position).normalized;

        transform.LookAt(player.transform, Vector3.up);

        enemyRb.velocity = direction * speed;

        enemyAnim.SetFloat("Speed_f", speed);
    }



}
