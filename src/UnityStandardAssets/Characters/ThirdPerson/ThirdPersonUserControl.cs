using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    /// <summary>
    /// On the player: applies the shop's upgrades, reads the virtual input each frame and runs the
    /// shield.
    /// </summary>
    [RequireComponent(typeof(ThirdPersonCharacter))]
    public class ThirdPersonUserControl : MonoBehaviour
    {
        [HideInInspector]
        public ThirdPersonCharacter m_Character;
        [HideInInspector]
        public bool m_GetHit;//Set by whatever hits the player, passed to the next Move

        private float f_ShieldTime, f_ShieldTimeLeft;

        void Awake()
        {
            m_Character = GetComponent<ThirdPersonCharacter>();
        }

        void Start()
        {
            // Nothing of a previous level carries over.
            StaticVariables.b_isShieldActivated = false;
            StaticVariables.b_isDoorOpenAnimationActivated = false;
            StaticVariables.b_isPlayerAttackAnimation = false;

            // Each upgrade level adds 25 % health and 25 % hit value, as the shop's texts say.
            m_Character.mi_InitialHealth = (int)(m_Character.mi_InitialHealth * (1 + 0.25f * StaticVariables.iHealthUpgrade));
            m_Character.mi_HitLifeVal = (int)(m_Character.mi_HitLifeVal * (1 + 0.25f * StaticVariables.iPunchUpgrade));
            m_Character.mi_CurrentHealth = m_Character.mi_InitialHealth;

            m_Character.mWeapon = StaticVariables.iSelectedWeapon != -1;
            UIManager.Instance.SetWeaponUI(m_Character.mWeapon);
        }

        void Update()
        {
            if (StaticVariables.b_isShieldActivated)
            {
                f_ShieldTimeLeft -= Time.deltaTime;
                if (f_ShieldTimeLeft <= 0)
                {
                    StaticVariables.b_isShieldActivated = false;
                    UIManager.Instance.UpdateShieldProgressbar(0f);
                }
                else
                {
                    UIManager.Instance.UpdateShieldProgressbar(f_ShieldTimeLeft / f_ShieldTime);
                }
            }

            if (StaticVariables.mGameState != e_GAME_STATE.InGame || StaticVariables.b_isDoorOpenAnimationActivated
                || StaticVariables.b_isNumberGame || StaticVariables.b_isLockGame)
                return;

            float h = CrossPlatformInputManager.GetAxis("Horizontal");
            float v = CrossPlatformInputManager.GetAxis("Vertical");
            bool attack = CrossPlatformInputManager.GetButton("Attack");

            // World axes: Vertical walks along z, Horizontal along x.
            Vector3 move = v * Vector3.forward + h * Vector3.right;

            m_Character.Move(move, false, false, attack, m_GetHit);
            m_GetHit = false;
        }

        /// <summary>
        /// The shield lasts s seconds; a new one restarts it. The bar shows the part left.
        /// </summary>
        public void ActivateShield(float s)
        {
            f_ShieldTime = s;
            f_ShieldTimeLeft = s;
            StaticVariables.b_isShieldActivated = true;
            UIManager.Instance.UpdateShieldProgressbar(1f);
        }
    }
}
