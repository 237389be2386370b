/*
 * Drives the splash, main menu and level selection scenes (indices 0, 1 and 2) through simulated
 * frames and console commands. It then checks UI state, saved preferences, the loaded scene and
 * what the game printed. Each test loads its own scene, and the short waits let a scene's first
 * frames, or a scene change a command starts, run before asserting. Lines() reads and clears the
 * captured output, so each check of it covers only what was printed since the previous call.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SplashFadesInThenOutAndLoadsTheMenuOnceSixSecondsHavePassed()
    {
        Engine.Load(0);
        var image = Get<Image>("Splash");
        void Frames(int count)
        {
            for (var i = 0; i < count; i++)
                Engine.Frame(1 / 120f);
        }

        // Each frame is 1/120 s, so 120 frames make one simulated second.
        Frames(120);
        Assert.Equal(121, image.color.a);
        Frames(240);
        Assert.Equal(149, image.color.a);
        Frames(240);
        Assert.Equal((0, 0), (image.color.a, Application.loadedLevel));
        // The 600 frames so far make five seconds, and 121 more step just past six, when the menu
        // scene is expected.
        Frames(121);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void SettingsVolumesFollowTheSlidersAndAreSavedWhileThePanelIsOpen()
    {
        Engine.Load(1);
        Run("wait 0.05", "send MainMenu SettingPannelMethod");
        var menu = Get<MainMenu>("MainMenu");
        Assert.True(menu.buttontap.isPlaying && menu.SettingsPannel.activeSelf);
        Assert.Equal(new[] { "ad shown" }, Lines());

        (menu.MusicSlider.value, menu.SoundSlider.value) = (0.25f, 0.5f);
        // Slider values reach the audio sources and PlayerPrefs only once a frame runs.
        Run("wait 0.05");
        Assert.Equal((0.25f, 0.5f), (menu.BGMusic.volume, menu.buttontap.volume));
        Assert.Equal((0.25f, 0.5f), (PlayerPrefs.GetFloat("Music"), PlayerPrefs.GetFloat("Sound")));

        Run("send MainMenu CloseDailogue SettingsPanel");
        menu.MusicSlider.value = 0.75f;
        Run("wait 0.05");
        Assert.False(menu.SettingsPannel.activeSelf);
        // With the panel closed, the 0.75 value reaches neither the music volume nor the saved
        // preference.
        Assert.Equal((0.25f, 0.25f), (menu.BGMusic.volume, PlayerPrefs.GetFloat("Music")));

        // A fresh load must restore the saved values into the slider and the button sound.
        Engine.Load(1);
        Run("wait 0.05");
        menu = Get<MainMenu>("MainMenu");
        Assert.Equal((0.25f, 0.5f), (menu.MusicSlider.value, menu.buttontap.volume));
        Assert.Equal((0.25f, 0.5f), (PlayerPrefs.GetFloat("Music"), PlayerPrefs.GetFloat("Sound")));
    }

    [Fact]
    public void PlayShowsTheLoadingImageAndLoadsTheLevelSelectionEvenWithoutOne()
    {
        Engine.Load(1);
        Run("wait 0.05", "send MainMenu PlayButtonMethod");
        var menu = Get<MainMenu>("MainMenu");
        Assert.True(menu.buttontap.isPlaying && menu.LoadingImage.activeSelf);
        Assert.Equal(new[] { "ad shown" }, Lines());
        Run("wait 0.05");
        Assert.Equal(2, Application.loadedLevel);

        Engine.Load(1);
        // With no loading image assigned, PlayButtonMethod must still reach the level selection.
        Get<MainMenu>("MainMenu").LoadingImage = null;
        Run("wait 0.05", "send MainMenu PlayButtonMethod", "wait 0.05");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void LinksOpenTheStorePagesAndThePrivacyPolicy()
    {
        Engine.Load(1);
        Run("send MainMenu RateUS", "send MainMenu MoreGames", "send PrivacyPolicy OpenLink");
        Assert.Equal(new[]
        {
            "open https://play.google.com/store/apps/details?id=com.example.storygame",
            "open https://play.google.com/store/apps/developer?id=Example+Games+Studio",
            "open https://privacy.example/privacy-policy/",
        }, Lines());
    }

    [Fact]
    public void BackButtonClosesTheSettingsAndAsksBeforeQuitting()
    {
        Engine.Load(1);
        // One Escape both hides the settings panel and opens the exit prompt.
        Run("wait 0.05", "send MainMenu SettingPannelMethod", "press Escape", "wait 0.05");
        var menu = Get<MainMenu>("MainMenu");
        Assert.False(menu.SettingsPannel.activeSelf);
        Assert.True(menu.ExitPanel.activeSelf);

        Run("send MainMenu NoButton", "wait 0.05");
        Assert.False(menu.ExitPanel.activeSelf);
        Assert.False(Engine.quit);
        Run("send MainMenu YesButton");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LevelSelectionUnlocksTheOpenLevelsAndStartsTheChosenOne()
    {
        Engine.Load(2);
        Run("wait 0.05", "send LevelSelection Back", "wait 0.05");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(new[] { "ad shown" }, Lines());

        PlayerPrefs.SetInt("OpenLevels", 3);
        Engine.Load(2);
        Run("wait 0.05", "send LevelSelection Play 4");
        var selection = Get<LevelSelection>("LevelSelection");
        // With OpenLevels at 3, the first four of nine locks are hidden and the rest stay shown.
        Assert.Equal(new[] { false, false, false, false, true, true, true, true, true }, selection.Locks.Select(l => l.activeSelf));
        Assert.True(selection.btnTap.isPlaying && selection.Loading.activeSelf);
        Assert.Equal(4, LevelSelection.LevelNumber);
        Assert.Equal(new[] { "ad shown", "event Level-Play Level-Number 4" }, Lines());
        Run("wait 0.05");
        // Scene 3 loads while the static LevelNumber keeps 4.
        Assert.Equal(3, Application.loadedLevel);
    }
}
