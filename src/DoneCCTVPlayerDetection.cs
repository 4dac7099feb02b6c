/*
 * While the player stays in this trigger, casts a ray from here toward the player and logs a
 * message when the first thing hit is the player.
 */
using UnityEngine;

public class DoneCCTVPlayerDetection : MonoBehaviour
{
    private GameObject player;

    private void Awake()
    {
        // The player is looked up once, by tag, when the object wakes.
        player = GameObject.FindGameObjectWithTag("Player");
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject == player)
        {
            RaycastHit hit;
            Vector3 rayDirection = player.transform.position - transform.position;
            // The ray has no length limit, so any collider between this object and the player
            // blocks the check.
            if (Physics.Raycast(transform.position, rayDirection, out hit))
                if (hit.collider.gameObject == player)
                {
                    Debug.Log("Laser");
                }
        }
    }
}
