/*
 * Drives the in-game HUD and its overlay panels (pause, level complete, level fail, skip level,
 * instructions, help). Named button clicks are routed through a switch on the shared
 * StaticVariables.mGameState, so a button name only acts in the state whose panel is showing.
 * Several panel openers set the state to none and pass the target state to the panel's
 * EntryAnimation coroutine. Health and shield packs are spent from static counters, and a
 * three-second iTween value tween refills the button image as a cooldown. Every scene change in
 * this class sets sSceneToBeLoaded to MenuScene and then loads LoadingScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Characters.ThirdPerson;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDisable only while it still points at this object. OnEnable
    /// restores it when it is null, so other scripts reach the live HUD through it.
    /// </summary>
    public static UIManager Instance;

    /// <summary>
    /// Filled in Start by FindObjectOfType. SetDoorOpen, the pack purchases and OnResumeLevel all
    /// dereference it, so they need Start to have run and a ThirdPersonUserControl to exist.
    /// </summary>
    private ThirdPersonUserControl scr_TPSUserHandler;
    private ThirdPersonCharacter scr_TPSPlayer;

    public GameObject obj_InsFade;

    public Image _sondBtn;
    public Sprite _soundOn, _soundOff;
    public Text txt_Sound;

    /// <summary>
    /// Cooldown flags: each is true from a pack use until its refill tween reports 1, and while
    /// true a further use of that pack is refused.
    /// </summary>
    private bool isShieldActive = false, isHealthActive = false;

    public Image img_PlayerHealth, img_PlayerShield;

    public GameObject obj_LevelComplete, obj_LevelFail, obj_ReteriveLevel, obj_Pause, obj_SkipLevel,
        obj_Instructions, obj_Help, obj_NumberGamePlay, obj_LockGamePlay;

    /// <summary>
    /// Armed by ShowLevelFail and consumed by the next OnRetry, which then opens the skip panel
    /// instead of reloading.
    /// </summary>
    private bool isShowSkipLevel;
    private bool isShowRate, isShowShare;
    public Image img_LifeOfWeapon;
    public GameObject obj_Weapon, obj_Attack, obj_WeaponDestroyUI;
    public Text txt_HealthCount;
    public Text txt_ShieldCount;

    public GameObject btn_HealthPack;
    public GameObject btn_ShieldPack;
    private bool isShowRetriveLevel = true;
    /// <summary>
    /// One-based page index shared by the instruction and help flows; ShowHelp resets it to 1,
    /// while ShowInstructions uses whatever value it holds.
    /// </summary>
    private int instructionPage = 1;

    void Awake()
    {
        // Resets the per-hit XP counter each time a gameplay HUD wakes.
        StaticVariables.iXPOnHit = 0;
        Instance = this;
    }

    void OnEnable()
    {
        // The mini-game flags are cleared on every enable, before any mini-game panel can be
        // shown.
        StaticVariables.b_isNumberGame = false;
        StaticVariables.b_isLockGame = false;
        if (Instance == null)
        {
            Instance = this;
        }
        // Refreshes the pack counts and greys out buttons whose count is already zero.
        SetPacksCount();
    }

    void OnDisable()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void Start()
    {
        if (SoundsHandler.Instance)
        {
            SoundsHandler.Instance.OnChangeBGSound(eBGSoundSource.GamePlay);
        }

        scr_TPSUserHandler = FindObjectOfType<ThirdPersonUserControl>();
        // The shield bar starts empty.
        UpdateShieldProgressbar(0f);

        // The tutorial flag is one-shot: it is cleared before the instructions show so they do not
        // repeat. Otherwise CheckForHelp decides whether play starts in InGame or in Help.
        if (StaticVariables.b_isShowTutorial == true)
        {
            StaticVariables.b_isShowTutorial = false;
            ShowInstructions();
        }
        else
        {
            CheckForHelp();
        }

        SetSoundImg();
    }

    private void OnSoundButtonClick()
    {
        if (SoundsHandler.Instance)
        {
            SoundsHandler.Instance.ChangeSoundState();
        }

        SetSoundImg();
    }

    void SetSoundImg()
    {
        // iSoundStatus is used directly as the listener volume, so 1 is full volume and 0 is mute;
        // any other value changes the volume but leaves the sprite and label as they were.
        AudioListener.volume = StaticVariables.iSoundStatus;
        if (StaticVariables.iSoundStatus == 1)
        {
            _sondBtn.sprite = _soundOn;
            txt_Sound.text = "Sound On";
        }
        else if (StaticVariables.iSoundStatus == 0)
        {
            _sondBtn.sprite = _soundOff;
            txt_Sound.text = "Sound Off";
        }
    }

    /// <summary>
    /// Every click plays the button sound, then is dispatched by the current state. Names that do
    /// not match the state, and the none state set while panels animate, do nothing, so clicks made
    /// during a transition are dropped.
    /// </summary>
    public void OnButtonClick(string _btnName)
    {
        if (SoundsHandler.Instance)
        {
            SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.Button);
        }

        switch (StaticVariables.mGameState)
        {
            case e_GAME_STATE.InGame:
                if (_btnName == "Health")
                {
                    OnHealthPurchaseButton();
                }
                else if (_btnName == "Shield")
                {
                    OnShieldPurchaseButton();
                }
                else if (_btnName == "Pause")
                {
                    ShowPause();
                }

                break;

            case e_GAME_STATE.Pause:
                if (_btnName == "Resume")
                {
                    ClosePause();
                }
                else if (_btnName == "Retry")
                {
                    OnRetry();
                }
                else if (_btnName == "Home")
                {
                    OnMenu();
                }
                else if (_btnName == "Sound")
                {
                    OnSounds();
                }

                break;

            case e_GAME_STATE.LevelFail:
                if (_btnName == "Retry")
                {
                    OnRetry();
                }
                else if (_btnName == "Home")
                {
                    OnMenu();
                }
                

                break;

            case e_GAME_STATE.LevelComplete:
                if (_btnName == "Next")
                {
                    OnNext();
                }
                else if (_btnName == "Retry")
                {
                    OnRetry();
                }
                else if (_btnName == "Home")
                {
                    OnMenu();
                }
                break;

            // No buttons are handled in this state here.
            case e_GAME_STATE.ReteriveLevel:
                break;

            case e_GAME_STATE.SkipLevel:
                if (_btnName == "Cancel")
                {
                    CancelSkipLevel();
                }

                break;
            case e_GAME_STATE.Instructions:
                if (_btnName == "ok")
                {
                    onOkClick();
                }

                break;
            case e_GAME_STATE.Help:
                if (_btnName == "Help")
                {
                    OnOkHelp();
                }

                break;
        }
    }

    #region HealthShield
    public void UpdatePlayerHealth(float playerHealth)
    {
        // fillAmount takes a 0..1 fraction, e.g. 0.5 draws half the bar.
        img_PlayerHealth.fillAmount = playerHealth;
    }

    public void UpdateShieldProgressbar(float progressVal)
    {
        img_PlayerShield.fillAmount = progressVal;
    }
    #endregion

    #region Different UI Values
    public void ShowPause()
    {
        // Input is parked in none while the panel animates in; Pause is handed to the entry
        // animation.
        StaticVariables.mGameState = e_GAME_STATE.none;

        obj_Pause.SetActive(true);
        StartCoroutine(obj_Pause.GetComponent<PauseHandler>().EntryAnimation(e_GAME_STATE.Pause));
    }

    public void ClosePause()
    {
        StaticVariables.mGameState = e_GAME_STATE.none;

        StartCoroutine(obj_Pause.GetComponent<PauseHandler>().ExitAnimation());
    }

    public void ShowLevelComplete()
    {
        StaticVariables.mGameState = e_GAME_STATE.none;

        obj_LevelComplete.SetActive(true);
        StartCoroutine(obj_LevelComplete.GetComponent<LevelCompleteHandler>().EntryAnimation(e_GAME_STATE.LevelComplete));
    }
    public void ShowNumberGamePlay()
    {
        obj_NumberGamePlay.SetActive(true);
    }
    public void ShowLockGamePlay()
    {
        obj_LockGamePlay.SetActive(true);
    }
    public void SetDoorOpen()
    {
        scr_TPSUserHandler.m_Character.StopOpenDoorAnimation();
    }
    public void onLevelFail()
    {
        ShowLevelFail();
    }
    private void ShowLevelFail()
    {
        // Check the level unlocked and play the skip level on retry

        if (StaticVariables.iSelectedLevel == StaticVariables.iUnlockedLevels)
        {            
            // Only failures on the highest unlocked level are counted. The first failure after
            // switching to that level records it as last played and resets its counter to 0.
            if (StaticVariables.iSelectedLevel != StaticVariables.iLastPlayedLevel)
            {
                StaticVariables.iLastPlayedLevel = StaticVariables.iSelectedLevel;

                PlayerPrefs.SetInt(StaticVariables.str_SkipLevels + StaticVariables.iSelectedLevel, 0);
            }
            else
            {
                // Trace: fail 1 sets the counter to 0, fail 2 finds 0 and raises it to 1, fail 3
                // finds 1 and arms the skip offer, then resets to 0. So the offer comes on every
                // third consecutive failure, and never on the last level.
                if (PlayerPrefs.GetInt(StaticVariables.str_SkipLevels + StaticVariables.iSelectedLevel) == 1 && StaticVariables.iSelectedLevel < StaticVariables.iTotalLevels)
                {
                    isShowSkipLevel = true;
                    PlayerPrefs.SetInt(StaticVariables.str_SkipLevels + StaticVariables.iSelectedLevel, 0);
                }
                else
                {
                    // A missing PlayerPrefs key reads as 0, so counting starts from zero.
                    int iNum = PlayerPrefs.GetInt(StaticVariables.str_SkipLevels + StaticVariables.iSelectedLevel) + 1;
                    PlayerPrefs.SetInt(StaticVariables.str_SkipLevels + StaticVariables.iSelectedLevel, iNum);
                }
            }
        }

        // Unlike the other panels, the fail state is set at once rather than passing through none.
        StaticVariables.mGameState = e_GAME_STATE.LevelFail;
        obj_LevelFail.SetActive(true);
        StartCoroutine(obj_LevelFail.GetComponent<LevelFailedHandler>().EntryAnimation(e_GAME_STATE.LevelFail));
    }
    #endregion

    #region FailedResume
    /// <summary>
    /// Revives the player after a fail. It disables auto-rotation and tweens that object back to
    /// its initialRotation, and lowers the camera focal point to local y 0. After a health failure
    /// it restores full health, triggers Alive and activates a shield with 5. After a timer failure
    /// it passes 30 to UpdateTime and resumes the timer instead.
    /// </summary>
    void OnResumeLevel(eBUTTON_CALL_STATE mResume)
    {
        //The Player To Regnerate His Life
        AutoRotationScript scr_AutoRotation = FindObjectOfType<AutoRotationScript>();
        if (scr_AutoRotation)
        {
            scr_AutoRotation.enabled = false;
        }

        scr_TPSPlayer = scr_TPSUserHandler.m_Character;

        if (scr_AutoRotation)
            iTween.RotateTo(scr_AutoRotation.gameObject, iTween.Hash("rotation", scr_AutoRotation.initialRotation, "time", 1, "islocal", true, "delay", 0.5f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(scr_TPSPlayer.obj_cameraFocalPoint, iTween.Hash("y", 0, "time", 1f, "easetype", iTween.EaseType.linear, "islocal", true));

        if (GameManager.Instance.isTimerLevelFail == false)
        {
            scr_TPSPlayer.mi_CurrentHealth = scr_TPSPlayer.mi_InitialHealth;
            scr_TPSPlayer.mb_IsDead = false;

            scr_TPSPlayer.m_Animator.SetTrigger("Alive");
            scr_TPSUserHandler.ActivateShield(5f);

            Instance.UpdatePlayerHealth(1f);
        }
        else
        {
            GameTimerHandler.Instance.UpdateTime(30);
            GameTimerHandler.Instance.SetTimerUpdateValues(true);
        }

        // Invoke finds the method by its string name, so renaming SetGameStateAfterDelayOnResume
        // would silently stop play from resuming; input stays blocked for that 1 second.
        Invoke("SetGameStateAfterDelayOnResume", 1f);
    }

    void SetGameStateAfterDelayOnResume()
    {
        StaticVariables.mGameState = e_GAME_STATE.InGame;
    }
    #endregion

    #region Skip Level
    void ShowSkipLevel()
    {
        StaticVariables.mGameState = e_GAME_STATE.SkipLevel;

        obj_SkipLevel.SetActive(true);
    }

    /// <summary>
    /// A level is unlocked only when skipping the newest unlocked level that is not the last. For
    /// example, selected 4, unlocked 4 and total 10 gives unlocked 5; it then goes to level
    /// selection like Next.
    /// </summary>
    void OnSkip()
    {
        if (StaticVariables.iSelectedLevel == StaticVariables.iUnlockedLevels &&
            StaticVariables.iUnlockedLevels < StaticVariables.iTotalLevels)
            StaticVariables.iUnlockedLevels++;

        OnNext();
    }

    void CancelSkipLevel()
    {
        StaticVariables.mGameState = e_GAME_STATE.none;

        obj_SkipLevel.SetActive(false);
        // isShowSkipLevel was already cleared when this panel opened, so this retry reloads
        // normally.
        OnRetry();
    }
    #endregion

    void ShowInstructions()
    {
        obj_InsFade.SetActive(true);
        StaticVariables.mGameState = e_GAME_STATE.Instructions;

        obj_Instructions.SetActive(true);
        // show first Instruction
        obj_Instructions.GetComponent<InstructionsHandler>().OnSetInstructions(1, instructionPage);

    }

    void onOkClick()
    {
        // Page 9 is the last instruction page. Finishing it stores INSTRUCTION_JAIL and returns to
        // the menu; earlier pages just advance.
        if (instructionPage == 9)
        {
            PlayerPrefs.SetInt("INSTRUCTION_JAIL", 1);
            StaticVariables.mGameState = e_GAME_STATE.InGame;
            obj_Instructions.SetActive(false);
            StaticVariables.sSceneToBeLoaded = "MenuScene";
            SceneManager.LoadScene("LoadingScene");
            obj_InsFade.SetActive(true);
        }
        else
        {
            instructionPage++;
            obj_Instructions.GetComponent<InstructionsHandler>().OnSetInstructions(1, instructionPage);
        }
    }
    void CheckForHelp()
    {
        // Only these levels have help pages. The presence of a HELP_ key for the level marks its
        // help as seen, so the help shows only on the first visit.
        if (StaticVariables.iSelectedLevel == 1 || StaticVariables.iSelectedLevel == 3 || StaticVariables.iSelectedLevel == 5 || StaticVariables.iSelectedLevel == 8 || StaticVariables.iSelectedLevel == 6 || StaticVariables.iSelectedLevel == 9)
        {
            if (!PlayerPrefs.HasKey("HELP_" + StaticVariables.iSelectedLevel))
            {
                ShowHelp();
            }
            else
            {
                StaticVariables.mGameState = e_GAME_STATE.InGame;
            }
        }
        else
        {
            StaticVariables.mGameState = e_GAME_STATE.InGame;
           
        }
    }
    void ShowHelp()
    {
        instructionPage = 1;
        StaticVariables.mGameState = e_GAME_STATE.Help;
        obj_Help.SetActive(true);
        // show first Instruction
        obj_Help.GetComponent<HelpHandler>().OnSetInstructions(StaticVariables.iSelectedLevel, instructionPage);

    }
    
    void OnOkHelp()
    {
        // Final help page per level: 1→3, 3→2, 5→4, 6→1, 8→4, 9→1. This must match the pages
        // HelpHandler provides; any other page advances instead.
        if ((StaticVariables.iSelectedLevel == 1 && instructionPage == 3) || (StaticVariables.iSelectedLevel == 3 && instructionPage == 2) || (StaticVariables.iSelectedLevel == 5 && instructionPage == 4) || (StaticVariables.iSelectedLevel == 6 && instructionPage == 1) || (StaticVariables.iSelectedLevel == 8 && instructionPage == 4) || (StaticVariables.iSelectedLevel == 9 && instructionPage == 1) )
        {
            PlayerPrefs.SetInt("HELP_" + StaticVariables.iSelectedLevel, 1);
            StaticVariables.mGameState = e_GAME_STATE.InGame;
            obj_Help.SetActive(false);
        }
        else
        {
            instructionPage++;
            obj_Help.GetComponent<HelpHandler>().OnSetInstructions(StaticVariables.iSelectedLevel, instructionPage);
        }

    }

    // Update is called once per frame
    void Update()
    {
    }

    #region Health Shield Purchases
    void OnHealthPurchaseButton()
    {
        // Refused when no packs are left or the cooldown is still running.
        if (StaticVariables.iHealthPackCount <= 0 || isHealthActive)
        {
            return;
        }

        isHealthActive = true;

        btn_HealthPack.GetComponent<Image>().fillAmount = 0;
        // iTween calls HealhPackIncrease by name on this object with values rising 0→1 over 3 s,
        // refilling the button image.
        iTween.ValueTo(
                            gameObject,
                            iTween.Hash("from", 0f,
                                   "to", 1,
                                   "time", 3f,
                                   "easetype", iTween.EaseType.linear,
                                   "onupdate", "HealhPackIncrease",
                                   "onupdatetarget", gameObject
                           )
        );

        StaticVariables.iHealthPackCount--;

        // Health is restored to its initial value, so the ratio passed to the bar is 1.
        scr_TPSUserHandler.m_Character.mi_CurrentHealth = scr_TPSUserHandler.m_Character.mi_InitialHealth;
        float f_PlayerHealthPer = (float)scr_TPSUserHandler.m_Character.mi_CurrentHealth / scr_TPSUserHandler.m_Character.mi_InitialHealth;

        UpdatePlayerHealth(f_PlayerHealthPer);

        SetPacksCount();
    }

    /// <summary>
    /// Public because iTween's onupdate invokes it by name; a value of 1 or more ends the health
    /// cooldown.
    /// </summary>
    public void HealhPackIncrease(float val)
    {
        if (val >= 1)
        {
            isHealthActive = false;
        }

        btn_HealthPack.GetComponent<Image>().fillAmount = val;
    }

    /// <summary>
    /// Shield counterpart of HealhPackIncrease, driven by the shield refill tween.
    /// </summary>
    public void ShieldPackIncrease(float val)
    {
        if (val >= 1)
        {
            isShieldActive = false;
        }

        btn_ShieldPack.GetComponent<Image>().fillAmount = val;
    }

    void OnShieldPurchaseButton()
    {
        if (StaticVariables.iShieldPackCount <= 0 || isShieldActive)
        {
            return;
        }

        isShieldActive = true;

        btn_ShieldPack.GetComponent<Image>().fillAmount = 0;
        iTween.ValueTo(
                            gameObject,
                            iTween.Hash("from", 0f,
                                   "to", 1,
                                   "time", 3f,
                                   "easetype", iTween.EaseType.linear,
                                   "onupdate", "ShieldPackIncrease",
                                   "onupdatetarget", gameObject
                           )
        );

        StaticVariables.iShieldPackCount--;

        // Passes 10 to ActivateShield, twice the value used on revive.
        scr_TPSUserHandler.ActivateShield(10f);

        SetPacksCount();
    }

    #endregion

    #region Button Functions For UI

    void OnRetry()
    {
        // One-shot: the skip panel replaces this retry's reload once.
        if (isShowSkipLevel)
        {
            isShowSkipLevel = false;
            ShowSkipLevel();
            return;
        }

        // A retry returns to the menu with character selection shown rather than reloading the
        // level scene directly.
        StaticVariables.b_isShowCharacterSelection = true;
        StaticVariables.mGameState = e_GAME_STATE.none;

        StaticVariables.sSceneToBeLoaded = "MenuScene";
        SceneManager.LoadScene("LoadingScene");

    }

    void OnMenu()
    {
        StaticVariables.mGameState = e_GAME_STATE.none;

        StaticVariables.sSceneToBeLoaded = "MenuScene";
        SceneManager.LoadScene("LoadingScene");
    }

    void OnSounds()
    {
        OnSoundButtonClick();
    }

    void OnNext()
    {
        LoadNextScene();
    }

    void LoadNextScene()
    {
        // Next returns to the menu with level selection shown.
        StaticVariables.b_isShowLevelSelection = true;
        StaticVariables.mGameState = e_GAME_STATE.none;

        StaticVariables.sSceneToBeLoaded = "MenuScene";
        SceneManager.LoadScene("LoadingScene");
    }

    public void SetWeaponUI(bool isWeapon)
    {
        obj_Weapon.SetActive(isWeapon);
        obj_Attack.SetActive(!isWeapon);

        if (isWeapon)
        {
            // The remaining weapon life is stored per weapon in PlayerPrefs and shown as a
            // fraction of that weapon's WeaponHitLifeArray entry, e.g. 3 of 12 gives 0.25.
            // iSelectedWeapon must be a valid index here; OnWeaponDestroyUI sets it to -1.
            int val = PlayerPrefs.GetInt(StaticVariables.str_BulletWeapon + StaticVariables.iSelectedWeapon);
            int targetVal = StaticVariables.WeaponHitLifeArray[StaticVariables.iSelectedWeapon];
            float per = (float)val / targetVal;

            img_LifeOfWeapon.fillAmount = per;
        }
    }

    public System.Collections.IEnumerator OnWeaponDestroyUI()
    {
        // If an iTween is already on the panel, this waits one frame and then carries on.
        if (obj_WeaponDestroyUI.GetComponent<iTween>())
            yield return null;

        // Clears the selected weapon before the destroy effect plays.
        StaticVariables.iSelectedWeapon = -1;

        obj_WeaponDestroyUI.GetComponent<CanvasGroup>().alpha = 1f;

        iTween.ShakePosition(obj_WeaponDestroyUI,
                            iTween.Hash(
                                "amount", new Vector3(0.1f, 0, 0),
                                "time", 1f,
                                "easetype", iTween.EaseType.linear
                            )
        );

        // Waits slightly past the 1 s shake, then fades the panel alpha from 1 to 0 over 0.25 s
        // through UpdateHeadShotFadeVal.
        yield return new WaitForSeconds(1.05f);
        iTween.ValueTo(
                            obj_WeaponDestroyUI,
                            iTween.Hash(
                                "from", 1f,
                                "to", 0f,
                                "time", 0.25f,
                                "easetype", iTween.EaseType.linear,
                                "onupdate", "UpdateHeadShotFadeVal",
                                "onupdatetarget", this.gameObject
                                )
        );
    }

    public void UpdateHeadShotFadeVal(float val)
    {
        obj_WeaponDestroyUI.GetComponent<CanvasGroup>().alpha = val;
    }

    #endregion

    /// <summary>
    /// Buttons are only ever disabled here, never re-enabled, so a refill during the level leaves a
    /// button inactive until the HUD reloads.
    /// </summary>
    public void SetPacksCount()
    {
        // Concatenating with string.Empty turns the count into text.
        txt_HealthCount.text = string.Empty + StaticVariables.iHealthPackCount;
        txt_ShieldCount.text = string.Empty + StaticVariables.iShieldPackCount;

        if (StaticVariables.iHealthPackCount <= 0)
        {
            btn_HealthPack.GetComponent<CanvasGroup>().alpha = 0.5f;
            btn_HealthPack.GetComponent<Image>().raycastTarget = false;
            btn_HealthPack.GetComponent<Button>().interactable = false;
            btn_HealthPack.GetComponent<Button>().enabled = false;
        }

        if (StaticVariables.iShieldPackCount <= 0)
        {
            btn_ShieldPack.GetComponent<CanvasGroup>().alpha = 0.5f;
            btn_ShieldPack.GetComponent<Image>().raycastTarget = false;
            btn_ShieldPack.GetComponent<Button>().interactable = false;
            btn_ShieldPack.GetComponent<Button>().enabled = false;
        }
    }
}
