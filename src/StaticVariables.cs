using UnityEngine;

/// <summary>
/// State shared by every scene. Session values are plain static fields; the progress a player
/// keeps is read and written through PlayerPrefs, so it survives like the game's other saves.
/// </summary>
public static class StaticVariables
{
	public static e_GAME_STATE mGameState = e_GAME_STATE.none;

	// Session flags
	public static bool b_isShowLevelSelection;
	public static bool b_isShowCharacterSelection;
	public static bool b_isShowTutorial;
	public static bool b_isNumberGame;
	public static bool b_isLockGame;
	public static bool b_isShieldActivated;
	public static bool b_isPlayerAttackAnimation;
	public static bool b_isDoorOpenAnimationActivated;

	public static int iXPOnHit;
	public static string sSceneToBeLoaded;
	public static int iSelectedLevel = 1;
	public static int iLastPlayedLevel;
	// One character per weapon, "1" while it still has hits (rebuilt by UpgradeHandler).
	public static string strUnlockedWeapon = "0000000";

	// Levels up to 15 play in Theme01, the rest in Theme02.
	public static int iTotalLevels = 30;

	// Coins given by the shop's coin packs 1 to 5.
	public static int iCoin_Shop1 = 1000;
	public static int iCoin_Shop2 = 2500;
	public static int iCoin_Shop3 = 6000;
	public static int iCoin_Shop4 = 15000;
	public static int iCoin_Shop5 = 40000;

	// PlayerPrefs key prefixes, followed by a level number / a weapon index.
	public static string str_SkipLevels = "SKIP_LEVEL_";
	public static string str_BulletWeapon = "BULLET_WEAPON_";

	// Hits each weapon lasts.
	public static int[] WeaponHitLifeArray = { 10, 12, 15, 18, 20, 25, 30 };

	// Saved progress
	public static int iTotalCoins
	{
		get { return PlayerPrefs.GetInt("TOTAL_COINS", 0); }
		set { PlayerPrefs.SetInt("TOTAL_COINS", value); }
	}

	public static int iUnlockedLevels
	{
		get { int v = PlayerPrefs.GetInt("UNLOCKED_LEVELS", 1); return v < 1 ? 1 : v; }
		set { PlayerPrefs.SetInt("UNLOCKED_LEVELS", value < 1 ? 1 : value); }
	}

	public static int iHealthUpgrade
	{
		get { return PlayerPrefs.GetInt("HEALTH_UPGRADE", 0); }
		set { PlayerPrefs.SetInt("HEALTH_UPGRADE", value); }
	}

	public static int iPunchUpgrade
	{
		get { return PlayerPrefs.GetInt("PUNCH_UPGRADE", 0); }
		set { PlayerPrefs.SetInt("PUNCH_UPGRADE", value); }
	}

	public static int iHealthPackCount
	{
		get { return PlayerPrefs.GetInt("HEALTH_PACK_COUNT", 0); }
		set { PlayerPrefs.SetInt("HEALTH_PACK_COUNT", value); }
	}

	public static int iShieldPackCount
	{
		get { return PlayerPrefs.GetInt("SHIELD_PACK_COUNT", 0); }
		set { PlayerPrefs.SetInt("SHIELD_PACK_COUNT", value); }
	}

	// -1: no weapon equipped.
	public static int iSelectedWeapon
	{
		get { return PlayerPrefs.GetInt("SELECTED_WEAPON", -1); }
		set { PlayerPrefs.SetInt("SELECTED_WEAPON", value); }
	}

	// 1 on, 0 off.
	public static int iSoundStatus
	{
		get { return PlayerPrefs.GetInt("SOUND_STATUS", 1); }
		set { PlayerPrefs.SetInt("SOUND_STATUS", value); }
	}
}
