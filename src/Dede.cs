/*
 * Turns this object every frame to face a point 1.6 units below the player's position.
 */
using UnityEngine;

public class Dede : MonoBehaviour
{
    public Transform player;
    void Update()
    {
        transform.LookAt(new Vector3(player.position.x, player.position.y-1.6f, player.position.z));
    }
}
