/*
 * Keeps the most recently awoken instance static and survives scene loads.
 */
using UnityEngine;

public class RewardConditions : MonoBehaviour {
	public static RewardConditions Instance;
	public int[] _StarConditions;
	void Awake() {
		Instance = this;
	}

	void Start () {
		DontDestroyOnLoad (gameObject);
	}
}
