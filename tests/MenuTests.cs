/*
 * Runs the menu scene, passing 0 to the Play constructor instead of the game scene. It calls
 * MainMenuScript's button and setting handlers directly and checks the screen, quality, mixer,
 * scene and quit state they leave.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Play
{
    public MenuTests() : base(0)
    {
    }

    private static MainMenuScript Menu => Get<MainMenuScript>("MainMenu");

    [Fact]
    public void ResolutionsAreListedWithTheCurrentOneSelectedAndCanBeSwitched()
    {
        var dropdown = Get<TMP_Dropdown>("ResolutionDropdown");
        // Three resolutions are listed, and index 1, 1920x1080, is the one selected at start.
        Assert.Equal(new[] { "1280x720", "1920x1080", "2560x1440" }, dropdown.options.Select(o => o.text));
        Assert.Equal(1, dropdown.value);
        Menu.SetResolutions(2);
        Assert.Equal("2560x1440", Screen.currentResolution.ToString());
    }

    [Fact]
    public void PlayLoadsTheGameScene()
    {
        Menu.PlayGame();
        // Loading build index 1 replaces the menu scene, so MainMenu is gone and Player exists.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Find("Player"));
        Assert.Null(Find("MainMenu"));
    }

    [Fact]
    public void SettingsReachTheMixerQualityScreenAndVsync()
    {
        Menu.ChangeVolume(-20f);
        Menu.QualityChange(3);
        Menu.Windowed(false);
        Menu.Vsync(true);
        // audioMixer is not public, so Field reads it by reflection to check that -20 reached the
        // Master parameter.
        Field<AudioMixer>(Menu, "audioMixer").GetFloat("Master", out float volume);
        Assert.Equal(-20f, volume);
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.False(Screen.fullScreen);
        Assert.Equal(1, QualitySettings.vSyncCount);
        Menu.Vsync(false);
        Assert.Equal(0, QualitySettings.vSyncCount);
    }

    [Fact]
    public void ExitQuits()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        // ExitGame is observed through the Application.quitting event.
        Menu.ExitGame();
        Assert.True(quit);
    }
}
