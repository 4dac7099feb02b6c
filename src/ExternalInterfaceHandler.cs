using UnityEngine;

/// <summary>
/// Calls into the platform. On a phone a toast would show the message; here it is printed.
/// </summary>
public class ExternalInterfaceHandler : MonoBehaviour {
	public static ExternalInterfaceHandler Instance;

	void Awake () {
		Instance = this;
	}

	public void ShowToastMsg (string msg) {
		Debug.Log (msg);
	}
}
