using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Level-complete screen: the pop-up entry, then the XP earned, the stars it reaches and the coins
/// it adds.
/// </summary>
public class LevelCompleteHandler : PopUpAnimationHandler
{
    public Text txt_XP;
    public Text txt_Coins;
    public GameObject[] stars;

    public new IEnumerator EntryAnimation(e_GAME_STATE mState)
    {
        // The state is set here once the rewards are in, not by the base entry.
        IEnumerator e = base.EntryAnimation(e_GAME_STATE.none);

        // The end point adds its XP just after calling this screen, so the XP is read only after
        // the first yield.
        if (e.MoveNext())
            yield return e.Current;
        else
            yield return null;

        ShowRewards();

        while (e.MoveNext())
            yield return e.Current;

        if (mState != e_GAME_STATE.none)
        {
            StaticVariables.mGameState = mState;
        }
    }

    void ShowRewards()
    {
        int iXP = StaticVariables.iXPOnHit;
        txt_XP.text = string.Empty + iXP;

        // A star lights for each condition the XP reaches.
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(RewardConditions.Instance._StarConditions[i] <= iXP);
        }

        // The XP earned is added to the coins.
        StaticVariables.iTotalCoins += iXP;
        txt_Coins.text = string.Empty + iXP;
    }
}
