/*
 * Drives the weapon selection page's UpgradeHandler by button name and checks coins, owned
 * weapons, upgrade levels, pack counts and the texts and objects it shows. Each test sets saved
 * prefs and static values first. Open then loads the menu, clicks Play, runs "level 1" and caches
 * the handler only once the WeaponSelection state is reached. Press sends clicks in order, so each
 * assertion sees the state left by every earlier press.
 */
using UnityEngine;
using Xunit;

public class WeaponPageTests : GameTest
{
    UpgradeHandler u;

    /// <summary>
    /// Sets three prefs to 1 and the coin total before loading, and runs the host three seconds
    /// after each step so it can settle. The state assertion stops any test from starting on the
    /// wrong page.
    /// </summary>
    void Open(int coins = 0)
    {
        PlayerPrefs.SetInt("ISFIRST", 1);
        PlayerPrefs.SetInt(DailyBonusScript._dailyBonusClaimed, 1);
        PlayerPrefs.SetInt("INSTRUCTION_JAIL", 1);
        StaticVariables.iTotalCoins = coins;
        Load("MenuScene");
        Host.Run(3f);
        Find<MenuPageHandler>().OnButtonClick("Play");
        Host.Run(3f);
        Commands.Run("level 1");
        Host.Run(3f);
        Assert.Equal(e_GAME_STATE.WeaponSelection, StaticVariables.mGameState);
        u = Find<UpgradeHandler>();
    }

    /// <summary>
    /// Clicks go straight to the handler, with no host time between them.
    /// </summary>
    void Press(params string[] buttons)
    {
        foreach (string b in buttons) u.OnButtonClick(b);
    }

    /// <summary>
    /// Reads the "Weapon" integer on the player preview's Animator, to check which weapon the model
    /// holds.
    /// </summary>
    int AnimWeapon => u.scr_PlayerAnim.GetComponent<Animator>().GetInteger("Weapon");

    [Fact]
    public void TabsShowTheirPageAndFillItsTextsOpeningOnWeapons()
    {
        // Set before Open, so the Consumables tab later shows 2 with no purchase made.
        StaticVariables.iShieldPackCount = 2;
        Open();
        Assert.True(u.obj_Weapons.activeSelf);
        Assert.False(u.obj_Upgrades.activeSelf);
        Assert.Same(u._Selected, u._WeaponButton.sprite);
        // With nothing equipped the page opens on weapon 0, whose cost is 2025.
        Assert.Equal("2025", u.txt_WeaponCost.text);

        Press("Upgrades");
        Assert.True(u.obj_Upgrades.activeSelf);
        Assert.False(u.obj_Weapons.activeSelf);
        Assert.Same(u._Selected, u._UpgradesBtn.sprite);
        Assert.Same(u._UnSelected, u._WeaponButton.sprite);
        // At level 0 both upgrades read 0 % and the first health level costs "0".
        Assert.Equal("Increase Health\nby 0 %", u.txt_HealthDes.text);
        Assert.Equal("Increase Hit\nValue by 0 %", u.txt_PacksDes.text);
        Assert.Equal("0", u.txt_HealthBuyCost.text);

        Press("Consumables");
        Assert.True(u.obj_Consumables.activeSelf);
        Assert.False(u.obj_Upgrades.activeSelf);
        Assert.Equal("1023", u.txt_HealthPackCost.text);
        Assert.Equal("1210", u.txt_ShieldPackCost.text);
        Assert.Equal("2", u.txt_ShieldPackAvaliableCount.text);

        Press("Weapons");
        Assert.True(u.obj_Weapons.activeSelf);
        Assert.False(u.obj_Consumables.activeSelf);
    }

