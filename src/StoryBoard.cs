/*
 * Shows the intro story page by page. Each page hides the previous one, fades its canvas groups
 * in, stores its texts and types them back character by character. Next either finishes the typing
 * at once or moves on. After the last page it saves an intro flag and goes to the menu through the
 * loading scene, while Skip goes there without saving the flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class StoryBoard : MonoBehaviour {

    public Sprite[] _BGs;
    public GameObject[] _StoryBoard;
    public Image _BG;

    bool isIntroFinished;
    bool isTypingText;
    /// <summary>
    /// 1-based page number that indexes both _BGs and _StoryBoard at pageID - 1, so both arrays
    /// need matching order.
    /// </summary>
    private int iCurrentPageNo = 1;
    string[] _strFiles;
    Text[] _txtFile;
    CanvasGroup[] _canvasGroups;

    void OnEnable() {

        StaticVariables.mGameState = e_GAME_STATE.Intro;
        SetSelectedStory(iCurrentPageNo);
    }

    void SetSelectedStory(int pageID) {
        _BG.sprite = _BGs[pageID - 1];
        iCurrentPageNo = pageID;
        if (pageID > 1) {
            _StoryBoard[pageID - 2].SetActive(false);
        }
        _StoryBoard[pageID - 1].SetActive(true);
        _canvasGroups = _StoryBoard[pageID - 1].GetComponentsInChildren<CanvasGroup>();
        SetCanvasAlphaValues(0);
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.0f, "to", 1f, "time", 0.75f, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "SetCanvasAlphaValues", "onupdatetarget", this.gameObject));
        // The text is stored and blanked so the coroutine can type it back in.
        _txtFile = _StoryBoard[pageID-1].GetComponentsInChildren<Text>();

        _strFiles = new string[_txtFile.Length];
        for (int i = 0; i < _txtFile.Length; i++) {
            _strFiles[i] = _txtFile[i].text;
            _txtFile[i].text = string.Empty;
        }
        StartCoroutine(DisplayingTextInTypingFormat());
    }


    public void SetCanvasAlphaValues(float val) {
        for (int i = 0; i < _canvasGroups.Length; i++) {
            _canvasGroups[i].alpha = val;
        }
    }

    /// <summary>
    /// Types one text at a time, adding a character per wait and pausing once between texts;
    /// isTypingText stays true until all texts are done.
    /// </summary>
    IEnumerator DisplayingTextInTypingFormat() {
        isTypingText = true;
        int typingStringOrder = 0;
        string _strToDisplay = string.Empty;
        while (typingStringOrder < _strFiles.Length) {
            _strToDisplay = string.Empty;
            for (int i = 0; i < _strFiles[typingStringOrder].Length; i++) {
                _strToDisplay += _strFiles[typingStringOrder][i];
                _txtFile[typingStringOrder].text = _strToDisplay;
                yield return new WaitForSeconds(typingDelayTime);
            }
            typingStringOrder++;
            yield return new WaitForSeconds(typingDelayTime);
        }
        
        isTypingText = false;
    }

    public float typingDelayTime = 0.01f;

    public void OnButtonClick(string BtnName) {
        if (StaticVariables.mGameState == e_GAME_STATE.Intro) {
            if (BtnName == "Skip") {
                ChangeScene();
            } else if (BtnName == "Next") {
                if (isTypingText) {
                    // Finishing the page at once: stopping coroutines ends the typing, the full
                    // texts are restored, and removing the iTween component stops the fade before
                    // alpha is forced to 1.
                    StopAllCoroutines();
                    for (int i = 0; i < _txtFile.Length; i++) {
                        _txtFile[i].text = _strFiles[i];
                    }
                    isTypingText = false;
                    if (GetComponent<iTween>()) Destroy(GetComponent<iTween>());
                    SetCanvasAlphaValues(1);
                } else {
                    iCurrentPageNo++;
                    // With 3 backgrounds, reaching page 3 sets isIntroFinished, so the next Next
                    // leaves the intro instead of loading page 4.
                    if (isIntroFinished) {
                        StaticVariables.mGameState = e_GAME_STATE.none;
                        PlayerPrefs.SetInt("PBEG_IntroVal", 1);
                        ChangeScene();
                        isIntroFinished = false;
                    } else {
                        SetSelectedStory(iCurrentPageNo);
                        if (iCurrentPageNo == _BGs.Length) {
                            isIntroFinished = true;
                        }
                    }
                }
            }
        }
    }

    void ChangeScene() {
        // The target scene name is stored statically before LoadingScene is opened.
        StaticVariables.sSceneToBeLoaded = "MenuScene";
        SceneManager.LoadScene("LoadingScene");
    }


}
