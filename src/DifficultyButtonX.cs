/*
 * Starts a round on click: starts the player controller, spawns one copy of each collectible and
 * enemy prefab, then scales every enemy's speed by this button's multiplier.
 */
using UnityEngine;
using UnityEngine.UI;


public class DifficultyButtonX : MonoBehaviour
{
    private Button button;
    private PlayerControllerX playerController;
    private EnemyControllerX enemyController;
    public float difficultyMultiplier;

    // Start is called before the first frame update
    void Start()
    {
        button = GetComponent<Button>();

        playerController = GameObject.Find("Player").GetComponent<PlayerControllerX>();

        button.onClick.AddListener(SetDifficulty);
    }

    void SetDifficulty()
    {
        playerController.StartGame();

        

        SpawnManagerX spawnManager = FindObjectOfType<SpawnManagerX>();

        if (spawnManager != null)
        {
            spawnManager.SpawnCollectiblesAndEnemies();
        }


        // Runs after spawning so the new enemies are found and scaled too; e.g. speed 2 with
        // multiplier 1.5 gives 3.
        EnemyControllerX[] enemyControllers = FindObjectsOfType<EnemyControllerX>();

        foreach (EnemyControllerX enemyController in enemyControllers)
        {
           enemyController.speed *= difficultyMultiplier ;
        }
    }

       
        

    }