    [Fact]
    public void UpgradeBuysTakeTheShownCostAndRaiseTheLevelUntilCompleted()
    {
        Open(70000);
        Press("Upgrades", "BuyHealthUpgrade");
        Assert.Equal(1, StaticVariables.iHealthUpgrade);
        // The first health level costs 0, so coins stay at 70000.
        Assert.Equal(70000, StaticVariables.iTotalCoins);
        Assert.Equal("Increase Health\nby 25 %", u.txt_HealthDes.text);
        Assert.Equal("3552", u.txt_HealthBuyCost.text);
        Assert.True(u.img_HealthUpgradedDisplay[0].enabled);
        Assert.False(u.img_HealthUpgradedDisplay[1].enabled);

        Press("BuyHealthUpgrade", "BuyHealthUpgrade", "BuyHealthUpgrade");
        Assert.Equal(4, StaticVariables.iHealthUpgrade);
        // Three more buys cost 3552, 8535 and 15500, leaving 42413 coins at level 4. That hides
        // the health buy buttons and lights all four level images.
        Assert.Equal(70000 - 3552 - 8535 - 15500, StaticVariables.iTotalCoins);
        Assert.Equal("Upgrade\nCompleted", u.txt_HealthDes.text);
        Assert.False(u.obj_HealthUpgradeButtons.activeSelf);
        Assert.True(u.img_HealthUpgradedDisplay[3].enabled);
        // The purchase button stays while punch levels remain.
        Assert.True(u.obj_UpgradePurchaseBtn.activeSelf);

        Press("BuyPunchUpgrade", "BuyPunchUpgrade");
        Assert.Equal(2, StaticVariables.iPunchUpgrade);
        // 27587 is the health total (3552 + 8535 + 15500) and 5525 the second punch buy, so the
        // first punch level is free too.
        Assert.Equal(70000 - 27587 - 5525, StaticVariables.iTotalCoins);
        Assert.Equal("Increase Hit\nValue by 50 %", u.txt_PacksDes.text);
        Assert.Equal("10255", u.txt_PacksBuyCost.text);
        Assert.True(u.img_PacksUpgradedDisplay[1].enabled);
        Assert.False(u.img_PacksUpgradedDisplay[2].enabled);

        Press("BuyPunchUpgrade", "BuyPunchUpgrade");
        Assert.Equal("Upgrade\nCompleted", u.txt_PacksDes.text);
        Assert.False(u.obj_PacksUpgradeButtons.activeSelf);
        // Once both upgrades are complete, the purchase button hides as well.
        Assert.False(u.obj_UpgradePurchaseBtn.activeSelf);
    }

    [Fact]
    public void NextAndPrevPageThroughWeaponsZeroToFive()
    {
        Open();
        Assert.False(u.Btn_Prev.activeSelf);
        // Six presses from page 0 reach page 5, the last, which hides Next.
        Press("NextWeapon", "NextWeapon", "NextWeapon", "NextWeapon", "NextWeapon", "NextWeapon");
        Assert.Equal("8126", u.txt_WeaponCost.text);
        Assert.Equal("X9", u.txt_WeaponDamage.text);
        Assert.Equal("40%", u.txt_WeaponPower.text);
        Assert.Equal("25 Hits", u.txt_WeaponHitLife.text);
        Assert.Same(u.UI_Weapons[5], u._WeaponImg.sprite);
        Assert.False(u.btn_Next.activeSelf);
        Assert.True(u.obj_Buy.activeSelf);

        Press("PrevWeapon");
        Assert.Equal("6886", u.txt_WeaponCost.text);
        Assert.Equal("X8", u.txt_WeaponDamage.text);
        Assert.True(u.btn_Next.activeSelf);
        Assert.True(u.Btn_Prev.activeSelf);
    }

    /// <summary>
    /// From weapon 1, priced 3234, this checks the coins, stored hit life, selection and preview.
    /// </summary>
    [Fact]
    public void BuyWeaponTakesCoinsStoresHitLifeSelectsAndShowsItEquipped()
    {
        Open(5000);
        Press("NextWeapon", "BuyWeapon");
        Assert.Equal(5000 - 3234, StaticVariables.iTotalCoins);
        // The key is str_BulletWeapon with the weapon index appended. Hit life then shows as
        // "12/12 Hits", remaining over full.
        Assert.Equal(12, PlayerPrefs.GetInt(StaticVariables.str_BulletWeapon + 1));
        Assert.Equal(1, StaticVariables.iSelectedWeapon);
        Assert.Equal(1, AnimWeapon);
        Assert.True(u.Weapons_Player[1].activeSelf);
        Assert.False(u.Weapons_Player[0].activeSelf);
        Assert.True(u.obj_Equipped.activeSelf);
        Assert.False(u.obj_Buy.activeSelf);
        Assert.Equal("12/12 Hits", u.txt_WeaponHitLife.text);
    }

