using UnityEngine;

/// <summary>
/// Kills the player while it stays inside this laser trigger. This happens only while the laser's
/// renderer is visible, the game is InGame and the shield is off.
/// </summary>
public class DoneLaserPlayerDetection : MonoBehaviour
{
    public GameObject player;
    public PlayerCollisionHandler scr_PlayerCollision;

    private void Awake()
    {
        scr_PlayerCollision = FindObjectOfType<PlayerCollisionHandler>();
        // The player is whatever object carries the first PlayerCollisionHandler found. If none
        // exists, the previous line leaves null and this line throws.
        player = scr_PlayerCollision.gameObject;
    }

    private void OnTriggerStay(Collider other)
    {
        if (StaticVariables.mGameState != e_GAME_STATE.InGame || StaticVariables.b_isShieldActivated)
            return;


        // Checking the renderer lets a blinking laser be crossed safely during its off phase.
        if (GetComponent<Renderer>().enabled == true && other.gameObject == player)
        {
            scr_PlayerCollision.MakePlayerToDie();
        }
    }

}
