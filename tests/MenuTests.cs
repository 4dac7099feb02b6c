using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SettingsButtonOpensTheSettingsPageOnceItsEntryAnimationEnds()
    {
        PlayerPrefs.SetInt("ISFIRST", 1);
        PlayerPrefs.SetInt(DailyBonusScript._dailyBonusClaimed, 1);
        Load("MenuScene");
        Host.Run(3f);
        Assert.Equal(e_GAME_STATE.Menu, StaticVariables.mGameState);

        Find<MenuPageHandler>().OnButtonClick("Settings");
        Assert.Equal(e_GAME_STATE.none, StaticVariables.mGameState);
        Host.Run(3f);

        Assert.Equal(e_GAME_STATE.Settings, StaticVariables.mGameState);
        Assert.True(Find<MenuPageHandler>().obj_Settings.activeSelf);
        Assert.False(Find<MenuPageHandler>().obj_Menu.activeSelf);
    }
}