    [Fact]
    public void PageOpensOnTheEquippedWeaponAndEquipWeaponSelectsAnOwnedOne()
    {
        // Saved hit life marks weapons 2 and 3 as owned. Selecting 3 makes the page open on it,
        // priced 5696 and shown equipped.
        PlayerPrefs.SetInt(StaticVariables.str_BulletWeapon + 2, 4);
        PlayerPrefs.SetInt(StaticVariables.str_BulletWeapon + 3, 18);
        StaticVariables.iSelectedWeapon = 3;
        Open();
        Assert.Equal("5696", u.txt_WeaponCost.text);
        Assert.True(u.obj_Equipped.activeSelf);
        Assert.True(u.Weapons_Player[3].activeSelf);
        Assert.Equal(3, AnimWeapon);

        Press("PrevWeapon");
        Assert.True(u.Obj_Equip.activeSelf);
        Assert.False(u.obj_Buy.activeSelf);
        // Owned weapon 2 offers Equip instead of Buy and shows 4 of its full 15 hits.
        Assert.Equal("4/15 Hits", u.txt_WeaponHitLife.text);

        Press("EquipWeapon");
        Assert.Equal(2, StaticVariables.iSelectedWeapon);
        Assert.Equal(2, AnimWeapon);
        Assert.True(u.Weapons_Player[2].activeSelf);
        Assert.False(u.Weapons_Player[3].activeSelf);
        Assert.True(u.obj_Equipped.activeSelf);
        Assert.False(u.Obj_Equip.activeSelf);
    }

    [Fact]
    public void PackBuysTakeTheCostAndAddFivePacks()
    {
        Open(3000);
        // Each pack buy adds five to a count that starts at 0.
        Press("Consumables", "HealthPackBuy", "ShieldPackBuy");
        Assert.Equal(3000 - 1023 - 1210, StaticVariables.iTotalCoins);
        Assert.Equal(5, StaticVariables.iHealthPackCount);
        Assert.Equal(5, StaticVariables.iShieldPackCount);
        Assert.Equal("5", u.txt_HealthPackAvaliableCount.text);
        Assert.Equal("5", u.txt_ShieldPackAvaliableCount.text);
    }

    [Theory]
    [InlineData("Upgrades", "BuyHealthUpgrade")]
    [InlineData("Upgrades", "BuyPunchUpgrade")]
    [InlineData("Weapons", "BuyWeapon")]
    [InlineData("Consumables", "HealthPackBuy")]
    [InlineData("Consumables", "ShieldPackBuy")]
    public void WithoutEnoughCoinsABuyOpensTheShop(string tab, string button)
    {
        // Levels preset to 1 make every tested price exceed 1000. The next upgrades cost 3552 and
        // 5525, weapon 0 costs 2025, and the packs cost 1023 and 1210.
        StaticVariables.iHealthUpgrade = 1;
        StaticVariables.iPunchUpgrade = 1;
        Open(1000);
        Press(tab, button);
        // Host time lets the move to the Shop state and page take effect before asserting.
        Host.Run(3f);
        Assert.Equal(e_GAME_STATE.Shop, StaticVariables.mGameState);
        Assert.True(Find<MenuPageHandler>().obj_Shop.activeSelf);
        Assert.Equal(1000, StaticVariables.iTotalCoins);
        // Coins, levels, pack counts and selection all stay as they were.
        Assert.Equal(2, StaticVariables.iHealthUpgrade + StaticVariables.iPunchUpgrade);
        Assert.Equal(0, StaticVariables.iHealthPackCount + StaticVariables.iShieldPackCount);
        Assert.Equal(-1, StaticVariables.iSelectedWeapon);
    }

    [Fact]
    public void PressesOutsideWeaponSelectionDoNothing()
    {
        Open(5000);
        // Back leaves WeaponSelection while the cached handler still gets clicks. Coins, selection
        // and the open tab must not change.
        Find<MenuPageHandler>().OnButtonClick("Back");
        Press("BuyWeapon", "Upgrades");
        Assert.Equal(5000, StaticVariables.iTotalCoins);
        Assert.Equal(-1, StaticVariables.iSelectedWeapon);
        Assert.True(u.obj_Weapons.activeSelf);
        Assert.False(u.obj_Upgrades.activeSelf);
    }
}
