/*
 * Each frame puts the camera at the player plus an offset turned by the player's rotation.
 */
using UnityEngine;

public class FollowPlayerX : MonoBehaviour
{
    public GameObject player;
    private Vector3 offset = new Vector3(0, 4, -5);

    void Update()
    {
        Vector3 newPosition = player.transform.position + player.transform.rotation * offset;

        transform.position = newPosition;
    }

    
}
