/*
 * Drives the menu scene and intro through MenuPageHandler and StoryBoard button clicks and through
 * text commands. It waits 3 s after each click for page animations, then checks the game state and
 * that exactly one menu page is up. The helpers share one pattern: Menu enters the way the game
 * does, Go or Press clicks, Is waits and checks, and Through follows the one-frame hop through
 * LoadingScene. Tests cover page navigation and its Back history, the ignoring of clicks during
 * animations, the first-time and daily bonuses, sound toggling, level and weapon selection, the
 * intro pages, and objects that outlive scene loads.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SettingsButtonOpensTheSettingsPageOnceItsEntryAnimationEnds()
    {
        PlayerPrefs.SetInt("ISFIRST", 1);
        PlayerPrefs.SetInt(DailyBonusScript._dailyBonusClaimed, 1);
        Load("MenuScene");
        Host.Run(3f);
        Assert.Equal(e_GAME_STATE.Menu, StaticVariables.mGameState);

        Find<MenuPageHandler>().OnButtonClick("Settings");
        // While the page's entry animation plays, the state is none; it becomes Settings after 3
        // s.
        Assert.Equal(e_GAME_STATE.none, StaticVariables.mGameState);
        Host.Run(3f);

        Assert.Equal(e_GAME_STATE.Settings, StaticVariables.mGameState);
        Assert.True(Find<MenuPageHandler>().obj_Settings.activeSelf);
        Assert.False(Find<MenuPageHandler>().obj_Menu.activeSelf);
    }

    // The game's way in: the intro skipped, the loading scene, then the menu page shown.
    static MenuPageHandler Menu(bool firstTime = false, bool daily = false)
    {
        // Leaving a pref unset lets its bonus page show on entry.
        if (!firstTime) PlayerPrefs.SetInt("ISFIRST", 1);
        if (!daily) PlayerPrefs.SetInt(DailyBonusScript._dailyBonusClaimed, 1);
        Load("IntroScene");
        // Skipping the intro then waiting 3 s passes the loading scene and the menu's entry
        // animation.
        Find<StoryBoard>().OnButtonClick("Skip");
        Host.Run(3f);
        return MenuPageHandler.Instance;
    }

    static void Press(string button)
    {
        MenuPageHandler.Instance.OnButtonClick(button);
        Host.Run(3f);
    }

    static void Go(string button, e_GAME_STATE state, GameObject page)
    {
        MenuPageHandler.Instance.OnButtonClick(button);
        Is(state, page);
    }

    // Once the animations end, the page is the only one up, in its state.
    static void Is(e_GAME_STATE state, GameObject page)
    {
        Host.Run(3f);
        MenuPageHandler m = MenuPageHandler.Instance;
        // All seven menu pages. Exactly one must be active and it must be the expected one; none
        // or an extra page fails.
        GameObject[] pages = { m.obj_Menu, m.obj_LS, m.obj_CS, m.obj_Settings, m.obj_Store, m.obj_Shop, m.obj_Credits };
        Assert.Equal(state, StaticVariables.mGameState);
        Assert.Equal(new[] { page }, pages.Where(p => p.activeSelf));
    }

    /// <summary>
    /// One frame reaches LoadingScene and a second reaches the target scene.
    /// </summary>
    static void Through(string scene)
    {
        Host.Frame(0.02f);
        Assert.Equal("LoadingScene", Scene);
        Host.Frame(0.02f);
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void MenuPagesOpenAndBackReturnsWhereTheyCameFrom()
    {
        MenuPageHandler m = Menu();
        // Back returns to the page the current one was opened from: Shop or Credits opened from
        // Settings go back to Settings, and Shop from the menu goes back to the menu.
        Go("Store", e_GAME_STATE.Store, m.obj_Store);
        Go("Back", e_GAME_STATE.Menu, m.obj_Menu);
        Go("Shop", e_GAME_STATE.Shop, m.obj_Shop);
        Go("Back", e_GAME_STATE.Menu, m.obj_Menu);
        Go("Settings", e_GAME_STATE.Settings, m.obj_Settings);
        Go("Credits", e_GAME_STATE.Credits, m.obj_Credits);
        Go("Back", e_GAME_STATE.Settings, m.obj_Settings);
        Go("Shop", e_GAME_STATE.Shop, m.obj_Shop);
        Go("Back", e_GAME_STATE.Settings, m.obj_Settings);
        Go("Back", e_GAME_STATE.Menu, m.obj_Menu);
    }

    [Fact]
    public void PressWhileAPageAnimatesDoesNothing()
    {
        MenuPageHandler m = Menu();
        // Store and Back are clicked while Settings is still animating and must both be ignored.
        m.OnButtonClick("Settings");
        m.OnButtonClick("Store");
        m.OnButtonClick("Back");
        Is(e_GAME_STATE.Settings, m.obj_Settings);
    }

    [Fact]
    public void FirstVisitShowsTheFirstTimeBonusAndClaimGives750Once()
    {
        MenuPageHandler m = Menu(firstTime: true);
        Assert.Equal(e_GAME_STATE.FirstTime, StaticVariables.mGameState);
        Assert.True(m.obj_FirstTimeBonus.activeSelf);

        Press("Claim");
        Assert.Equal(750, StaticVariables.iTotalCoins);
        Assert.Equal(e_GAME_STATE.Menu, StaticVariables.mGameState);
        Assert.False(m.obj_FirstTimeBonus.activeSelf);

        // Reloading the menu neither shows the bonus again nor pays it twice.
        Load("MenuScene");
        Is(e_GAME_STATE.Menu, MenuPageHandler.Instance.obj_Menu);
        Assert.Equal(750, StaticVariables.iTotalCoins);
    }

    [Fact]
    public void FirstTimeBonusIsNotGrantedTwice()
    {
        MenuPageHandler m = Menu(firstTime: true);
        // One immediate click and two more after their animations still pay 750 only once.
        m.OnButtonClick("Claim");
        Press("Claim");
        Press("Claim");
        Assert.Equal(750, StaticVariables.iTotalCoins);
    }

    [Fact]
    public void DailyBonusShowsOnANewDayAndGrantsItsCoinsOnce()
    {
        MenuPageHandler m = Menu(daily: true);
        Assert.Equal(e_GAME_STATE.DailyBonus, StaticVariables.mGameState);
        Assert.True(m.obj_DailyBous.activeSelf);
        // Coins start at 0, so the total must equal the daily bonus exactly.
        int bonus = m.obj_DailyBous.GetComponent<DailyBonusScript>().iBonusCoins;
        Assert.Equal(bonus, StaticVariables.iTotalCoins);

        Press("Close");
        Assert.Equal(e_GAME_STATE.Menu, StaticVariables.mGameState);
        Assert.False(m.obj_DailyBous.activeSelf);

        Load("MenuScene");
        Is(e_GAME_STATE.Menu, MenuPageHandler.Instance.obj_Menu);
        Assert.Equal(bonus, StaticVariables.iTotalCoins);
    }

    [Fact]
    public void SoundButtonTurnsSoundOffAndOn()
    {
        MenuPageHandler m = Menu();
        AudioSource music = SoundsHandler.Instance._BGSource;
        Assert.True(music.isPlaying);
        Assert.Same(SoundsHandler.Instance._MenuBG, music.clip);
        Go("Settings", e_GAME_STATE.Settings, m.obj_Settings);

        // The first Sound press turns sound off (0), the second back on (1). The status, listener
        // volume, button sprite and label follow each press.
        foreach (int status in new[] { 0, 1 })
        {
            Press("Sound");
            Assert.Equal(status, StaticVariables.iSoundStatus);
            Assert.Equal(status, AudioListener.volume);
            Assert.Same(status == 1 ? m._soundOn : m._soundOff, m._sondBtn.sprite);
            Assert.Equal(status == 1 ? "Sound On" : "Sound Off", m.txt_Sound.text);
        }
    }

    [Fact]
    public void PlayBeforeTheTutorialLoadsTheFirstLevelThroughTheLoadingScene()
    {
        // Without the INSTRUCTION_JAIL pref, Play sets the tutorial flag and goes straight to
        // Theme01.
        Menu();
        MenuPageHandler.Instance.OnButtonClick("Play");
        Assert.True(StaticVariables.b_isShowTutorial);
        Through("Theme01");
    }

    [Theory]
    [InlineData(15, "Theme01")]
    [InlineData(16, "Theme02")]
    public void PlayOpensLevelSelectionThenWeaponSelectionThenTheLevel(int level, string theme)
    {
        // With the tutorial marked done, Play opens level selection. Level n is child n - 1, so
        // child n, the level after the last unlocked one, must show its lock.
        PlayerPrefs.SetInt("INSTRUCTION_JAIL", 1);
        StaticVariables.iUnlockedLevels = level;
        MenuPageHandler m = Menu();
        Go("Play", e_GAME_STATE.LevelSelection, m.obj_LS);
        Assert.False(StaticVariables.b_isShowTutorial);
        LSLevelDetails locked = m.obj_LevelContent.GetChild(level).GetComponent<LSLevelDetails>();
        Assert.True(locked.obj_Lock.activeSelf);
        Assert.False(m.obj_LevelContent.GetChild(level - 1).GetComponent<LSLevelDetails>().obj_Lock.activeSelf);

        // Choosing the locked level leaves level selection up; choosing level n selects it and
        // opens weapon selection.
        Commands.Run("level " + (level + 1));
        Is(e_GAME_STATE.LevelSelection, m.obj_LS);

        Commands.Run("level " + level);
        Assert.Equal(level, StaticVariables.iSelectedLevel);
        Is(e_GAME_STATE.WeaponSelection, m.obj_CS);
        Go("Back", e_GAME_STATE.LevelSelection, m.obj_LS);
        Commands.Run("level " + level);
        Is(e_GAME_STATE.WeaponSelection, m.obj_CS);

        m.OnButtonClick("Play");
        // Level 15 plays in Theme01 and level 16 in Theme02.
        Through(theme);
    }

    [Fact]
    public void IntroPagesFadeInTypeTheirTextsAndNextAfterTheLastOpensTheMenu()
    {
        Load("IntroScene");
        StoryBoard sb = Find<StoryBoard>();
        for (int page = 0; page < 3; page++)
        {
            GameObject p = sb._StoryBoard[page];
            Text text = p.GetComponentInChildren<Text>();
            string full = "Story of " + p.name;
            // Each page must be the only one up, with its own background.
            Assert.Equal(new[] { p }, sb._StoryBoard.Where(s => s.activeSelf));
            Assert.Same(sb._BGs[page], sb._BG.sprite);
            Host.Run(0.1f);
            // 0.1 s in, the page is partly faded in and its text is a strict prefix of "Story of "
            // plus the page name.
            Assert.InRange(p.GetComponent<CanvasGroup>().alpha, 0.05f, 0.95f);
            Assert.NotEqual(full, text.text);
            Assert.StartsWith(text.text, full);

            // The first Next finishes the typing and fade at once; after a frame, the second Next
            // moves on to the next page.
            sb.OnButtonClick("Next");
            Assert.Equal(full, text.text);
            Assert.Equal(1f, p.GetComponent<CanvasGroup>().alpha);
            Host.Frame(0.02f);
            sb.OnButtonClick("Next");
        }
        // Finishing all three pages stores PBEG_IntroVal as 1; skipping leaves it unset.
        Assert.Equal(1, PlayerPrefs.GetInt("PBEG_IntroVal"));
        Through("MenuScene");
    }

    [Fact]
    public void IntroSkipOpensTheMenuThroughTheLoadingScene()
    {
        Load("IntroScene");
        Find<StoryBoard>().OnButtonClick("Skip");
        Through("MenuScene");
        Assert.False(PlayerPrefs.HasKey("PBEG_IntroVal"));
    }

    [Fact]
    public void GoToMenuLoadsTheMenuASecondAfterItStarts()
    {
        new GameObject("GoToMenu").AddComponent<GoToMenu>();
        // The menu must not load by 0.98 s and must have loaded by 1.04 s.
        Host.Run(0.98f);
        Assert.NotEqual("MenuScene", Scene);
        Host.Run(0.06f);
        Assert.Equal("MenuScene", Scene);
    }

    [Fact]
    public void CoinTextFollowsTheCoinTotal()
    {
        Menu();
        Text coins = Find<UpdateCoinCount>()._CoinText;
        Assert.Equal("0", coins.text);
        StaticVariables.iTotalCoins = 1234;
        // The coin label picks up a changed total on the next frame.
        Host.Frame(0.02f);
        Assert.Equal("1234", coins.text);
    }

    [Fact]
    public void RewardConditionsOutliveASceneLoad()
    {
        Load("IntroScene");
        RewardConditions r = RewardConditions.Instance;
        Load("MenuScene");
        Load("Theme01");
        // UnityEngine.Object's bool conversion shows the instance survived both loads. It is still
        // the one Find returns, with star thresholds 100, 200 and 300.
        Assert.True(r);
        Assert.Same(r, Find<RewardConditions>());
        Assert.Equal(new[] { 100, 200, 300 }, r._StarConditions);
    }
}
