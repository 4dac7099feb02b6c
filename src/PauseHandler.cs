/*
 * Two coroutines, run with StartCoroutine, animate a pause panel with iTween and set the global
 * game state. Entry fades the center in, then moves the title, bottom and top groups in at 0.15 s
 * steps, and sets the given state after 0.7 s. Exit fades out, slides the bottom group and title
 * away, then deactivates the panel and returns the state to InGame.
 */
using UnityEngine;
using System.Collections;

public class PauseHandler : MonoBehaviour {
    public GameObject[] BottomMoveObjs;
    public GameObject[] TopMoveObjs;
    public GameObject Title;
	public CanvasGroup obj_CenterFade;

	public iTween.EaseType mType = iTween.EaseType.linear;

	public IEnumerator EntryAnimation (e_GAME_STATE mState) {

		if (obj_CenterFade) {
			iTween.ValueTo (obj_CenterFade.gameObject, iTween.Hash ("from", 0.0f, "to", 1f, "time", 0.5f, "easetype", iTween.EaseType.linear, "onupdate", "FadeCenterObject", "onupdatetarget", this.gameObject));
		}	

		yield return new WaitForSeconds (0.15f);

		if (Title) {
			// The 0.5 s delay starts the title at 0.65 s, so it is still moving when the state is
			// set.
			iTween.MoveTo (Title, iTween.Hash ("y", -17, "time", 0.25f, "easetype", mType, "islocal", true, "delay", 0.5f));
		}

        yield return new WaitForSeconds(0.15f);

        for (int i = 0; i < BottomMoveObjs.Length; i++)
        {
            iTween.MoveTo(BottomMoveObjs[i], iTween.Hash("y", -63, "time", 0.25f, "easetype", mType, "islocal", true));
        }

        yield return new WaitForSeconds(0.15f);

        for (int i = 0; i < TopMoveObjs.Length; i++)
        {
            iTween.MoveTo(TopMoveObjs[i], iTween.Hash("y", 7, "time", 0.25f, "easetype", mType, "islocal", true));
        }
        yield return new WaitForSeconds(0.25f);
        StaticVariables.mGameState = mState;
    }

	/// <summary>
	/// iTween calls this by the name given as "onupdate", so renaming it stops the fade.
	/// </summary>
	public void FadeCenterObject(float Val) {			
		obj_CenterFade.alpha = Val;
	}

	public IEnumerator ExitAnimation() {

		if (obj_CenterFade) {
			iTween.ValueTo (obj_CenterFade.gameObject, iTween.Hash ("from", 1.0f, "to", 0f, "time", 0.5f, "easetype", iTween.EaseType.linear, "onupdate", "FadeCenterObject", "onupdatetarget", this.gameObject));
		}	

        for (int i = 0; i < BottomMoveObjs.Length; i++)
        {
            iTween.MoveTo(BottomMoveObjs[i], iTween.Hash("y", -200, "time", 0.5f, "easetype", mType, "islocal", true, "delay", 0.35f));
        }

        if (Title) {
            iTween.MoveTo(Title, iTween.Hash("y", 100, "time", 0.25f, "easetype", mType, "islocal", true, "delay", 0.5f));
        }

        // 0.75 s matches the title's 0.5 s delay plus its 0.25 s move.
        yield return new WaitForSeconds (0.75f);
		gameObject.SetActive (false);
		StaticVariables.mGameState = e_GAME_STATE.InGame;
	}
}
