/*
 * Runs the main menu scene as a state machine over StaticVariables.mGameState. Each page or pop-up
 * has a Show and a Close coroutine, and OnButtonClick routes a button name by the current state.
 * Every transition first sets the state to none, which no case handles, so clicks are ignored
 * until the page's entry animation writes the new state. Close and Show are started together, and
 * Show waits 0.85 s, longer than the 0.75 s exit animation, so the old page is off before the next
 * appears. Purchases, sound and visibility update shared static values and refresh the buttons.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuPageHandler : MonoBehaviour {

	/// <summary>
	/// Set in Awake and again on re-enable, and cleared on disable, so other code sees null while
	/// this handler is inactive.
	/// </summary>
	public static MenuPageHandler Instance;
	
	public GameObject obj_Menu;
	
	public GameObject obj_LS;
	public GameObject obj_CS;
	public GameObject obj_Settings;
	public GameObject obj_Store;
	public GameObject obj_Shop;
	public GameObject obj_Credits;
	
	public GameObject obj_DailyBous;
	public GameObject obj_FirstTimeBonus;
	public GameObject obj_FreeCash;
	public GameObject obj_DiscountPopUp;
	
	public GameObject obj_MenuNet;
	public GameObject obj_LSNet;
	public GameObject obj_CSNet;
	
	public GameObject obj_Character;
	
	public GameObject obj_StorePlus;
	
	public GameObject btn_UnlockLevel_LS;
	public GameObject btn_UnlockLevel_Store;
	public GameObject btn_UpgradeAll_CS;
	public GameObject btn_UpgradeAll_Store;
	public GameObject btn_UnlockAll;
	public GameObject btn_WatchVideo;
	
	public Transform obj_ChainContent;
	public Transform obj_LevelContent;
	
	public Text txt_SignIn;
	
	public Image _sondBtn;
	public Sprite _soundOn;
	public Sprite _soundOff;
	public Text txt_Sound;
	
	[Header("SOCIAL")]
	public GameObject obj_BtnFB;
	public GameObject obj_BtnTweet;
	public GameObject obj_BtnInsta;
	public GameObject obj_BtnYoutube;
	
	public GameObject obj_RateButton;
	
	/// <summary>
	/// Page that opened the shop, recorded just before each Shop transition. The shop's Back button
	/// uses it to reopen that page.
	/// </summary>
	e_GAME_STATE mPrevState;
	
	/// <summary>
	/// True only when Start opens the main menu on a run with neither a first-run bonus nor a
	/// pending daily bonus. ShowMenuPage also clears it when it shows either of those pop-ups.
	/// </summary>
	public bool isShowDiscount;
	public Text txt_DiscountDes, txt_OldCost, txt_newCost;
	
	void Awake()
	{
        Instance = this;
    }
	
	void OnEnable()
	{
		if (Instance == null)
			Instance = this;
	}
	
	void OnDisable()
	{
		if (Instance != null)
			Instance = null;
	}
	
	// Use this for initialization
	void Start ()
	{
		// Switches music to the menu track when a sound handler exists, and keeps the screen from
		// sleeping while the menu is open.
		if ( SoundsHandler.Instance )
		{
			SoundsHandler.Instance.OnChangeBGSound( eBGSoundSource.Menu );
		}
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		isShowDiscount = false;
		
		// Static flags set before this scene loads choose the first page: level selection wins
		// over character selection, and otherwise the main menu opens. Both flags are reset below,
		// so a later load opens the main menu unless a flag is set again.
		if(StaticVariables.b_isShowLevelSelection)
		{
			StartCoroutine(ShowLevelSelectionPage());
		}
		else if(StaticVariables.b_isShowCharacterSelection)
		{
			StartCoroutine(ShowCharacterSelection());
		}
		else
		{
			isShowDiscount = true;
			StartCoroutine(ShowMenuPage());
		}

		// A first-run bonus (ISFIRST still 0) or an available, unclaimed daily bonus takes
		// priority over the discount.
		if(PlayerPrefs.GetInt("ISFIRST") == 0)
		{
			isShowDiscount = false;
		}
		else if(DailyBonusScript.isDailyBonusAvaliable && PlayerPrefs.GetInt(DailyBonusScript._dailyBonusClaimed) == 0)
		{
			isShowDiscount = false;
		}
		
		// Hides purchase buttons for content already owned and syncs the sound button with the
		// stored status.
		CheckForButtonVisibility ();
		SetSoundImg ();
		StaticVariables.b_isShowCharacterSelection = false;
		StaticVariables.b_isShowLevelSelection = false;
		CheckSocialBtnVisibility();
	}
	
	void Update()
	{
		// While level selection is the state, the chain content's y is kept at the negative of the
		// level content's y every frame. For example, level content at y = 340 puts the chain at
		// -340.
		if (StaticVariables.mGameState == e_GAME_STATE.LevelSelection)
		{
			obj_ChainContent.GetComponent<RectTransform>().localPosition = 
				new Vector3(obj_ChainContent.GetComponent<RectTransform>().localPosition.x,
							-obj_LevelContent.GetComponent<RectTransform>().localPosition.y,
							obj_ChainContent.GetComponent<RectTransform>().localPosition.z);
		}
	}
	
	void SetLevelContentPos()
	{
		// Steps 170 units for every four unlocked levels beyond the first. With 9 unlocked,
		// floor(8/4) = 2 gives y = 340, and 1 to 4 unlocked give 0. With 0 unlocked, floor(-0.25)
		// = -1 gives -170.
		float yPos = 170f * Mathf.FloorToInt((StaticVariables.iUnlockedLevels-1)/4f);
		obj_LevelContent.transform.localPosition = new Vector3(obj_LevelContent.transform.localPosition.x, yPos, obj_LevelContent.transform.localPosition.z);
	}
	
	//-----------------------------------------------------------------
	public void OnButtonClick(string _btnName)
	{
		// The button sound plays on every click, even when the current state ignores the name.
		if (SoundsHandler.Instance)
		{
			SoundsHandler.Instance.OnPlayEffect( eEffectSoundSource.Button );
		}
		
		// Only the current state decides what a name does, and names not listed for a state do
		// nothing. While a transition runs the state is none, which has no case here.
		switch(StaticVariables.mGameState)
		{
			case e_GAME_STATE.Menu:
				if(_btnName == "Settings")
				{
					StaticVariables.mGameState = e_GAME_STATE.none;
					StartCoroutine(CloseMenuPage());
					StartCoroutine(ShowSettingsPage(0.85f));
				}
				else if(_btnName == "Store")
				{
					StaticVariables.mGameState = e_GAME_STATE.none;
					StartCoroutine(CloseMenuPage());
					StartCoroutine(ShowStorePage(0.85f));
				}
				else if(_btnName == "Shop")
				{
					// Records the origin before leaving, so the shop's Back button can reopen this
					// page.
					mPrevState = e_GAME_STATE.Menu;
					StaticVariables.mGameState = e_GAME_STATE.none;
					StartCoroutine(CloseMenuPage());
					StartCoroutine(ShowShopPage(0.85f));
				}
				else if(_btnName == "Play")
				{
					StaticVariables.mGameState = e_GAME_STATE.none;
					
					// Until the INSTRUCTION_JAIL key exists, Play skips level selection and loads
					// Theme01 through LoadingScene with the tutorial flag set. This class never
					// writes that key.
					if(!PlayerPrefs.HasKey("INSTRUCTION_JAIL"))
					{
						StaticVariables.b_isShowTutorial = true;

						StaticVariables.sSceneToBeLoaded = "Theme01";
						SceneManager.LoadScene("LoadingScene");
					}
					else
					{
						StaticVariables.b_isShowTutorial = false;

						StartCoroutine(CloseMenuPage());
						StartCoroutine(ShowLevelSelectionPage(0.85f));
					}
				}
			break;
				
			case e_GAME_STATE.LevelSelection:
				if(_btnName == "Back")
				{
					StaticVariables.mGameState = e_GAME_STATE.none;
					StartCoroutine(CloseLevelSelectionPage());
					StartCoroutine(ShowMenuPage(0.85f));
				}
				else if(_btnName == "Lvls")
				{
					StaticVariables.mGameState = e_GAME_STATE.none;
					StartCoroutine(CloseLevelSelectionPage());
					StartCoroutine(ShowCharacterSelection(0.85f));
				}
				else if(_btnName == "Shop")
				{
					mPrevState = e_GAME_STATE.LevelSelection;
					StaticVariables.mGameState = e_GAME_STATE.none;
					StartCoroutine(CloseLevelSelectionPage());
					StartCoroutine(ShowShopPage(0.85f));
				}
			break;

			case e_GAME_STATE.Settings:
				if(_btnName == "Back")
				{
					StaticVariables.mGameState = e_GAME_STATE.none;
					StartCoroutine(CloseSettingsPage());
					StartCoroutine(ShowMenuPage(0.85f));
				}
				else if(_btnName == "Shop")
				{
					mPrevState = e_GAME_STATE.Settings;
					StaticVariables.mGameState = e_GAME_STATE.none;
					StartCoroutine(CloseSettingsPage());
					StartCoroutine(ShowShopPage(0.85f));
				}
				else if(_btnName == "Credits")
				{
					StaticVariables.mGameState = e_GAME_STATE.none;
					StartCoroutine(CloseSettingsPage());
					StartCoroutine(ShowCreditsPage(0.85f));
				}
				else if(_btnName == "Sound")
				{
					// Toggling sound leaves the state unchanged, so the settings page stays
					// interactive.
					OnSoundButtonClick();
				}
			break;
				
			case e_GAME_STATE.Store:
				if(_btnName == "Back")
				{
					StaticVariables.mGameState = e_GAME_STATE.none;
					StartCoroutine(CloseStorePage());
					StartCoroutine(ShowMenuPage(0.85f));
				}
				else if(_btnName == "Shop")
				{
					mPrevState = e_GAME_STATE.Store;
					StaticVariables.mGameState = e_GAME_STATE.none;
					StartCoroutine(CloseStorePage());
					StartCoroutine(ShowShopPage(0.85f));
				}
			break;
				
			case e_GAME_STATE.Credits:
				if(_btnName == "Back")
				{
					StaticVariables.mGameState = e_GAME_STATE.none;
					StartCoroutine(CloseCreditsPage());
					StartCoroutine(ShowSettingsPage(0.85f));
				}
				else if(_btnName == "Shop")
				{
					mPrevState = e_GAME_STATE.Credits;
					StaticVariables.mGameState = e_GAME_STATE.none;
					StartCoroutine(CloseCreditsPage());
					StartCoroutine(ShowShopPage(0.85f));
				}
			break;
				
			case e_GAME_STATE.WeaponSelection:
				if(_btnName == "Back")
				{
					StaticVariables.mGameState = e_GAME_STATE.none;
					StartCoroutine(CloseCharacterSelection());
					StartCoroutine(ShowLevelSelectionPage(0.85f));
				}
				else if(_btnName == "Shop")
				{
					mPrevState = e_GAME_STATE.WeaponSelection;
					StaticVariables.mGameState = e_GAME_STATE.none;
					StartCoroutine(CloseCharacterSelection());
					StartCoroutine(ShowShopPage(0.85f));
				}
				else if(_btnName == "Play")
				{
                    // Levels up to 15 use Theme01 and later ones use Theme02. Level 15 loads
                    // Theme01, and level 16 loads Theme02.
                    if(StaticVariables.iSelectedLevel <= 15 )
                    {
					    StaticVariables.sSceneToBeLoaded = "Theme01";
                    }
                    else
                    {
						StaticVariables.sSceneToBeLoaded = "Theme02";
                    }
                    
					StaticVariables.mGameState = e_GAME_STATE.none;
					SceneManager.LoadScene("LoadingScene");
				}
				else if(_btnName == "FreeCash")
				{
					StaticVariables.mGameState = e_GAME_STATE.none;
					// Free cash opens as a pop-up over character selection without closing that
					// page.
					StartCoroutine(ShowFreeCash());
				}
			break;
				
			case e_GAME_STATE.Shop:
				if(_btnName == "Back")
				{
					StaticVariables.mGameState = e_GAME_STATE.none;
					StartCoroutine(CloseShopPage());
					// Reopens the page recorded in mPrevState. For any value not listed here,
					// nothing is shown and the state stays none.
					switch(mPrevState)
					{
						case e_GAME_STATE.Menu:
							StartCoroutine(ShowMenuPage(0.85f));
						break;
						case e_GAME_STATE.LevelSelection:
							StartCoroutine(ShowLevelSelectionPage(0.85f));
						break;
						case e_GAME_STATE.Settings:
							StartCoroutine(ShowSettingsPage(0.85f));
						break;
						case e_GAME_STATE.Store:
							StartCoroutine(ShowStorePage(0.85f));
						break;
						case e_GAME_STATE.Credits:
							StartCoroutine(ShowCreditsPage(0.85f));
						break;
						case e_GAME_STATE.WeaponSelection:
							StartCoroutine(ShowCharacterSelection(0.85f));
						break;
					}
				}
			break;
				
			case e_GAME_STATE.DailyBonus:
				if(_btnName == "Close")
				{
					StaticVariables.mGameState = e_GAME_STATE.none;
					// CloseDailyBonus hands the state back to Menu after its short wait.
					StartCoroutine(CloseDailyBonus());
				}
			break;
				
			case e_GAME_STATE.FirstTime:
				if(_btnName == "Claim")
				{
					// Sets ISFIRST to 1, so ShowMenuPage stops offering this bonus, and grants 750
					// coins.
					PlayerPrefs.SetInt("ISFIRST",1);
					StaticVariables.iTotalCoins += 750;
					
					StaticVariables.mGameState = e_GAME_STATE.none;
					StartCoroutine(CloseFirstTimeBonus());
				}
			break;
				
			case e_GAME_STATE.FreeCash:
			// No button names are handled in these states.
			break;
				
			case e_GAME_STATE.Rate:
			break;
		}
	}
	
	/// <summary>
	/// Lets the sound handler flip the stored status, if one exists, then re-reads
	/// StaticVariables.iSoundStatus to update the volume and the button.
	/// </summary>
	void OnSoundButtonClick()
	{
		if (SoundsHandler.Instance)
		{
			SoundsHandler.Instance.ChangeSoundState( );
		}
		
		SetSoundImg();
	}
	
	void SetSoundImg()
	{
		// iSoundStatus is used directly as the listener volume, so 1 is full sound and 0 is
		// silence. Any other value changes the volume but leaves the sprite and label as they
		// were.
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
	/// Each social button is hidden once its PlayerPrefs key exists. This method only hides buttons
	/// and never shows them again.
	/// </summary>
	void CheckSocialBtnVisibility()
	{
		if(PlayerPrefs.HasKey("FB_JPB"))
		{
			obj_BtnFB.SetActive(false);
		}
		
		if(PlayerPrefs.HasKey("TWEET_JPB"))
		{
			obj_BtnTweet.SetActive(false);
		}

		if(PlayerPrefs.HasKey("INSTA_JPB")) 
		{
			obj_BtnInsta.SetActive(false);
		}
		
		if(PlayerPrefs.HasKey("YT_JPB"))
		{
			obj_BtnYoutube.SetActive(false);
		}
	}
	
	/// <summary>
	/// Maps a purchase button to a numeric id and applies it at once through OnInAppSuccess. A
	/// value with no case keeps id 0, which OnInAppSuccess only answers with a visibility refresh.
	/// </summary>
	void InAppPurchase(eBUTTON_CALL_STATE inappID)
	{	
		int _inappId = 0;
		switch(inappID)
		{
		case eBUTTON_CALL_STATE.UnlockAllLevels:
			_inappId = 6;
			break;
			
		case eBUTTON_CALL_STATE.UnlockAllArrows:
			_inappId = 7;
			break;
			
		case eBUTTON_CALL_STATE.UnlockAllLevelsAndBows:
			_inappId = 8;
			break;
			
		case eBUTTON_CALL_STATE.CoinPack1:
			_inappId = 1;
			break;

		case eBUTTON_CALL_STATE.CoinPack2:
			_inappId = 2;
			break;

		case eBUTTON_CALL_STATE.CoinPack3:
			_inappId = 3;
			break;

		case eBUTTON_CALL_STATE.CoinPack4:
			_inappId = 4;
			break;

		case eBUTTON_CALL_STATE.CoinPack5:
			_inappId = 5;
			break;

		// The discount grants the same id as UnlockAllLevelsAndBows and also closes the discount
		// pop-up.
		case eBUTTON_CALL_STATE.Discount:
			_inappId = 8;
			StartCoroutine(CloseDiscountPopUP());
			break;
		}
		
		OnInAppSuccess(_inappId);
	}
	
	/// <summary>
	/// Ids 1 to 5 add the matching coin pack amount, 6 unlocks all levels, 7 sets both upgrades to
	/// 4, and 8 does both. Every id ends with a visibility refresh.
	/// </summary>
	void OnInAppSuccess(int id)
	{
		if(id == 1)
		{
			StaticVariables.iTotalCoins += StaticVariables.iCoin_Shop1;
		}
		else if(id == 2)
		{
			StaticVariables.iTotalCoins += StaticVariables.iCoin_Shop2;
		}
		else if(id == 3)
		{
			StaticVariables.iTotalCoins += StaticVariables.iCoin_Shop3;
		}
		else if(id == 4)
		{
			StaticVariables.iTotalCoins += StaticVariables.iCoin_Shop4;
		}
		else if(id == 5)
		{
			StaticVariables.iTotalCoins += StaticVariables.iCoin_Shop5;
		}
		else if(id == 6)
		{
			StaticVariables.iUnlockedLevels = StaticVariables.iTotalLevels;
			ExternalInterfaceHandler.Instance.ShowToastMsg("Congratulations! All Levels unlocked Successfully..!!");
		}
		else if(id == 7)
		{
			StaticVariables.iHealthUpgrade = 4;
			StaticVariables.iPunchUpgrade = 4;
			
			ExternalInterfaceHandler.Instance.ShowToastMsg("Congratulations! All Upgrades unlocked Successfully..!!");
			
			// The upgrade details are reloaded only while character selection is the current
			// state.
			if(StaticVariables.mGameState == e_GAME_STATE.WeaponSelection)
			{
				obj_CS.GetComponent<UpgradeHandler>().SetUpgradeDetails();
			}
		}
		else if(id == 8)
		{
			StaticVariables.iHealthUpgrade = 4;
			StaticVariables.iPunchUpgrade = 4;
			StaticVariables.iUnlockedLevels = StaticVariables.iTotalLevels;
			ExternalInterfaceHandler.Instance.ShowToastMsg("Congratulations! All Levels and upgrades unlocked Successfully..!!");
		}
		
		CheckForButtonVisibility ();
	}
	
	/// <summary>
	/// Hides purchase buttons for fully owned content. Level buttons hide once iUnlockedLevels
	/// reaches iTotalLevels, upgrade buttons once both upgrades reach 4, and the unlock-all button
	/// only when both hold. It never shows a button again.
	/// </summary>
	void CheckForButtonVisibility()
	{
		bool _IsLevelsUnlocked = false;
		bool _IsUpgradeunlocked = false;
		
		if(StaticVariables.iUnlockedLevels >= StaticVariables.iTotalLevels)
		{
			btn_UnlockLevel_LS.SetActive(false);
			btn_UnlockLevel_Store.SetActive(false);
			
			_IsLevelsUnlocked = true;
		}
		if(StaticVariables.iPunchUpgrade >= 4 && StaticVariables.iHealthUpgrade >= 4)
		{
			btn_UpgradeAll_CS.SetActive(false);
			btn_UpgradeAll_Store.SetActive(false);

			_IsUpgradeunlocked = true;
		}
		
		if(_IsLevelsUnlocked && _IsUpgradeunlocked)
		{
			btn_UnlockAll.SetActive(false);
		}
		
		// Level items are refreshed only while level selection is the current state.
		if (StaticVariables.mGameState == e_GAME_STATE.LevelSelection)
		{
			CheckForLevelVisibiliy ();
		}
	}
	
	void CheckForLevelVisibiliy()
	{
		// Collects the active LSLevelDetails objects in the scene and asks each one to refresh its
		// visibility.
		LSLevelDetails[] _alllevelOption = FindObjectsOfType<LSLevelDetails>();
		foreach( LSLevelDetails _item in _alllevelOption)
		{
			_item.Visibility();
		}
	}
	
	/// <summary>
	/// True shows the menu net and character and hides the level selection net; false does the
	/// opposite.
	/// </summary>
	void ActivateBGNet(bool isBGNet)
	{
		obj_MenuNet.SetActive(isBGNet);
		obj_Character.SetActive(isBGNet);
		obj_LSNet.SetActive(!isBGNet);
	}
	
	//--------------------------------
	IEnumerator ShowLevelSelectionPage(float delayTime = 0)
	{
		// The state stays none until the page's EntryAnimation finishes and writes LevelSelection.
		StaticVariables.mGameState = e_GAME_STATE.none;
		
		yield return new WaitForSeconds(delayTime);
		
		obj_LS.SetActive(true);
		ActivateBGNet(false);
		// The list is positioned after the page is activated and before its entry animation
		// starts.
		SetLevelContentPos();
		StartCoroutine(obj_LS.GetComponent<MenuPageAnimation>().EntryAnimation(e_GAME_STATE.LevelSelection));
	}
	
	IEnumerator CloseLevelSelectionPage()
	{
		// The background switches back to the menu net at once, while the page slides out.
		StartCoroutine(obj_LS.GetComponent<MenuPageAnimation>().ExitAnimation());
		ActivateBGNet(true);
		
		yield return new WaitForSeconds(0.1f);
	}

	IEnumerator ShowSettingsPage(float delayTime = 0)
	{
		StaticVariables.mGameState = e_GAME_STATE.none;
		
		yield return new WaitForSeconds(delayTime);
		
		obj_Settings.SetActive(true);
		StartCoroutine(obj_Settings.GetComponent<MenuPageAnimation>().EntryAnimation(e_GAME_STATE.Settings));
	}
	
	IEnumerator CloseSettingsPage()
	{
		StartCoroutine(obj_Settings.GetComponent<MenuPageAnimation>().ExitAnimation());
		
		yield return new WaitForSeconds(0.1f);
	}

	IEnumerator ShowMenuPage(float delayTime = 0)
	{
		StaticVariables.mGameState = e_GAME_STATE.none;
		
		yield return new WaitForSeconds(delayTime);
		
		obj_Menu.SetActive(true);
		StartCoroutine(obj_Menu.GetComponent<MenuPageAnimation>().EntryAnimation(e_GAME_STATE.Menu));
		
		// After this wait the bonus checks run. The first-run pop-up comes before the daily bonus,
		// which shows only when available and not yet claimed. Either one clears isShowDiscount.
		yield return new WaitForSeconds(0.75f);
		
		if(PlayerPrefs.GetInt("ISFIRST") == 0)
		{
			isShowDiscount = false;
			StaticVariables.mGameState = e_GAME_STATE.FirstTime;
			StartCoroutine(ShowFirstTimeBonus(0.25f));
		}
		else if(DailyBonusScript.isDailyBonusAvaliable && PlayerPrefs.GetInt(DailyBonusScript._dailyBonusClaimed) == 0)
		{
			isShowDiscount = false;
			StaticVariables.mGameState = e_GAME_STATE.DailyBonus;
			StartCoroutine(ShowDailyBonus(0.25f));
		}
	}
	
	IEnumerator CloseMenuPage()
	{
		StartCoroutine(obj_Menu.GetComponent<MenuPageAnimation>().ExitAnimation());
		
		yield return new WaitForSeconds(0.1f);
	}

	IEnumerator ShowDailyBonus(float delayTime = 0)
	{
		StaticVariables.mGameState = e_GAME_STATE.none;
		
		yield return new WaitForSeconds(delayTime);
		
		obj_DailyBous.SetActive(true);
		StartCoroutine(obj_DailyBous.GetComponent<PopUpAnimationHandler>().EntryAnimation(e_GAME_STATE.DailyBonus));
	}
	
	IEnumerator CloseDailyBonus()
	{
		StartCoroutine(obj_DailyBous.GetComponent<PopUpAnimationHandler>().ExitAnimation());
		
		yield return new WaitForSeconds(0.1f);
		
		// A closing pop-up hands the state back to the page under it after 0.1 s, here Menu.
		StaticVariables.mGameState = e_GAME_STATE.Menu;
	}
	
	IEnumerator ShowFreeCash(float delayTime = 0)
	{
		StaticVariables.mGameState = e_GAME_STATE.none;
		
		yield return new WaitForSeconds(delayTime);
		
		obj_FreeCash.SetActive(true);
		StartCoroutine(obj_FreeCash.GetComponent<PopUpAnimationHandler>().EntryAnimation(e_GAME_STATE.FreeCash));
	}
	
	IEnumerator CloseFreeCash()
	{
		StartCoroutine(obj_FreeCash.GetComponent<PopUpAnimationHandler>().ExitAnimation());
		
		yield return new WaitForSeconds(0.1f);
		
		// Free cash sits over character selection, so closing it returns to WeaponSelection.
		StaticVariables.mGameState = e_GAME_STATE.WeaponSelection;
	}
	
	IEnumerator ShowFirstTimeBonus(float delayTime = 0)
	{
		StaticVariables.mGameState = e_GAME_STATE.none;
		
		yield return new WaitForSeconds(delayTime);
		
		obj_FirstTimeBonus.SetActive(true);
		StartCoroutine(obj_FirstTimeBonus.GetComponent<PopUpAnimationHandler>().EntryAnimation(e_GAME_STATE.FirstTime));
	}
	
	IEnumerator CloseFirstTimeBonus()
	{
		StartCoroutine(obj_FirstTimeBonus.GetComponent<PopUpAnimationHandler>().ExitAnimation());
		
		yield return new WaitForSeconds(0.1f);
		
		StaticVariables.mGameState = e_GAME_STATE.Menu;
	}

	IEnumerator ShowStorePage(float delayTime = 0)
	{
		StaticVariables.mGameState = e_GAME_STATE.none;
		
		yield return new WaitForSeconds(delayTime);
		
		obj_Store.SetActive(true);
		StartCoroutine(obj_Store.GetComponent<MenuPageAnimation>().EntryAnimation(e_GAME_STATE.Store));
	}
	
	IEnumerator CloseStorePage()
	{
		StartCoroutine(obj_Store.GetComponent<MenuPageAnimation>().ExitAnimation());
		
		yield return new WaitForSeconds(0.1f);
	}

	IEnumerator ShowShopPage(float delayTime = 0)
	{
		StaticVariables.mGameState = e_GAME_STATE.none;
		
		yield return new WaitForSeconds(delayTime);
		
		obj_Shop.SetActive(true);
		// The store's plus button is hidden while the shop is open, and CloseShopPage restores it.
		obj_StorePlus.SetActive(false);
		StartCoroutine(obj_Shop.GetComponent<MenuPageAnimation>().EntryAnimation(e_GAME_STATE.Shop));
	}
	
	IEnumerator CloseShopPage()
	{
		StartCoroutine(obj_Shop.GetComponent<MenuPageAnimation>().ExitAnimation());
		
		yield return new WaitForSeconds(0.1f);
		
		obj_StorePlus.SetActive(true);
	}

	IEnumerator ShowCreditsPage(float delayTime = 0)
	{
		StaticVariables.mGameState = e_GAME_STATE.none;
		
		yield return new WaitForSeconds(delayTime);
		
		obj_Credits.SetActive(true);
		StartCoroutine(obj_Credits.GetComponent<MenuPageAnimation>().EntryAnimation(e_GAME_STATE.Credits));
	}
	
	IEnumerator CloseCreditsPage()
	{
		StartCoroutine(obj_Credits.GetComponent<MenuPageAnimation>().ExitAnimation());
		
		yield return new WaitForSeconds(0.1f);
	}

	IEnumerator ShowCharacterSelection(float delayTime = 0)
	{
		StaticVariables.mGameState = e_GAME_STATE.none;
		
		yield return new WaitForSeconds(delayTime);
		
		obj_CS.SetActive(true);
		// Character selection uses the first background sprite and only its own net.
		SetNetAndBG(true);
		StartCoroutine(obj_CS.GetComponent<MenuPageAnimation>().EntryAnimation(e_GAME_STATE.WeaponSelection));
	}
	
	public Image _BG;
	public Sprite[] _BGs;
	/// <summary>
	/// Public entry that shows the discount pop-up with the given text. It passes none as the state
	/// to the pop-up animation, and CloseDiscountPopUP later sets Menu.
	/// </summary>
	public IEnumerator ShowDiscountPopUP(string _des, float delayTime = 0)
	{
		StaticVariables.mGameState = e_GAME_STATE.none;
		
		yield return new WaitForSeconds(delayTime);
		
		obj_DiscountPopUp.SetActive(true);
		txt_DiscountDes.text = string.Empty + _des;
		StartCoroutine(obj_DiscountPopUp.GetComponent<PopUpAnimationHandler>().EntryAnimation(e_GAME_STATE.none));
	}
	
	IEnumerator CloseDiscountPopUP()
	{
		StartCoroutine(obj_DiscountPopUp.GetComponent<PopUpAnimationHandler>().ExitAnimation());
		
		yield return new WaitForSeconds(0.1f);
		
		StaticVariables.mGameState = e_GAME_STATE.Menu;
	}
	
	/// <summary>
	/// True selects _BGs[0] and shows only the character selection net. False selects _BGs[1] and
	/// brings back the menu net and character, leaving the level selection net as it was. _BGs
	/// needs at least two sprites.
	/// </summary>
	void SetNetAndBG(bool isCS)
	{
		if(isCS)
		{
			_BG.sprite = _BGs[0];

			obj_LSNet.SetActive(false);
			obj_Character.SetActive(false);
			obj_MenuNet.SetActive(false);
			obj_CSNet.SetActive(true);
		}
		else
		{
			_BG.sprite = _BGs[1];

			obj_CSNet.SetActive(false);
			obj_Character.SetActive(true);
			obj_MenuNet.SetActive(true);
		}
	}
	
	IEnumerator CloseCharacterSelection()
	{
		// The background and nets are restored before the page slides out.
		SetNetAndBG(false);
	
		StartCoroutine(obj_CS.GetComponent<MenuPageAnimation>().ExitAnimation());		
		yield return new WaitForSeconds(0.1f);		
	}
}
