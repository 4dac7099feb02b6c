/*
 * Holds store text and button references set in the inspector; OnEnable sets nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreHandler : MonoBehaviour {

	public Text txt_Buy1, txt_Buy2, txt_Buy3, txt_Buy4, txt_Buy5;
	public Text txt_UnlockLevels, txt_UpgradeComplete, txt_UnlockAll;
	public Text txt_Coin1, txt_Coin2, txt_Coin3, txt_Coin4, txt_Coin5;
	public Text txt_VideoCoins;

	public GameObject btn_UnlockLevels, btn_Upgrades, btn_UnlockAll;

	void OnEnable() {
	}
}
