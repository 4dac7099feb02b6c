using UnityEngine;

/// <summary>
/// On the daily-bonus popup. The claim key names today's date (system clock), so each new day
/// has a fresh, unclaimed key. Showing the popup grants the coins and marks the day claimed.
/// </summary>
public class DailyBonusScript : MonoBehaviour {
	// The device clock is the only source of days here, so the bonus is always offered.
	public static bool isDailyBonusAvaliable = true;

	public static string _dailyBonusClaimed {
		get { return "DAILY_BONUS_" + System.DateTime.Today.ToString ("yyyyMMdd"); }
	}

	public int iBonusCoins = 250;

	void OnEnable () {
		if (PlayerPrefs.GetInt (_dailyBonusClaimed) == 0) {
			StaticVariables.iTotalCoins += iBonusCoins;
			PlayerPrefs.SetInt (_dailyBonusClaimed, 1);
		}
	}
}
