using UnityEngine;

/// <summary>
/// Animator calls for a prisoner: the one freed at a checkpoint runs, the menu's one holds the
/// selected weapon.
/// </summary>
public class PrisonerAnimationHandler : MonoBehaviour {
	public void SetRunAnimation () {
		GetComponent<Animator> ().SetBool ("Run", true);
	}

	/// <summary>
	/// "Weapon" is the selected weapon's index, -1 for none.
	/// </summary>
	public void SetIdleWeaponAnimation () {
		GetComponent<Animator> ().SetInteger ("Weapon", StaticVariables.iSelectedWeapon);
	}
}
