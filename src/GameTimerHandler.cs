using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's time limit, counting down while InGame and shown as mm:ss. At zero the level fails.
/// </summary>
public class GameTimerHandler : MonoBehaviour
{
    public static GameTimerHandler Instance;

    public int i_TimeLimit = 300;//Seconds the player has for the level
    public Text txt_Timer;

    private float f_TimeLeft;
    private bool isTimerRunning = false;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        f_TimeLeft = i_TimeLimit;
        ShowTime();
        SetTimerUpdateValues(true);
    }

    private void Update()
    {
        if (!isTimerRunning || StaticVariables.mGameState != e_GAME_STATE.InGame)
            return;

        f_TimeLeft -= Time.deltaTime;

        if (f_TimeLeft <= 0)
        {
            f_TimeLeft = 0;
            ShowTime();
            isTimerRunning = false;
            GameManager.Instance.OnLevelFail(true);
            return;
        }

        ShowTime();
    }

    /// <summary>
    /// Adds seconds to the time left (the resume after a timer failure adds 30).
    /// </summary>
    public void UpdateTime(int iSeconds)
    {
        f_TimeLeft += iSeconds;
        ShowTime();
    }

    public void SetTimerUpdateValues(bool isRunning)
    {
        isTimerRunning = isRunning;
    }

    void ShowTime()
    {
        // Whole seconds rounded up, so the clock shows 00:00 only when time is out.
        int iSeconds = Mathf.CeilToInt(f_TimeLeft);
        txt_Timer.text = (iSeconds / 60).ToString("00") + ":" + (iSeconds % 60).ToString("00");
    }
}
