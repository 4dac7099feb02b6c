using UnityEngine;

/// <summary>
/// Plays the button/punch effects and the menu/gameplay music. Survives scene loads; the last
/// instance to wake becomes Instance.
/// </summary>
public class SoundsHandler : MonoBehaviour {
	public static SoundsHandler Instance;

	public AudioSource _EffectSource;
	public AudioSource _BGSource;

	[Header("Effects")]
	public AudioClip _ButtonClip;
	public AudioClip _PunchClip;

	[Header("Music")]
	public AudioClip _MenuBG;
	public AudioClip _GamePlayBG;

	void Awake() {
		Instance = this;
	}

	void Start () {
		DontDestroyOnLoad (gameObject);
	}

	public void OnPlayEffect(eEffectSoundSource mSource) {
		AudioClip clip = mSource == eEffectSoundSource.Punch ? _PunchClip : _ButtonClip;
		_EffectSource.PlayOneShot (clip);
	}

	public void OnChangeBGSound(eBGSoundSource mSource) {
		_BGSource.clip = mSource == eBGSoundSource.GamePlay ? _GamePlayBG : _MenuBG;
		_BGSource.Play ();
	}

	/// <summary>
	/// Flips the saved sound status between 1 (on) and 0 (off); callers set AudioListener.volume.
	/// </summary>
	public void ChangeSoundState() {
		StaticVariables.iSoundStatus = StaticVariables.iSoundStatus == 1 ? 0 : 1;
	}
}
