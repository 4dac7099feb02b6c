using UnityEngine;

/// <summary>
/// Help pages: every page of every level in one array, in level order, one shown at a time.
/// </summary>
public class HelpHandler : MonoBehaviour
{
    public GameObject[] obj_Pages;

    /// <summary>
    /// Pages per level (index = level): levels 1, 3, 5, 6, 8 and 9 have 3, 2, 4, 1, 4 and 1.
    /// </summary>
    protected virtual int[] PagesPerLevel
    {
        get { return new int[] { 0, 3, 0, 2, 0, 4, 1, 0, 4, 1 }; }
    }

    /// <summary>
    /// Shows page iPage (from 1) of level iLevel and hides the rest.
    /// </summary>
    public void OnSetInstructions(int iLevel, int iPage)
    {
        int[] pages = PagesPerLevel;
        int index = iPage - 1;
        for (int i = 1; i < iLevel; i++)
        {
            index += pages[i];
        }

        for (int i = 0; i < obj_Pages.Length; i++)
        {
            obj_Pages[i].SetActive(i == index);
        }
    }
}
