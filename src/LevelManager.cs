using UnityEngine;

/// <summary>
/// Ends the level when the player reaches the end point.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Unlocks the next level by the rule UIManager.OnSkip uses, then shows the level-complete
    /// screen.
    /// </summary>
    public void OnReachingCheckPoint()
    {
        if (StaticVariables.iSelectedLevel == StaticVariables.iUnlockedLevels &&
            StaticVariables.iUnlockedLevels < StaticVariables.iTotalLevels)
            StaticVariables.iUnlockedLevels++;

        GameManager.Instance.OnLevelComplete();
    }
}
