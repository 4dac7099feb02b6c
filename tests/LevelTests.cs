/*
 * Plays Theme01 levels through the game's own controls: Play enters through the intro with the
 * first-time and daily-bonus pages suppressed, and helpers send UI, puzzle, axis and button
 * commands as text through Commands.Run. Each test changes StaticVariables or PlayerPrefs before
 * Play where the level reads them. It then advances time and asserts on game state, UI objects and
 * saved values. Leave checks the whole exit path: the loading scene at once, the menu scene one
 * frame later, and the target page after its 3 s of animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class LevelTests : GameTest
{
    static UIManager UI => Find<UIManager>();
    static ThirdPersonCharacter Player => Find<ThirdPersonUserControl>().m_Character;
    static NumberGameController Puzzle => Find<NumberGameController>();
    static Transform DoorObj => Find<DoorOpenAnimationHandler>().DoorObj.transform;

    /// <summary>The intro (its kept objects), then level n in Theme01.</summary>
    static void Play(int level = 2)
    {
        // With both prefs set, the first-time and daily-bonus pages stay hidden.
        PlayerPrefs.SetInt("ISFIRST", 1);
        PlayerPrefs.SetInt(DailyBonusScript._dailyBonusClaimed, 1);
        Load("IntroScene");
        // Set between the two loads, so the level is selected by the time Theme01 loads.
        StaticVariables.iSelectedLevel = level;
        Load("Theme01");
    }

    static void Is(e_GAME_STATE state) => Assert.Equal(state, StaticVariables.mGameState);

    /// <summary>
    /// Routes a button name to UIManager through the command text, e.g. "UIManager Pause".
    /// </summary>
    static string Press(string button) => Commands.Run("UIManager " + button);

    /// <summary>
    /// Sends each puzzle button to NumberGameController in order.
    /// </summary>
    static void Dial(params string[] buttons)
    {
        foreach (string b in buttons) Commands.Run("NumberGameController " + b);
    }

    /// <summary>
    /// Presses an exit button, then expects LoadingScene at once, MenuScene after one frame, and
    /// the given page after 3 s.
    /// </summary>
    static void Leave(string button, e_GAME_STATE page)
    {
        Press(button);
        Assert.Equal("LoadingScene", Scene);
        Host.Frame(0.02f);
        Assert.Equal("MenuScene", Scene);
        Host.Run(3f);
        Is(page);
    }

    /// <summary>
    /// Holds an axis at 1 for the given time, then releases it.
    /// </summary>
    static void Walk(string axis, float seconds)
    {
        Commands.Run("axis " + axis + " 1");
        Host.Run(seconds);
        Commands.Run("axis " + axis + " 0");
    }

    /// <summary>
    /// Press and release are both sent before any frame runs.
    /// </summary>
    static void Attack()
    {
        Commands.Run("button Attack 1");
        Commands.Run("button Attack 0");
    }

    /// <summary>
    /// A bare officer at a world position, active at once, with its own transform as its only
    /// waypoint so it stays in place. Its "Police"-tagged hand and the body both get colliders.
    /// Here the LifeBar image is the child of Bar.
    /// </summary>
    static AICharacterControl Officer(Vector3 at)
    {
        GameObject o = Scenes.Obj("Police");
        o.tag = "Police";
        o.transform.position = at;
        o.AddComponent<Animator>();
        o.AddComponent<NavMeshAgent>();
        o.AddComponent<BoxCollider>();
        GameObject hand = Scenes.Obj("hand", o);
        hand.tag = "Police";
        hand.AddComponent<BoxCollider>();
        o.AddComponent<ThirdPersonCharacter>();
        AICharacterControl ai = o.AddComponent<AICharacterControl>();
        ai.img_LifeBar = Scenes.Obj("LifeBar", Scenes.Obj("Bar", o)).AddComponent<Image>();
        ai.AI_Path.Add(o.transform);
        return ai;
    }

    [Fact]
    public void TutorialStepsThroughNinePagesThenGoesToTheMenu()
    {
        StaticVariables.b_isShowTutorial = true;
        Play(1);
        GameObject[] pages = UI.obj_Instructions.GetComponent<InstructionsHandler>().obj_Pages;
        Is(e_GAME_STATE.Instructions);
        // Each of the first eight "ok" presses must find the current page up before advancing it;
        // page 8 is the ninth and last page.
        for (int i = 0; i < 8; i++)
        {
            Assert.True(pages[i].activeSelf);
            Press("ok");
        }
        Assert.True(pages[8].activeSelf);
        Leave("ok", e_GAME_STATE.Menu);
        Assert.Equal(1, PlayerPrefs.GetInt("INSTRUCTION_JAIL"));
    }

    [Fact]
    public void HelpShowsItsPagesTheFirstTimeOnlyThenTheLevelStarts()
    {
        // Level 3 opens its help at page index 3; one Help press moves to page 4, and the next
        // starts the level.
        Play(3);
        GameObject[] pages = UI.obj_Help.GetComponent<HelpHandler>().obj_Pages;
        Is(e_GAME_STATE.Help);
        Assert.True(pages[3].activeSelf);
        Press("Help");
        Assert.True(pages[4].activeSelf && !pages[3].activeSelf);
        Press("Help");
        Is(e_GAME_STATE.InGame);
        Assert.False(UI.obj_Help.activeSelf);
        // Reloading the level skips help and goes straight to play.
        Load("Theme01");
        Is(e_GAME_STATE.InGame);
    }

    [Fact]
    public void AxesMoveAndTurnThePlayerAndItsUpgradedAttackHurtsAnOfficerAndUsesUpTheWeapon()
    {
        // With the health upgrade at 2 the player starts at 150. The weapon's stored use count is
        // set to 2.
        StaticVariables.iHealthUpgrade = 2;
        StaticVariables.iPunchUpgrade = 1;
        StaticVariables.iSelectedWeapon = 1;
        PlayerPrefs.SetInt(StaticVariables.str_BulletWeapon + 1, 2);
        Play();
        ThirdPersonCharacter p = Player;
        Assert.Equal(150, p.mi_CurrentHealth);
        Walk("Horizontal", 0.5f);
        Assert.True(p.transform.position.x > 1f);
        Assert.Equal(90f, p.transform.eulerAngles.y, 1);

        // The officer stands 0.8 along z from the player, which has just walked along +x.
        AICharacterControl cop = Officer(p.transform.position + new Vector3(0, 0, 0.8f));
        Host.Frame(0.02f);
        Attack();
        // One upgraded hit takes 31 off the officer's 125: 94 left, and a bar fill of 94/125 =
        // 0.752.
        Assert.Equal(125 - 31, cop.character.mi_CurrentHealth);
        Assert.Equal(94 / 125f, cop.img_LifeBar.fillAmount, 3);
        Assert.Equal(65, StaticVariables.iXPOnHit);
        Assert.Equal(1 / 12f, UI.img_LifeOfWeapon.fillAmount, 3);

        // 0.4 s later a second hit brings the officer to 94 - 31 = 63. It uses up the weapon: the
        // selection becomes -1, the weapon UI hides and the weapon-destroyed panel is fully shown.
        Host.Run(0.4f);
        Attack();
        Assert.Equal(63, cop.character.mi_CurrentHealth);
        Assert.Equal(-1, StaticVariables.iSelectedWeapon);
        Assert.False(UI.obj_Weapon.activeSelf);
        Assert.Equal(1f, UI.obj_WeaponDestroyUI.GetComponent<CanvasGroup>().alpha);
    }

    [Theory]
    [InlineData("Retry", e_GAME_STATE.WeaponSelection)]
    [InlineData("Home", e_GAME_STATE.Menu)]
    public void PauseResumesAfterItsAnimationsSwitchesSoundAndLeaves(string button, e_GAME_STATE page)
    {
        Play();
        // Each Pause or Resume press is followed by 1 s so the panel animations finish before the
        // next step.
        Press("Pause");
        Host.Run(1f);
        Press("Sound");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("Sound Off", UI.txt_Sound.text);
        Press("Sound");
        Assert.Equal(1f, AudioListener.volume);
        Press("Resume");
        Host.Run(1f);
        Is(e_GAME_STATE.InGame);
        Assert.False(UI.obj_Pause.activeSelf);
        Press("Pause");
        Host.Run(1f);
        Leave(button, page);
    }

    [Fact]
    public void PacksRefillHealthAndShieldTheirButtonsWaitThreeSecondsThenGreyOut()
    {
        StaticVariables.iHealthPackCount = 2;
        StaticVariables.iShieldPackCount = 1;
        Play();
        // From 40, one pack refills to 100. The second press comes within the 3 s wait and is
        // ignored, leaving one pack ("1").
        Player.mi_CurrentHealth = 40;
        Press("Health");
        Press("Health");
        Assert.Equal(100, Player.mi_CurrentHealth);
        Assert.Equal("1", UI.txt_HealthCount.text);
        // After 3.1 s the last pack can be used, bringing the count to 0.
        Host.Run(3.1f);
        Press("Health");
        Assert.Equal(0, StaticVariables.iHealthPackCount);

        Press("Shield");
        Assert.True(StaticVariables.b_isShieldActivated);
        // The shield bar is about half full at 5 s and empty, with the shield off, by 10.1 s. With
        // both counts at 0 the two pack buttons must end up non-interactable.
        Host.Run(5f);
        Assert.Equal(0.5f, UI.img_PlayerShield.fillAmount, 1);
        Host.Run(5.1f);
        Assert.False(StaticVariables.b_isShieldActivated);
        Assert.Equal(0f, UI.img_PlayerShield.fillAmount);
        foreach (GameObject b in new[] { UI.btn_HealthPack, UI.btn_ShieldPack })
            Assert.False(b.GetComponent<Button>().interactable);
    }

    [Fact]
    public void WalkingIntoADoorPlaysItsAnimationThenSwingsItOpen()
    {
        Play();
        // Walking forward for 1 s reaches the door. The opening animation flag and the "OpenDoor"
        // trigger are set while the door is still closed, and the door reaches 80° after 1.5 s
        // more.
        Walk("Vertical", 1f);
        Assert.True(StaticVariables.b_isDoorOpenAnimationActivated);
        Assert.Contains("OpenDoor", Player.m_Animator.triggers);
        Assert.Equal(0f, DoorObj.localEulerAngles.y);
        Host.Run(1.5f);
        Assert.False(StaticVariables.b_isDoorOpenAnimationActivated);
        Assert.Equal(80f, DoorObj.localEulerAngles.y, 1);
    }

    [Fact]
    public void PuzzleDoorOpensThePuzzleAndSwingsOpenOnceFourGreensAreDialled()
    {
        Play();
        // Marks the door as a puzzle door, so walking into it opens the number puzzle instead of
        // swinging it open.
        Find<DoorOpenAnimationHandler>().isNumberGamePlay = true;
        Walk("Vertical", 1f);
        NumberGameController ng = Puzzle;
        for (int i = 0; i < 4; i++)
            for (int k = 0; k < ng._LockNoList[i]; k++) Dial("Increase" + (i + 1));
        Dial("Check");
        Assert.True(ng.obj_Success.activeSelf);
        // The puzzle closes and the door swings open within 2.6 s after success.
        Host.Run(2.6f);
        Assert.False(ng.gameObject.activeSelf);
        Assert.Equal(80f, DoorObj.localEulerAngles.y, 1);
    }

    [Fact]
    public void PuzzleDialsWrapAndTheCodeChangesWhenTheCountdownEnds()
    {
        Play();
        // Seeding before the puzzle is shown makes its codes repeatable between runs.
        Random.InitState(1);
        UI.ShowNumberGamePlay();
        NumberGameController ng = Puzzle;
        // Dials wrap both ways: 0 down gives 9, and 9 up gives 0.
        Dial("Decrease1");
        Assert.Equal("9", ng.txt_No[0].text);
        Dial("Increase1");
        Assert.Equal("0", ng.txt_No[0].text);
        string code = string.Join("", ng._LockNoList);
        // The code holds at 44.5 s and has been replaced by 45.5 s, when the code-reset notice
        // shows.
        Host.Run(44.5f);
        Assert.Equal(code, string.Join("", ng._LockNoList));
        Host.Run(1f);
        Assert.NotEqual(code, string.Join("", ng._LockNoList));
        Assert.True(ng.obj_CodeResetted.activeSelf);
    }

    [Theory]
    [InlineData("Next", e_GAME_STATE.LevelSelection)]
    [InlineData("Retry", e_GAME_STATE.WeaponSelection)]
    [InlineData("Home", e_GAME_STATE.Menu)]
    public void EndPointFreesThePrisonerUnlocksTheNextLevelAndShowsTheRewards(string button, e_GAME_STATE page)
    {
        Play();
        // Reaching the end with 2 levels unlocked unlocks a third. With 50 XP on hits, the reward
        // shows 125 XP, one of three stars and 125 coins.
        StaticVariables.iUnlockedLevels = 2;
        StaticVariables.iXPOnHit = 50;
        CheckPointScript end = Find<CheckPointScript>();
        // Placing the player on the checkpoint stands in for walking there.
        Player.transform.position = end.transform.position;
        Host.Run(1f);
        Is(e_GAME_STATE.LevelComplete);
        Assert.True(end.obj_Prisoner.GetComponent<Animator>().GetBool("Run"));
        Assert.Equal(3, StaticVariables.iUnlockedLevels);
        LevelCompleteHandler lc = UI.obj_LevelComplete.GetComponent<LevelCompleteHandler>();
        Assert.Equal("125", lc.txt_XP.text);
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(lc.stars, s => s.activeSelf));
        Assert.Equal(125, StaticVariables.iTotalCoins);
        Leave(button, page);
    }

    [Theory]
    [InlineData("Retry", e_GAME_STATE.WeaponSelection)]
    [InlineData("Home", e_GAME_STATE.Menu)]
    public void DeathShowsTheFailScreenThreeSecondsLaterResettingGuardsAndRotation(string button, e_GAME_STATE page)
    {
        Play();
        AutoRotationScript spin = Scenes.Obj("Spin").AddComponent<AutoRotationScript>();
        GameObject g = Scenes.Obj("Guard");
        g.AddComponent<NavMeshAgent>();
        g.AddComponent<Animator>();
        AI_PatrollingScript guard = g.AddComponent<AI_PatrollingScript>();
        guard._goEyeObj = Scenes.Obj("Eye", g);
        guard._goEyeObj.AddComponent<MeshRenderer>();
        // The spinner and guard are disabled and the guard set to alert, so that their resetting
        // on death can be seen.
        spin.enabled = guard.enabled = false;
        guard.MbAlert = true;

        // Death re-enables rotation and clears the guard's alert at once; the fail screen waits 3
        // s, still hidden at 2.9 s and up by 3.1 s.
        Find<PlayerCollisionHandler>().MakePlayerToDie();
        Assert.True(spin.enabled);
        Assert.False(guard.MbAlert);
        Host.Run(2.9f);
        Assert.False(UI.obj_LevelFail.activeSelf);
        Host.Run(0.2f);
        Is(e_GAME_STATE.LevelFail);
        Assert.True(UI.obj_LevelFail.activeSelf);
        Leave(button, page);
    }

    [Fact]
    public void TimerFailureShowsTheFailScreenAtOnceAndTheThirdInARowOffersTheSkip()
    {
        StaticVariables.iUnlockedLevels = 2;
        Play();
        for (int i = 0; i < 3; i++)
        {
            if (i > 0) Load("Theme01");
            // Taking 300 off the timer fails the level within one frame. The loop reloads the
            // level between failures, so three fails happen in a row.
            GameTimerHandler.Instance.UpdateTime(-300);
            Host.Frame(0.02f);
            Assert.True(UI.obj_LevelFail.activeSelf && StaticVariables.mGameState == e_GAME_STATE.LevelFail);
        }
        // After the third fail in a row, Retry offers the skip page instead of weapon selection;
        // Cancel then leaves to weapon selection.
        Press("Retry");
        Is(e_GAME_STATE.SkipLevel);
        Assert.True(UI.obj_SkipLevel.activeSelf);
        Leave("Cancel", e_GAME_STATE.WeaponSelection);
    }

    [Fact]
    public void ShieldKeepsAnOfficersHitsOffThePlayer()
    {
        Play();
        // The 10 s shield holds off the officer at 0.8 until 9.5 s; by 12.5 s the player has taken
        // damage.
        Find<ThirdPersonUserControl>().ActivateShield(10f);
        Officer(new Vector3(0, 0, 0.8f));
        Host.Run(9.5f);
        Assert.Equal(100, Player.mi_CurrentHealth);
        Host.Run(3f);
        Assert.True(Player.mi_CurrentHealth < 100);
    }

    [Fact]
    public void CheckMarksARepeatedDigitRedOnceItIsGreenAndOthersYellowOrRed()
    {
        Play();
        UI.ShowNumberGamePlay();
        NumberGameController ng = Puzzle;
        // Code 1,2,3,4. The presses set the dials to 1,1,8,2 (dial 3 goes 0 to 9 to 8). Dial 1 is
        // green. Dial 2's 1 is red because that digit is already green. Dial 3's 8 is absent, so
        // red. Dial 4's 2 is elsewhere in the code, so yellow.
        ng._LockNoList = new List<int> { 1, 2, 3, 4 };
        Dial("Increase1", "Increase2", "Increase4", "Increase4", "Decrease3", "Decrease3", "Check");
        Sprite[] want = { ng._greenSpr, ng._redSpr, ng._redSpr, ng._yellowSpr };
        for (int i = 0; i < 4; i++) Assert.Same(want[i], ng.Img_ShowNo[i].sprite);
        Assert.False(ng.obj_Success.activeSelf);
    }
}
