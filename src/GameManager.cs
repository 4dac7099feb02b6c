/*
 * Keeps a scene-wide singleton that other scripts use for hit particle prefabs and for the
 * end-of-level flow. OnLevelFail sets the global state to Camera_End, enables the first
 * AutoRotationScript found and resets every patrolling guard. It then shows the fail UI at once
 * for a timer failure, or after 3 seconds otherwise.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public GameObject obj_PlayerGetHitParticle;
    public GameObject obj_AIGetHitParticle;

    [HideInInspector]
    public bool isTimerLevelFail;

    private void Awake()
    {
        // Awake always overwrites, so the last GameManager to wake becomes the instance.
        Instance = this;
    }

    private void OnEnable()
    {
        // Registers again after being re-enabled, since OnDisable cleared the reference.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void OnDisable()
    {
        // Only clears the reference when it points to this object, so disabling another copy keeps
        // the live one.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void OnLevelComplete()
    {
        //Show level-complete UI
        UIManager.Instance.ShowLevelComplete();
    }

    public void OnLevelFail(bool isTimerFail = false)
    {
        isTimerLevelFail = isTimerFail;

        // Scripts that only act while InGame, such as the lasers, CCTV sweep and guard agents,
        // stop once the state changes.
        StaticVariables.mGameState = e_GAME_STATE.Camera_End;
        //Check if an object has AutoRotationScript and enable it

        AutoRotationScript autoRotationObj = FindObjectOfType<AutoRotationScript>();
        if (autoRotationObj)
        {
            autoRotationObj.enabled = true;
        }

        AI_PatrollingScript[] allAI = FindObjectsOfType<AI_PatrollingScript>();
        foreach (AI_PatrollingScript ai in allAI)
        {
            ai.ResetOnVideoRetrive();
        }

        if (isTimerLevelFail)
        {
            // Invoke looks the method up by its name string, so renaming InvokeLevelFailAfterDelay
            // silently stops the delayed call.
            InvokeLevelFailAfterDelay();
        }
        else
        {
            //Invoke level Fail after specific delay
            Invoke("InvokeLevelFailAfterDelay", 3f);
        }

    }

    private void InvokeLevelFailAfterDelay()
    {
        //Show level-Fail UI
        UIManager.Instance.onLevelFail();
    }


}
