/*
 * Runs a four-digit code lock with a countdown. OnEnable sets the guess to 0000, starts the timer
 * at 45 s and draws a new code. Button clicks step single digits or check the guess, and each slot
 * turns green, yellow or red. Four greens open the door and close the panel after 2 s. Until the
 * player succeeds, Update counts down, and each time it reaches zero it swaps in a new code and
 * restarts from a shorter time.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class NumberGameController : MonoBehaviour {

	public Text[] txt_No;
	public Text[] txt_ShowNo;
	public Image[] Img_ShowNo;

	public Sprite _greenSpr;
	public Sprite _yellowSpr;
	public Sprite _redSpr;

	List<int> _OriginalNoList = new List<int>{0,1,2,3,4,5,6,7,8,9};
	/// <summary>
	/// The secret code: four distinct digits, one per slot, refilled by generateLockValue.
	/// </summary>
	public List<int> _LockNoList = new List<int>();
	/// <summary>
	/// The player's guess, one digit from 0 to 9 per slot. OnEnable gives it exactly four entries,
	/// which every index from 0 to 3 below relies on.
	/// </summary>
	public List<int> _OutputList = new List<int>();

	public GameObject obj_Success;
	public GameObject obj_NumbersShow;
	public GameObject obj_CodeResetted;

	private bool isSuccess;
	private List<int> _checkedNo = new List<int>();

	void OnEnable() {
		_fTimerVal = 45f;
		obj_Success.SetActive(false);
		obj_NumbersShow.SetActive(false);
		obj_CodeResetted.SetActive(false);
		isSuccess = false;

		StaticVariables.b_isNumberGame = true;
		obj_Success.SetActive(false);

		_OutputList.Clear();
		_OutputList.Add(0);
		_OutputList.Add(0);
		_OutputList.Add(0);
		_OutputList.Add(0);
		SetOutputText();
		generateLockValue();
	}

	/// <summary>
	/// Draws from a fresh 0–9 pool without replacement, so the four digits never repeat; picking
	/// index 3, for example, removes 3 and leaves nine candidates for the next slot.
	/// </summary>
	void generateLockValue() {
		List<int> _TempList = new List<int>{0,1,2,3,4,5,6,7,8,9};
		_LockNoList.Clear();
		for(int i = 0; i < 4; i++) {
			int rand = Random.Range(0, _TempList.Count);
			_LockNoList.Add(_TempList[rand]);
			_TempList.RemoveAt(rand);
		}
	}

	/// <summary>
	/// Ignored while b_isNumberGame is false, which also blocks input during the two seconds after
	/// a win.
	/// </summary>
	public void OnButtonClick(string btnName) {
        if (!StaticVariables.b_isNumberGame) return;
        if (SoundsHandler.Instance) SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.Button);
        if (btnName == "Increase1") {
			IncreaseNo(1);
		} else if(btnName == "Increase2") {
			IncreaseNo(2);
		} else if(btnName == "Increase3") {
			IncreaseNo(3);
		} else if(btnName == "Increase4") {
			IncreaseNo(4);
		} else if(btnName == "Decrease1") {
			DecreaseNo(1);
		} else if(btnName == "Decrease2") {
			DecreaseNo(2);
		} else if(btnName == "Decrease3") {
			DecreaseNo(3);
		} else if(btnName == "Decrease4") {
			DecreaseNo(4);
		} else if(btnName == "Check") {
			OnEnterClick();
		}
	}

	/// <summary>
	/// id is the 1-based slot. Values wrap, so 9 steps up to 0, and DecreaseNo takes 0 down to 9.
	/// </summary>
	void IncreaseNo(int id) {
		int t = _OutputList[id-1];
		t++;
		if(t>9) {
			t = 0;
		}
		_OutputList[id-1] = t;
		SetOutputText();
	}

	void DecreaseNo(int id) {
		int t = _OutputList[id-1];
		t--;
		if(t<0) {
			t = 9;
		}
		_OutputList[id-1] = t;
		SetOutputText();
	}

	void OnEnterClick() {
		for(int i = 0; i < 4; i++) {
			txt_ShowNo[i].text = string.Empty+_OutputList[i];
		}
		int m = 0;

		_checkedNo.Clear();

		// Collects the digits already in their exact place, so the loop below does not also mark
		// them yellow in another slot.
		for(int i = 0; i < 4; i++) {
			if(_OutputList[i] == _LockNoList[i]) {
				_checkedNo.Add(_OutputList[i]);
			}
		}

        // For example, with code 1234 and guess 1134, slot 1 is green, and the second 1 is in the
        // code but already matched, so it turns red.
        for (int i = 0; i < 4; i++) {
			if(_OutputList[i] == _LockNoList[i]) {
				m++;
				Img_ShowNo[i].sprite = _greenSpr;
			} else if(_LockNoList.Contains(_OutputList[i]) && !_checkedNo.Contains(_OutputList[i])) {
				Img_ShowNo[i].sprite = _yellowSpr;
			} else {
				Img_ShowNo[i].sprite = _redSpr;
			}
		}
		if(m == 4) {
			StaticVariables.b_isNumberGame = false;
			obj_Success.SetActive(true);
			obj_NumbersShow.SetActive(false);
			obj_CodeResetted.SetActive(false);

			// Setting isSuccess stops the timer; 2 s later DisableAfterInvoke opens the door and
			// hides the panel.
			Invoke("DisableAfterInvoke", 2f);
			isSuccess = true;
		} else {
			obj_CodeResetted.SetActive(false);
			obj_NumbersShow.SetActive(true);
			obj_Success.SetActive(false);
		}
	}

	void DisableAfterInvoke() {
		UIManager.Instance.SetDoorOpen();
		StaticVariables.b_isNumberGame = false;
		gameObject.SetActive(false);
	}


	void SetOutputText() {
		for(int i = 0; i < 4; i++) {
			txt_No[i].text = string.Empty+_OutputList[i];
		}
	}

	float _fTimerVal = 45f;
	public Text txt_Time;

	/// <summary>
	/// Counts down only until success. At zero it regenerates the code and restarts the timer at a
	/// whole number from 30 to 39 seconds.
	/// </summary>
	void Update() {
		if(!isSuccess) {
			_fTimerVal -= Time.deltaTime;
			txt_Time.text = "00:"+Mathf.FloorToInt(_fTimerVal).ToString("00");
			if(_fTimerVal <= 0) {
				_fTimerVal = Random.Range(30, 40);
				obj_CodeResetted.SetActive(true);
				// Hides the reset notice 3 s later.
				Invoke("OnCodeReset", 3f);
				generateLockValue();
				obj_NumbersShow.SetActive(false);
			}
		}
	}

	void OnCodeReset() {
		obj_CodeResetted.SetActive(false);
	}

}
