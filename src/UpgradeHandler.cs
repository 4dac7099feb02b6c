/*
 * Runs a three-tab shop screen for stat upgrades, weapons and consumable packs, all paid from the
 * shared coin total in StaticVariables. Clicks arrive by name at OnButtonClick, which acts only in
 * the weapon-selection game state and routes tab names to SetSelectedPage; that method shows one
 * panel and refreshes it from the stored values. Coin purchases deduct the cached price and
 * re-render, or open the Shop page through MenuPageHandler when coins fall short. Video rewards
 * are counted in PlayerPrefs, and OnVideoSuccess picks what they count toward from the open tab
 * and the last-set selectedUpgrade. Weapon ownership is rebuilt from the per-weapon bullet counts
 * stored in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeHandler : MonoBehaviour {
    public Image _UpgradesBtn;
    public Image _WeaponButton;
    public Image _ConsumablesBtn;

    public Sprite _Selected;
    public Sprite _UnSelected;

    public GameObject obj_Upgrades;
    public GameObject obj_Weapons;
    public GameObject obj_Consumables;


    public PrisonerAnimationHandler scr_PlayerAnim;

    [Header("Upgrades Details")]
    public Text txt_HealthDes;
    public Text txt_PacksDes;

    public Image[] img_HealthUpgradedDisplay;
    public Image[] img_PacksUpgradedDisplay;

    public Text txt_HealthBuyCost;
    public Text txt_PacksBuyCost;

    public GameObject obj_HealthUpgradeButtons;
    public GameObject obj_PacksUpgradeButtons;

    /// <summary>
    /// Indexed by the current StaticVariables.iHealthUpgrade, so the price shown is for the next
    /// tier, e.g. level 1 costs 3552. Level 4 takes the completed branch and never indexes this
    /// array.
    /// </summary>
    int[] healthUpgradeCost = new int[] { 0, 3552, 8535, 15500 };
    int iCostHealthUpgrade;
    /// <summary>
    /// Priced like the health track, but its text, pips and buttons are the "Packs" UI fields.
    /// </summary>
    int[] punchUpgradeCost = new int[] { 0, 5525, 10255, 18035 };
    int iCostPunchUpgrade;

    /// <summary>
    /// Video views needed at each level, compared with a PlayerPrefs count kept separately for each
    /// level.
    /// </summary>
    int[] healthUpgradeVideo = new int[] { 0, 3, 5, 10 };
    int iVideoHealthUpgrade;
    int[] punchUpgradeVideo = new int[] { 0, 2, 6, 9 };
    int iVideoPunchUpgrade;

    public GameObject obj_UpgradePurchaseBtn;

    [Header("Weapon")]
    public Text txt_WeaponCost;
    public Text txt_WeaponVideoCost;
    public Text txt_WeaponDamage;
    public Text txt_WeaponPower;
    public Text txt_WeaponHitLife;

    public Image _WeaponImg;
    public GameObject obj_Buy;
    public GameObject Obj_Equip;
    public GameObject obj_Equipped;

    public GameObject btn_Next;
    public GameObject Btn_Prev;
    public Sprite[] UI_Weapons;
    public GameObject[] Weapons_Player;

    /// <summary>
    /// Index of the weapon on display, shared by the cost, damage and power arrays, UI_Weapons and
    /// Weapons_Player; starts at 0 unless a weapon is already equipped.
    /// </summary>
    int weaponToShow;

    int[] WeaponDamageArray = new int[] { 2, 3, 5, 7, 8, 9, 10 };
    int[] WeaponPowerArray = new int[] { 15, 22, 27, 31, 36, 40, 45 };
    int[] WeaponCostArray = new int[] { 2025, 3234, 4485, 5696, 6886, 8126, 15235 };
    int iCostOfWeapon;

    [Header("Consumables")]
    public Text txt_HealthPackCost;
    public Text txt_HealthPackAvaliableCount;

    public Text txt_ShieldPackCost;
    public Text txt_ShieldPackAvaliableCount;

    /// <summary>
    /// 1 is upgrades, 2 is weapons and 3 is consumables. The screen opens on weapons, and
    /// OnVideoSuccess reads this to route a reward.
    /// </summary>
    int iSelectedPage = 2;

    /// <summary>
    /// 1 means health, and 2 means punch on the upgrades tab or shield on the consumables tab. Only
    /// the buy buttons set it, so it also decides what a later video success rewards.
    /// </summary>
    int selectedUpgrade = 1;

    void OnEnable()
    {
    }

    void Start()
    {
        // -1 means nothing is equipped, so the display stays on weapon 0 and the idle weapon
        // animation is not started.
        if (StaticVariables.iSelectedWeapon != -1)
        {
            weaponToShow = StaticVariables.iSelectedWeapon;

            scr_PlayerAnim.SetIdleWeaponAnimation();
        }

        // Page setup runs first; the extra weapon refresh then syncs the player model even when
        // the opening tab is not the weapons tab.
        SetSelectedPage(iSelectedPage);

        SetSelectedWeaponEnable();
    }

    void SetSelectedWeaponEnable()
    {
        // The panel image follows the browsed weapon, while the character model shows only the
        // equipped one. Every model is switched off first so at most one stays active.
        _WeaponImg.sprite = UI_Weapons[weaponToShow];
        for (int i = 0; i < Weapons_Player.Length; i++)
        {
            Weapons_Player[i].SetActive(false);
        }
        if (StaticVariables.iSelectedWeapon != -1)
        {
            Weapons_Player[StaticVariables.iSelectedWeapon].SetActive(true);
        }
    }

    /// <summary>
    /// All tabs are reset before one is switched on, so a value outside 1 to 3 leaves every panel
    /// hidden.
    /// </summary>
    public void SetSelectedPage(int selectedPage)
    {
        iSelectedPage = selectedPage;

        _UpgradesBtn.sprite   = _UnSelected;
        _WeaponButton.sprite  = _UnSelected;
        _ConsumablesBtn.sprite= _UnSelected;

        obj_Upgrades.SetActive(false);
        obj_Weapons.SetActive(false);
        obj_Consumables.SetActive(false);

        if (selectedPage == 1)
        {
            _UpgradesBtn.sprite = _Selected;
            obj_Upgrades.SetActive(true);
            SetUpgradeDetails();
        }
        else if (selectedPage == 2)
        {
            _WeaponButton.sprite = _Selected;
            obj_Weapons.SetActive(true);
            SetWeaponData();
        }
        else if (selectedPage == 3)
        {
            _ConsumablesBtn.sprite = _Selected;
            obj_Consumables.SetActive(true);
            SetConsumablesData();
        }
    }

    public void OnButtonClick(string _btnName)
    {
        Debug.Log ("NAme ::" + _btnName + " :::STATE :: " + StaticVariables.mGameState);
        // Clicks are ignored outside weapon selection, including the tab switches.
        if (StaticVariables.mGameState != e_GAME_STATE.WeaponSelection)
            return;

        if (SoundsHandler.Instance)
            SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.Button);

        if (_btnName == "WatchVideo")
        {
            
            
        }
        else if (_btnName == "Upgrades")
        {
            SetSelectedPage(1);
        }
        else if (_btnName == "Consumables")
        {
            SetSelectedPage(3);
        }
        else if (_btnName == "Weapons")
        {
            SetSelectedPage(2);
        }
            else if (_btnName == "NextWeapon")
        {
            ShowNextWeapon();
        }
        else if (_btnName == "PrevWeapon")
        {
            ShowPrevWeapon();
        }
        else if (_btnName == "BuyHealthUpgrade")
            {
                selectedUpgrade = 1;
                OnPurchaseUpgrade();
            }
            else if (_btnName == "BuyPunchUpgrade")
            {
                selectedUpgrade = 2;
                OnPurchaseUpgrade();
            }
            else if (_btnName == "BuyWeapon")
            {
                OnBuyWeapon();
            }
            else if (_btnName == "EquipWeapon")
            {
                OnEquipClick();
            }
            else if (_btnName == "HealthPackBuy")
            {
                selectedUpgrade = 1;
                
                OnPurchasePack();
            }
            else if (_btnName == "ShieldPackBuy")
            {
                selectedUpgrade = 2;
                OnPurchasePack();
            }
    }


    /// <summary>
    /// Page 1 rewards an upgrade video and page 3 a pack video. Page 2 gets no reward.
    /// </summary>
    void OnVideoSuccess(eBUTTON_CALL_STATE mState)
    {
        Debug.Log ("Selected Page ::" + iSelectedPage);
        if (iSelectedPage == 1)
        {
            OnUpgradeVideoAdsSuccess();
        }
        else if (iSelectedPage == 3)
        {
            OnPackVideoSuccess();
        }
    }

    /// <summary>
    /// Example: iHealthUpgrade 2 gives "by 50 %", two lit pips, cost 8535 and 5 videos needed. Pips
    /// are only switched on here, which is enough while levels only rise.
    /// </summary>
    public void SetUpgradeDetails()
    {
        int iMaxCount = 0;

        if (StaticVariables.iHealthUpgrade >= 4)
        {
            obj_HealthUpgradeButtons.SetActive(false);
            txt_HealthDes.text = "Upgrade\nCompleted";
            iMaxCount++;
            for (int i = 0; i < 4; i++)
            {
                img_HealthUpgradedDisplay[i].enabled = true;
            }
        }
        else
        {
            // Shows the bonus already held (level × 25), not the bonus of the next tier.
            txt_HealthDes.text = "Increase Health\nby " + StaticVariables.iHealthUpgrade * 25 + " %";

            for (int i = 0; i < StaticVariables.iHealthUpgrade; i++)
            {
                img_HealthUpgradedDisplay[i].enabled = true;
            }

            // Cached for OnPurchaseUpgrade and OnUpgradeVideoAdsSuccess. These values are left as
            // they were once the track is maxed.
            iCostHealthUpgrade = healthUpgradeCost[StaticVariables.iHealthUpgrade];
            iVideoHealthUpgrade = healthUpgradeVideo[StaticVariables.iHealthUpgrade];

            txt_HealthBuyCost.text = "" + iCostHealthUpgrade;
        }

        if (StaticVariables.iPunchUpgrade >= 4)
        {
            obj_PacksUpgradeButtons.SetActive(false);
            txt_PacksDes.text = "Upgrade\nCompleted";
            iMaxCount++;

            for (int i = 0; i < 4; i++)
            {
                img_PacksUpgradedDisplay[i].enabled = true;
            }
        }
        else
        {

            txt_PacksDes.text = "Increase Hit\nValue by " + StaticVariables.iPunchUpgrade * 25 + " %";

            for (int i = 0; i < StaticVariables.iPunchUpgrade; i++)
            {
                img_PacksUpgradedDisplay[i].enabled = true;
            }

            iCostPunchUpgrade = punchUpgradeCost[StaticVariables.iPunchUpgrade];
            iVideoPunchUpgrade = punchUpgradeVideo[StaticVariables.iPunchUpgrade];
            txt_PacksBuyCost.text = "" + iCostPunchUpgrade;
        }


        // The shared purchase button is hidden only when both tracks have reached level 4.
        if (iMaxCount == 2)
        {
            obj_UpgradePurchaseBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Increments first so the refresh loads the next tier's cost and video target.
    /// </summary>
    void OnUpgradeHealthSuccess()
    {
        StaticVariables.iHealthUpgrade++;
        SetUpgradeDetails();
    }

    void OnUpgradePunchSuccess()
    {
        StaticVariables.iPunchUpgrade++;
        SetUpgradeDetails();
    }



    /// <summary>
    /// Uses the cost cached by the last SetUpgradeDetails. Short on coins, nothing is deducted and
    /// the Shop page opens instead.
    /// </summary>
    void OnPurchaseUpgrade()
    {
        if (selectedUpgrade == 1)
        {
            if (iCostHealthUpgrade <= StaticVariables.iTotalCoins)
            {
                StaticVariables.iTotalCoins -= iCostHealthUpgrade;
                OnUpgradeHealthSuccess();
            }
            else
            {
                MenuPageHandler.Instance.OnButtonClick("Shop");
            }
        }
        else if (selectedUpgrade == 2)
        {
            if (iCostPunchUpgrade <= StaticVariables.iTotalCoins)
            {
                StaticVariables.iTotalCoins -= iCostPunchUpgrade;
                OnUpgradePunchSuccess();
            }
            else
            {
                MenuPageHandler.Instance.OnButtonClick("Shop");
            }
        }
    }

    void OnUpgradeVideoAdsSuccess()
    {
        if (selectedUpgrade == 1)
        {
            // The key includes the level, e.g. "Video_HealthUpgrade1", so views do not carry to
            // the next tier. At level 1 the third view meets the target of 3 and upgrades.
            int iCount = PlayerPrefs.GetInt("Video_HealthUpgrade" + StaticVariables.iHealthUpgrade) + 1;
            PlayerPrefs.SetInt("Video_HealthUpgrade" + StaticVariables.iHealthUpgrade, iCount);

            if (iVideoHealthUpgrade <= iCount)
            {
                OnUpgradeHealthSuccess();
            }
            else
            {
                // Refreshes the panel even when the target is not yet met.
                SetUpgradeDetails();
            }
        }
        else if (selectedUpgrade == 2)
        {
            int iCount = PlayerPrefs.GetInt("Video_PunchUpgrade" + StaticVariables.iPunchUpgrade) + 1;
            PlayerPrefs.SetInt("Video_PunchUpgrade" + StaticVariables.iPunchUpgrade, iCount);

            if (iVideoPunchUpgrade <= iCount)
            {
                OnUpgradePunchSuccess();
            }
            else
            {
                SetUpgradeDetails();
            }
        }
    }


    /// <summary>
    /// Hides all three action buttons, then shows Equipped for the equipped weapon, Equip for
    /// another owned weapon, or Buy.
    /// </summary>
    void SetWeaponData()
    {
        obj_Equipped.SetActive(false);
        Obj_Equip.SetActive(false);
        obj_Buy.SetActive(false);

        // Cached for OnBuyWeapon.
        iCostOfWeapon = WeaponCostArray[weaponToShow];

        txt_WeaponCost.text = "" + WeaponCostArray[weaponToShow];
        txt_WeaponDamage.text = "X" + WeaponDamageArray[weaponToShow];
        txt_WeaponPower.text = "" + WeaponPowerArray[weaponToShow] + "%";
        // Shows the full hit life; for owned weapons this is replaced below with remaining/total.
        txt_WeaponHitLife.text = "" + StaticVariables.WeaponHitLifeArray[weaponToShow] + " Hits";
        SetSelectedWeaponEnable();

        // Index 0 hides only the previous arrow and index 5 hides only the next arrow, matching
        // the bounds in ShowPrevWeapon and ShowNextWeapon.
        if (weaponToShow == 0)
        {
            Btn_Prev.SetActive(false);
        }
        else if (weaponToShow == 5)
        {
            btn_Next.SetActive(false);
        }
        else
        {
            Btn_Prev.SetActive(true);
            btn_Next.SetActive(true);
        }

        // Ownership must be rebuilt here because the Substring check below reads it.
        setWeaponBulletCountBasedLockValues();
        if (StaticVariables.strUnlockedWeapon.Substring(weaponToShow, 1) == "1")
        {
            if (weaponToShow == StaticVariables.iSelectedWeapon)
            {
                obj_Equipped.SetActive(true);
            }
            else
            {
                Obj_Equip.SetActive(true);
            }

            txt_WeaponHitLife.text = "" + PlayerPrefs.GetInt(StaticVariables.str_BulletWeapon + weaponToShow) + "/" + StaticVariables.WeaponHitLifeArray[weaponToShow] + " Hits";
        }
        else
        {
            obj_Buy.SetActive(true);
        }
    }

    /// <summary>
    /// A weapon is owned while its stored bullet count is above 0. Counts of 0, 12, 0, 0, 0, 0, 0
    /// give "0100000", so a weapon run down to zero shows Buy again.
    /// </summary>
    private void setWeaponBulletCountBasedLockValues()
    {
        string unlockedWeapons = "";
        for (int i = 0; i < 7; i++)
        {
            if (PlayerPrefs.GetInt(StaticVariables.str_BulletWeapon + i) > 0)
                unlockedWeapons += "1";
            else
                unlockedWeapons += "0";
        }
        StaticVariables.strUnlockedWeapon = unlockedWeapons;
    }

    void WatchVideoForWeaponSuccess()
    {
    }

    /// <summary>
    /// Buying equips the weapon at once and stores its full hit life as the bullet count, which
    /// marks it owned on the next SetWeaponData.
    /// </summary>
    void OnBuyWeapon()
    {
        if (iCostOfWeapon <= StaticVariables.iTotalCoins)
        {
            StaticVariables.iTotalCoins -= iCostOfWeapon;
            StaticVariables.iSelectedWeapon = weaponToShow;
            scr_PlayerAnim.SetIdleWeaponAnimation();
            PlayerPrefs.SetInt(StaticVariables.str_BulletWeapon + weaponToShow, StaticVariables.WeaponHitLifeArray[weaponToShow]);
            SetWeaponData();
        }
        else
        {
            MenuPageHandler.Instance.OnButtonClick("Shop");
        }
    }

    /// <summary>
    /// Reached only through the Equip button, which SetWeaponData shows just for owned weapons, so
    /// no coins are checked.
    /// </summary>
    void OnEquipClick()
    {
        StaticVariables.iSelectedWeapon = weaponToShow;
        scr_PlayerAnim.SetIdleWeaponAnimation();
        SetWeaponData();
    }

    /// <summary>
    /// Browsing stops at index 5.
    /// </summary>
    private void ShowNextWeapon()
    {
        if (weaponToShow >= 5)
            return;

        weaponToShow++;
        SetWeaponData();
    }

    private void ShowPrevWeapon()
    {
        if (weaponToShow <= 0)
            return;

        weaponToShow--;
        SetWeaponData();
    }

    /// <summary>
    /// PlayerPrefs key prefix for pack video progress, with suffix 1 for health packs and 2 for
    /// shield packs.
    /// </summary>
    string str_ConsumablesVideoCheck = "ConsumablesVideoCount_";
    void SetConsumablesData()
    {
        txt_HealthPackCost.text = "" + healthPackCost;
        txt_HealthPackAvaliableCount.text = "" + StaticVariables.iHealthPackCount;

        txt_ShieldPackCost.text = "" + shieldPackCost;
        txt_ShieldPackAvaliableCount.text = "" + StaticVariables.iShieldPackCount;
    }


    /// <summary>
    /// Coin price and video target for a bundle of five packs.
    /// </summary>
    int healthPackCost = 1023;
    int shieldPackCost = 1210;
    int healthPackVideo = 3;
    int shieldPackVideo = 2;
    /// <summary>
    /// Paying coins also resets that pack's video progress to 0, so partial views are lost.
    /// </summary>
    void OnPurchasePack()
    {
         if (selectedUpgrade == 1)
        {
            if (healthPackCost <= StaticVariables.iTotalCoins)
            {
                StaticVariables.iTotalCoins -= healthPackCost;
                PlayerPrefs.SetInt(str_ConsumablesVideoCheck + 1, 0);
                StaticVariables.iHealthPackCount += 5;
                SetConsumablesData();
            }
            else
            {
                MenuPageHandler.Instance.OnButtonClick("Shop");
            }
        }
        else if (selectedUpgrade == 2)
        {
            if (shieldPackCost <= StaticVariables.iTotalCoins)
            {
                StaticVariables.iTotalCoins -= shieldPackCost;
                PlayerPrefs.SetInt(str_ConsumablesVideoCheck + 2, 0);
                StaticVariables.iShieldPackCount += 5;
                SetConsumablesData();
            }
            else
            {
                MenuPageHandler.Instance.OnButtonClick("Shop");
            }
        }
    }

    /// <summary>
    /// Each view adds 1 to the stored count, and reaching the target grants five packs and resets
    /// it. Shield needs 2: the first view stores 1, the second gives +5 shields and stores 0.
    /// </summary>
    void OnPackVideoSuccess()
    {
        int iVideoViewCount = 0;
        if (selectedUpgrade == 1)
        {
            iVideoViewCount = PlayerPrefs.GetInt(str_ConsumablesVideoCheck + 1)+1; //1 for healthpack

            PlayerPrefs.SetInt(str_ConsumablesVideoCheck + 1, iVideoViewCount);


            if (iVideoViewCount >= healthPackVideo)
            {
                StaticVariables.iHealthPackCount += 5;
                PlayerPrefs.SetInt(str_ConsumablesVideoCheck + 1, 0);
            }
              
        }
        else if (selectedUpgrade == 2)
        {
            iVideoViewCount = PlayerPrefs.GetInt(str_ConsumablesVideoCheck + 2) +1;//2 for shieldpack

            PlayerPrefs.SetInt(str_ConsumablesVideoCheck + 2, iVideoViewCount);

            if (iVideoViewCount >= shieldPackVideo)
            {
                StaticVariables.iShieldPackCount += 5;
                PlayerPrefs.SetInt(str_ConsumablesVideoCheck + 2, 0);
            }
        }
        // Refreshes the panel even when no packs were granted.
        SetConsumablesData();
    }
}
