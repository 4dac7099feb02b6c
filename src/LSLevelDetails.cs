using UnityEngine;

/// <summary>
/// On each level button of the level-selection page.
/// </summary>
public class LSLevelDetails : MonoBehaviour {
	public int iLevelNo;
	public GameObject obj_Lock;

	void OnEnable () {
		Visibility ();
	}

	/// <summary>
	/// Shows the lock while this level is above the unlocked levels.
	/// </summary>
	public void Visibility () {
		obj_Lock.SetActive (iLevelNo > StaticVariables.iUnlockedLevels);
	}

	/// <summary>
	/// The button's press: an unlocked level, while the level-selection page is up, is selected
	/// and the menu moves on to weapon selection.
	/// </summary>
	public void OnButtonClick () {
		if (iLevelNo > StaticVariables.iUnlockedLevels || StaticVariables.mGameState != e_GAME_STATE.LevelSelection)
			return;

		StaticVariables.iSelectedLevel = iLevelNo;
		MenuPageHandler.Instance.OnButtonClick ("Lvls");
	}
}
