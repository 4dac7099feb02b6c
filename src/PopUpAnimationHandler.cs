/*
 * Pop-up animations run as coroutines. Entry shrinks every object to zero and fades the center in.
 * It then springs each object to full size one after another, 0.15 s apart, and sets the game
 * state unless it is none. Exit only fades out and deactivates.
 */
using UnityEngine;
using System.Collections;

public class PopUpAnimationHandler : MonoBehaviour {
	public CanvasGroup obj_CenterFade;
	public GameObject[] ScaleObjs;

	public IEnumerator EntryAnimation (e_GAME_STATE mState) {

		for (int i = 0; i < ScaleObjs.Length; i++) {
			ScaleObjs [i].transform.localScale = Vector3.zero;
		}

		if (obj_CenterFade) {
			iTween.ValueTo (obj_CenterFade.gameObject, iTween.Hash ("from", 0.0f, "to", 1f, "time", 0.5f, "easetype", iTween.EaseType.linear, "onupdate", "FadeCenterObject", "onupdatetarget", this.gameObject));
			// This wait happens only when there is a fade, so without one the scaling starts at
			// once.
			yield return new WaitForSeconds (0.4f);
		}

		for(int i = 0; i < ScaleObjs.Length; i++) {
			iTween.ScaleTo (ScaleObjs [i], iTween.Hash ("scale", Vector3.one, "time", 0.25f, "easetype", iTween.EaseType.spring));
			yield return new WaitForSeconds (0.15f);
		}

		if (mState != e_GAME_STATE.none) {
			StaticVariables.mGameState = mState;
		}

	}

	public void FadeCenterObject(float Val) {			
		obj_CenterFade.alpha = Val;
	}


	public IEnumerator ExitAnimation() {

		if (obj_CenterFade) {
			iTween.ValueTo (obj_CenterFade.gameObject, iTween.Hash ("from", 1.0f, "to", 0f, "time", 0.5f, "easetype", iTween.EaseType.linear, "onupdate", "FadeCenterObject", "onupdatetarget", this.gameObject));
		}

		yield return new WaitForSeconds (0.5f);
		gameObject.SetActive (false);

	}
}
