/*
 * Destroys an enemy bullet on its first collision. If it hit something tagged Player, it flags
 * that player's ThirdPersonUserControl as hit and spawns a blood effect that lasts 0.1 seconds.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class AI_bulletScript : MonoBehaviour
{
    public GameObject CoverHitExplosion;
    public GameObject bloodEffect;
    private GameObject hitEffect;
    public int iBulletHitVal = 5;

    void OnCollisionEnter(Collision col)
    {
        // Disabling the collider first stops further contacts being reported before Destroy takes
        // effect at the end of the frame.
        gameObject.GetComponent<BoxCollider>().enabled = false;
        if (col.gameObject.tag == "Player")
        {
            // GetComponentInParent lets the tagged collider sit on a child of the player.
            col.gameObject.GetComponentInParent<ThirdPersonUserControl>().m_GetHit = true;
            hitEffect = Instantiate(bloodEffect, transform.position, Quaternion.identity);
            if (hitEffect)
            {
                Destroy(hitEffect, 0.1f);
            }
            Destroy(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }


    }
}
