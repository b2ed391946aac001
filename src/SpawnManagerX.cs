/*
 * Places one clone of every collectible prefab and then every enemy prefab at random points on a
 * fixed-height plane, recording collectible clones in a public list; each call adds another full
 * set.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnManagerX : MonoBehaviour
{
    
    public GameObject[] collectibles;
    public GameObject[] enemies;
    /// <summary>
    /// The player controller takes this same list object when a game starts, so later additions
    /// show up there.
    /// </summary>
    public List<GameObject> allSpawnedCollectibles = new List<GameObject>();
    
    
   
    /// <summary>
    /// Points fall between x -26 and 18 and z -28 and 28, at height 6.
    /// </summary>
    float xSpawnRange = 18;
    float xNegSpawnRange = -26;
    float zSpawnRange = 28;
    float ySpawnLocation = 6;

    void SpawnCollectible()
    {
        for(int i =0; i<collectibles.Length; i++)
        {
            float randomXLocation = UnityEngine.Random.Range(xNegSpawnRange, xSpawnRange);
            float randomZLocation = UnityEngine.Random.Range(-zSpawnRange, zSpawnRange);

            Vector3 spawnLocation = new Vector3(randomXLocation, ySpawnLocation, randomZLocation);

            // Clones keep the prefab's own rotation.
            GameObject collectibleClone = Instantiate(collectibles[i], spawnLocation, collectibles[i].gameObject.transform.rotation);

            allSpawnedCollectibles.Add(collectibleClone);
        }
        
    }

    void SpawnEnemy()
    {
        for (int i = 0; i < enemies.Length; i++)
        {
            float randomXLocation = UnityEngine.Random.Range(xNegSpawnRange, xSpawnRange);
            float randomZLocation = UnityEngine.Random.Range(-zSpawnRange, zSpawnRange);

            Vector3 spawnLocation = new Vector3(randomXLocation, ySpawnLocation, randomZLocation);

            Instantiate(enemies[i], spawnLocation, enemies[i].gameObject.transform.rotation);
        }

    }

    public void SpawnCollectiblesAndEnemies()
    {
        SpawnCollectible();
        SpawnEnemy();
    }



    
}
