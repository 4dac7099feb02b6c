using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    /// <summary>
    /// The body of the player and of every officer: health, the Animator, walking, attacks through
    /// the hand colliders, death and the door animation.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public int mi_InitialHealth = 100;//Full health of the character
        [HideInInspector]
        public int mi_CurrentHealth;
        public int mi_HitLifeVal = 25;//Health one hit of this character takes away
        [HideInInspector]
        public bool mb_IsDead = false;
        [HideInInspector]
        public Animator m_Animator;

        public GameObject obj_cameraFocalPoint;
        public bool mWeapon;//Is the character holding a weapon

        public float m_MoveSpeed = 3f;//Units per second at full input
        public float m_AttackTime = 0.3f;//How long the hands can hit during one attack

        private UnityEngine.AI.NavMeshAgent m_Agent;
        private List<Collider> m_Hands = new List<Collider>();
        private bool mb_IsAttacking = false;

        void Awake()
        {
            m_Animator = GetComponent<Animator>();
            m_Agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
            mi_CurrentHealth = mi_InitialHealth;

            // The child colliders (hands, weapon) hit only while an attack lasts, so each attack
            // can touch once.
            foreach (Collider col in GetComponentsInChildren<Collider>())
            {
                if (col.gameObject != gameObject)
                {
                    col.enabled = false;
                    m_Hands.Add(col);
                }
            }
        }

        /// <summary>
        /// jump is not used by this game.
        /// </summary>
        public void Move(Vector3 move, bool crouch, bool jump, bool attack, bool getHit)
        {
            if (mb_IsDead)
                return;

            if (mi_CurrentHealth <= 0)
            {
                PlayDeathAnimation();
                return;
            }

            m_Animator.SetFloat("Forward", move.magnitude);
            m_Animator.SetBool("Crouch", crouch);

            if (getHit)
                m_Animator.SetTrigger("GetHit");

            // A new attack starts only when the last one has ended.
            if (attack && !mb_IsAttacking)
            {
                m_Animator.SetTrigger("Attack");
                StartCoroutine(Attack());
            }

            // An officer's NavMeshAgent walks it; here it is only animated.
            if (m_Agent == null && move.magnitude > 0f)
            {
                transform.LookAt(transform.position + move);
                transform.position += move * m_MoveSpeed * Time.deltaTime;
            }
        }

        IEnumerator Attack()
        {
            mb_IsAttacking = true;
            bool isPlayer = GetComponent<ThirdPersonUserControl>();

            foreach (Collider col in m_Hands)
                col.enabled = true;
            if (isPlayer)
                StaticVariables.b_isPlayerAttackAnimation = true;

            yield return new WaitForSeconds(m_AttackTime);

            foreach (Collider col in m_Hands)
                col.enabled = false;
            if (isPlayer)
                StaticVariables.b_isPlayerAttackAnimation = false;
            mb_IsAttacking = false;
        }

        public void PlayDeathAnimation()
        {
            if (mb_IsDead)
                return;

            mb_IsDead = true;
            m_Animator.SetTrigger("Death");

            if (GetComponent<ThirdPersonUserControl>())
            {
                GameManager.Instance.OnLevelFail();
            }
        }

        /// <summary>
        /// The player stands still while the flag is set. A plain door opens when the animation
        /// ends, about a second later; a puzzle door waits for UIManager.SetDoorOpen.
        /// </summary>
        public void DoorOpenAnimation(bool isPuzzle)
        {
            StaticVariables.b_isDoorOpenAnimationActivated = true;
            m_Animator.SetFloat("Forward", 0f);
            m_Animator.SetTrigger("OpenDoor");

            if (!isPuzzle)
            {
                Invoke("StopOpenDoorAnimation", 1f);
            }
        }

        public void StopOpenDoorAnimation()
        {
            StaticVariables.b_isDoorOpenAnimationActivated = false;
            GetComponent<PlayerCollisionHandler>().OpenDoorAfterAnimation();
        }

        /// <summary>
        /// Each hit with a weapon uses one of its stored hits; at zero the weapon is gone.
        /// </summary>
        public void WeaponHitHandler()
        {
            if (!mWeapon)
                return;

            int iHits = PlayerPrefs.GetInt(StaticVariables.str_BulletWeapon + StaticVariables.iSelectedWeapon) - 1;
            PlayerPrefs.SetInt(StaticVariables.str_BulletWeapon + StaticVariables.iSelectedWeapon, iHits);
            UIManager.Instance.SetWeaponUI(true);

            if (iHits <= 0)
            {
                mWeapon = false;
                UIManager.Instance.StartCoroutine(UIManager.Instance.OnWeaponDestroyUI());
                UIManager.Instance.SetWeaponUI(false);
            }
        }
    }
}
