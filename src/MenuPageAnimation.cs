/*
 * Plays the slide-in and slide-out iTween animations of one menu page and tells the game when the
 * page is ready. EntryAnimation hides the play button and fades the centre group in through
 * FadeCenterObject. It then moves the bottom, top and title objects to fixed local y positions,
 * punches the play button back in, and finally writes the given state to
 * StaticVariables.mGameState. ExitAnimation reverses the fade and the moves, then switches the
 * page off.
 */
using UnityEngine;
using System.Collections;

public class MenuPageAnimation : MonoBehaviour {
	
	public GameObject[] BottomMoveObjs;
	public GameObject[] TopMoveObjs;
	public GameObject btn_Play;
	public GameObject Title;
	public GameObject RateButton;
	public iTween.EaseType mType = iTween.EaseType.linear;
	public CanvasGroup obj_CenterFade;
	/// <summary>
	/// Without btn_Play the state is written after the two waits, about 0.75 s after the call. With
	/// it, another 0.35 s is added, about 1.1 s in total. Until then the state stays whatever the
	/// caller set.
	/// </summary>
	public IEnumerator EntryAnimation(e_GAME_STATE mState)
	{
		if(btn_Play)
		{
			btn_Play.SetActive(false);
		}

		if (obj_CenterFade) {
			iTween.ValueTo(obj_CenterFade.gameObject,iTween.Hash("from",0f,"to",1f,"time",0.5f,"easetype",iTween.EaseType.linear,"onupdate","FadeCenterObject","onupdatetarget",this.gameObject));
		}

		for(int i=0;i<BottomMoveObjs.Length;i++){
			iTween.MoveTo(BottomMoveObjs[i],iTween.Hash("y",-63,"time",0.25f,"easetype",mType,"islocal",true,"delay",0.5f));
		}

		yield return new WaitForSeconds(0.25f);

		for(int i=0;i<TopMoveObjs.Length;i++){
			iTween.MoveTo(TopMoveObjs[i],iTween.Hash("y",6,"time",0.25f,"easetype",mType,"islocal",true,"delay",0.5f));
		}
		
		if(Title){
			iTween.MoveTo(Title,iTween.Hash("y",-17,"time",0.25f,"easetype",mType,"islocal",true,"delay",0.5f));
		}
		
		if(RateButton){
			iTween.ScaleTo(RateButton,iTween.Hash("scale",Vector3.one,"time",0.25f,"easetype",mType,"islocal",true));
		}
		
		yield return new WaitForSeconds(0.50f);
		
		if(btn_Play){
			btn_Play.SetActive(true);
			iTween.PunchScale(btn_Play,iTween.Hash("amount",Vector3.one * 0.25f,"time",0.35f,"islocal",true,"easetype",iTween.EaseType.spring));
			yield return new WaitForSeconds(0.35f);
		}
		
		StaticVariables.mGameState = mState;
	}

	/// <summary>
	/// Called by name on every update of the ValueTo tweens, with the tweened value running from 0
	/// to 1 or from 1 to 0.
	/// </summary>
	public void FadeCenterObject(float Val){
		obj_CenterFade.alpha = Val;
	}

	public IEnumerator ExitAnimation()
	{
		if (obj_CenterFade) {
			iTween.ValueTo(obj_CenterFade.gameObject,iTween.Hash("from",1f,"to",0f,"time",0.5f,"easetype",iTween.EaseType.linear,"onupdate","FadeCenterObject","onupdatetarget",this.gameObject));
		}

		for(int i=0;i<BottomMoveObjs.Length;i++){
			iTween.MoveTo(BottomMoveObjs[i],iTween.Hash("y",-200,"time",0.5f,"easetype",mType,"islocal",true,"delay",0.35f));
		}
		
		if(Title){
			iTween.MoveTo(Title,iTween.Hash("y",100,"time",0.25f,"easetype",mType,"islocal",true,"delay",0.5f));
		}
		
		// This wait matches the end of the title tween (0.5 s delay plus 0.25 s). The whole page
		// is switched off after it.
		yield return new WaitForSeconds(0.75f);
		
		this.gameObject.SetActive(false);
	}
}
