using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The script of "LoadingScene": opens the scene named in StaticVariables.sSceneToBeLoaded.
/// </summary>
public class LoadingScreenHandler : MonoBehaviour {
	void Start () {
		SceneManager.LoadScene (StaticVariables.sSceneToBeLoaded);
	}
}
