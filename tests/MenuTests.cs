/*
 * Loads the launch scene and checks how the menu restores saved settings, signs in and picks the
 * best score to show. Other checks cover its buttons, the colour choices with their plane and
 * stack toggles, and the sound switch. Each colour or switch change is also checked against saved
 * prefs and, where it matters, against the game scene loaded after play.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    static menuScript Menu
    {
        get { return GameObject.Find("Menu").GetComponent<menuScript>(); }
    }

    /// <summary>
    /// The FX button's sprite name shows the sound setting: fxOff when FX is 1, fxOn otherwise.
    /// </summary>
    static string FxSprite()
    {
        return Menu.btnFX.GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void StartRestoresSettingsSignsInTakesThePlayersHigherLeaderboardBestAndLoadsBanner()
    {
        // Colour indexes pick materials: BackColor 1 gives the green plane and ForceColor 2 the
        // blue stack.
        PlayerPrefs.SetInt("BackColor", 1);
        PlayerPrefs.SetInt("ForceColor", 2);
        PlayerPrefs.SetInt("FX", 1);
        PlayerPrefs.SetInt("Best", 3);
        // The leaderboard's 1234 beats the saved best of 3, so the menu shows it.
        PlayGamesPlatform.leaderboards[GPGSIds.leaderboard_top_players] = 1234;

        Program.Load("LaunchGame");

        Assert.Equal("green", Mat(GameObject.Find("Plane")).name);
        Assert.Equal("blue", Mat(GameObject.Find("Stack")).name);
        Assert.Equal("fxOff", FxSprite());
        Assert.Null(GameObject.Find("pnlSetting"));
        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
        Assert.Equal("Best 1234", Text("pointText"));
        Assert.Contains("banner 320x50 loaded at Top", output.ToString());
    }

    [Fact]
    public void StartTakesLastMaterialPastTheArrayAndKeepsAHigherSavedBestOverTheLeaderboard()
    {
        // An index of 9 is past the material list and falls back to the last material.
        PlayerPrefs.SetInt("BackColor", 9);
        PlayerPrefs.SetInt("Best", 4);
        PlayGamesPlatform.leaderboards[GPGSIds.leaderboard_top_players] = 2;

        Program.Load("LaunchGame");

        Assert.Equal("magenta", Mat(GameObject.Find("Plane")).name);
        // With FX never saved, sound counts as on.
        Assert.Equal("fxOn", FxSprite());
        // Here the saved 4 beats the leaderboard's 2.
        Assert.Equal("Best 4", Text("pointText"));
    }

    [Fact]
    public void MenuButtonsOpenStoreShowSettingsPlayAndQuit()
    {
        Program.Load("LaunchGame");

        Run("click gameClick", "click settingShow");
        Assert.Contains("Application.OpenURL https://play.google.com/store/apps/developer?id=Sample+Studio", output.ToString());
        Assert.NotNull(GameObject.Find("pnlSetting"));
        Assert.Null(GameObject.Find("pnlMenu"));

        Run("click settingClose");
        Assert.Null(GameObject.Find("pnlSetting"));

        // Quit only sets a flag in the test engine, so the menu keeps taking clicks.
        Run("click closeClick");
        Assert.True(Engine.quit);

        // Playing swaps the menu for the game scene and destroys the banner.
        Run("click playClick");
        Assert.NotNull(GameObject.Find("Game"));
        Assert.Null(GameObject.Find("Menu"));
        Assert.Contains("banner 320x50 destroyed", output.ToString());
    }

    [Fact]
    public void ColourButtonSetsAndSavesBothAndTheGameReadsThemBack()
    {
        Program.Load("LaunchGame");

        // Cyan sits at index 3 for both plane and stack.
        Run("click settingShow", "click cyanClick");

        Assert.Equal("cyan", Mat(GameObject.Find("Plane")).name);
        Assert.Equal("cyan", Mat(GameObject.Find("Stack")).name);
        Assert.Equal(3, PlayerPrefs.GetInt("BackColor"));
        Assert.Equal(3, PlayerPrefs.GetInt("ForceColor"));

        Run("click settingClose", "click playClick");
        Assert.Equal("cyan", Mat(GameObject.Find("Plane")).name);
        // The game scene reads ForceColor for its boxes, so slot 1 comes up cyan.
        Assert.Equal("cyan", Mat(Slot(1)).name);
    }

    [Fact]
    public void EachToggleAloneLimitsTheColourToItsObject()
    {
        Program.Load("LaunchGame");
        Run("click settingShow");

        // With the plane toggle off, the red click colours only the stack and the plane keeps its
        // default yellow.
        Run("toggle planeToggle off", "click redClick");
        Assert.Equal("yellow", Mat(GameObject.Find("Plane")).name);
        Assert.Equal("red", Mat(GameObject.Find("Stack")).name);
        Assert.Equal(4, PlayerPrefs.GetInt("BackColor", 4));

        // With the stack toggle off, the stack keeps red from the earlier click.
        Run("toggle planeToggle on", "toggle stackToggle off", "click greenClick");
        Assert.Equal("green", Mat(GameObject.Find("Plane")).name);
        Assert.Equal("red", Mat(GameObject.Find("Stack")).name);
        Assert.Equal(0, PlayerPrefs.GetInt("ForceColor"));
    }

    [Fact]
    public void FxButtonMutesTheGame()
    {
        Program.Load("LaunchGame");

        Run("click settingShow", "click fxClick");
        Assert.Equal(1, PlayerPrefs.GetInt("FX"));
        Assert.Equal("fxOff", FxSprite());

        // With FX at 1, landing a box logs no sound.
        Run("click settingClose", "click playClick", "tap", "tap");
        Assert.DoesNotContain("sound: land", output.ToString());
    }

    [Fact]
    public void FxButtonFlipsTheSettingAndSpriteBothWays()
    {
        // Starting muted, each click flips the saved value and the sprite together.
        PlayerPrefs.SetInt("FX", 1);
        Program.Load("LaunchGame");

        Run("click settingShow", "click fxClick");
        Assert.Equal(0, PlayerPrefs.GetInt("FX"));
        Assert.Equal("fxOn", FxSprite());

        Run("click fxClick");
        Assert.Equal(1, PlayerPrefs.GetInt("FX"));
        Assert.Equal("fxOff", FxSprite());
    }
}
