/*
 * Handles the player's contacts. A police melee hit lowers health and updates the health ratio in
 * the UI. An EndPoint trigger reports a checkpoint and adds 75 XP, and an Interactable trigger
 * starts opening a door, sometimes through a number or lock minigame. obj_DoorTriggered remembers
 * that door for OpenDoorAfterAnimation. MakePlayerToDie, which lasers and guard eyes call, sets
 * health to zero and plays the death animation.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class PlayerCollisionHandler : MonoBehaviour
{

    ThirdPersonUserControl scr_TPSUserControl;

    [HideInInspector]
    public GameObject obj_DoorTriggered;

    private GameObject obj_Blood; //Which blood particle we have to activate at collision point.

    private void Awake()
    {
        scr_TPSUserControl = GetComponent<ThirdPersonUserControl>();
    }

    private void OnCollisionEnter(Collision _col)
    {
        // An active shield ignores every collision here, but the trigger handling below does not
        // check it.
        if (StaticVariables.b_isShieldActivated)
            return;

        // The attacker's flag is used up by the hit, so each attack counts once until the
        // attacker's own code sets the flag again.
        if (_col.gameObject.tag == "Police" && _col.transform.GetComponentInParent<AICharacterControl>().mb_OnetimeAttackVariable)
        {
            _col.transform.GetComponentInParent<AICharacterControl>().mb_OnetimeAttackVariable = false;
            scr_TPSUserControl.m_GetHit = true;

            // The blood prefab is fetched from GameManager on the first hit and cached after that.
            if(obj_Blood == null)
            {
                SetBloodParticle();
            }
            if (SoundsHandler.Instance)
            {
                SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.Punch);
            }
          
            // Damage comes from the attacker's mi_HitLifeVal and is not clamped, so health can
            // drop below zero.
            scr_TPSUserControl.m_Character.mi_CurrentHealth -= _col.transform.GetComponentInParent<ThirdPersonCharacter>().mi_HitLifeVal;
            // The blood effect spawns at the first contact point.
            Instantiate(obj_Blood, _col.contacts[0].point, Quaternion.identity);
            //Slider
            float fLiveRatio = (float)scr_TPSUserControl.m_Character.mi_CurrentHealth / scr_TPSUserControl.m_Character.mi_InitialHealth;
            UIManager.Instance.UpdatePlayerHealth(fLiveRatio);
        }
    }

    private void OnTriggerEnter(Collider _col)
    {
        // The InGame check stops checkpoints from scoring after the level has ended.
        if (_col.gameObject.tag=="EndPoint" && StaticVariables.mGameState == e_GAME_STATE.InGame)
        {
            LevelManager.instance.OnReachingCheckPoint();
            StaticVariables.iXPOnHit += 75;
            _col.GetComponent<CheckPointScript>().onCollisionCheckPoint();
        }
        else if(_col.gameObject.tag == "Interactable" && StaticVariables.mGameState == e_GAME_STATE.InGame && !StaticVariables.b_isDoorOpenAnimationActivated)
        {
            obj_DoorTriggered = _col.gameObject;
            _col.enabled = false; //Disable the door trigger so it fires only once

            // A door with neither minigame flag just plays the door animation with false.
            if(!obj_DoorTriggered.GetComponent<DoorOpenAnimationHandler>().isNumberGamePlay && !obj_DoorTriggered.GetComponent<DoorOpenAnimationHandler>().isLockGamePlay)
            {
                scr_TPSUserControl.m_Character.DoorOpenAnimation(false);
            }
            else
            {
                // If both flags are set, the number game takes precedence over the lock game.
                if (obj_DoorTriggered.GetComponent<DoorOpenAnimationHandler>().isNumberGamePlay)
                {
                    UIManager.Instance.ShowNumberGamePlay();
                }
                else if (obj_DoorTriggered.GetComponent<DoorOpenAnimationHandler>().isLockGamePlay)
                {
                    UIManager.Instance.ShowLockGamePlay();
                }
                scr_TPSUserControl.m_Character.DoorOpenAnimation(true);
            }
        }
        
    }

    /// <summary>
    /// Needs obj_DoorTriggered to have been set by an earlier Interactable trigger; otherwise it
    /// throws.
    /// </summary>
    public void OpenDoorAfterAnimation()
    {
        //Rotate door
        obj_DoorTriggered.GetComponent<DoorOpenAnimationHandler>().OpenDoor();

        
    }

    private void SetBloodParticle()
    {
        obj_Blood = GameManager.Instance.obj_PlayerGetHitParticle;
    }

    public void MakePlayerToDie()
    {
        // Health is set straight to 0, so the ratio sent to the UI is 0.
        scr_TPSUserControl.m_Character.mi_CurrentHealth = 0;
        scr_TPSUserControl.m_Character.PlayDeathAnimation();
        //Slider
        float fLiveRatio = (float)scr_TPSUserControl.m_Character.mi_CurrentHealth / scr_TPSUserControl.m_Character.mi_InitialHealth;
        UIManager.Instance.UpdatePlayerHealth(fLiveRatio);
    }


}
