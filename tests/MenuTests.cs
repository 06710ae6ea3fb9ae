/*
 * Tests for the main menu and the in-race pause menu, built on the shared GameTest harness. Each
 * test wires a fresh manager from plain objects, lets a frame run its startup, then drives it
 * through public calls or simulated key taps. The tests check PlayerPrefs, the audio mixer, the
 * cursor, Time.timeScale and the loaded scene. The static pause and win-screen flags carry over
 * between tests, so a test that depends on them sets them itself.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Reads the exposed mixer parameter that the volume sliders write, so tests can check the
    /// decibel value directly.
    /// </summary>
    static float Mixer(AudioMixer mixer)
    {
        mixer.GetFloat("MyExposedParam", out float db);
        return db;
    }

    /// <summary>
    /// A static field, so lambdas added to Application.quitting in different tests all set the same
    /// flag; each test resets it to false before it subscribes.
    /// </summary>
    static bool quit;

    static string LoadedAfterFrames()
    {
        // Scene loads are expected to finish only after a delay behind the loading screen, so the
        // clock runs a little past five seconds before the active scene is read.
        Engine.Run(5.1f);
        return SceneManager.GetActiveScene().name;
    }

    MenuManager NewMenu()
    {
        var menu = Make<MenuManager>();
        menu.arrowToggle = Make<Toggle>();
        menu.pauseMenu = new GameObject("pause");
        menu.loadingScreen = new GameObject("loading");
        // Starts hidden so a test can see that starting the game or tutorial turns it on.
        menu.loadingScreen.SetActive(false);
        menu.audioMixer = new AudioMixer();
        return menu;
    }

    [Fact]
    public void MainMenuShowsAndSavesTheSettings()
    {
        PlayerPrefs.SetInt("Arrow", 1);
        var menu = NewMenu();
        Engine.Frame();
        Assert.True(menu.arrowToggle.isOn);
        menu.ToggleArrow(false);
        // The fallback of 7 proves the key was written as 0, not left missing.
        Assert.Equal(0, PlayerPrefs.GetInt("Arrow", 7));
        menu.ToggleArrow(true);
        Assert.Equal(1, PlayerPrefs.GetInt("Arrow"));
        menu.SetMasterVolume(0.3f);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("Vol"));
        menu.HandleAudioSliderChange(0.1f);
        // The expected decibels follow 20·log10(slider): 0.1 gives -20 dB.
        Assert.Equal(-20f, Mixer(menu.audioMixer), 3);
        menu.HandleAudioSliderChange(0);
        // Zero cannot go through the logarithm, so it is expected to clamp to the -80 dB floor.
        Assert.Equal(-80f, Mixer(menu.audioMixer));
    }

    [Fact]
    public void MainMenuStartsTheGameAndTheTutorialBehindTheLoadingScreen()
    {
        var menu = NewMenu();
        menu.StartGame();
        Assert.True(menu.loadingScreen.activeSelf);
        Assert.Equal("SampleScene", LoadedAfterFrames());
        NewMenu().StartTutorial();
        Assert.Equal("MovementTutorial", LoadedAfterFrames());
    }

    [Fact]
    public void MainMenuPausesResumesAndQuits()
    {
        var menu = NewMenu();
        menu.PauseGame();
        Assert.True(menu.pauseMenu.activeSelf && MenuManager.isPaused && Cursor.visible);
        Assert.Equal((0f, CursorLockMode.None), (Time.timeScale, Cursor.lockState));
        menu.ResumeGame();
        Assert.False(menu.pauseMenu.activeSelf || MenuManager.isPaused || Cursor.visible);
        Assert.Equal((1f, CursorLockMode.Locked), (Time.timeScale, Cursor.lockState));
        quit = false;
        // Each subscription stays on the static event; that is harmless here because every handler
        // only sets the shared flag.
        Application.quitting += () => quit = true;
        menu.QuitGame();
        Assert.True(quit);
    }

    PauseMenuManager NewPauseMenu(int arrow)
    {
        // Written before the component is made, so its startup reads this arrow setting on the
        // frame at the end of this method.
        PlayerPrefs.SetInt("Arrow", arrow);
        var pause = Make<PauseMenuManager>();
        pause.pauseMenu = new GameObject("menu");
        pause.pauseMenu.SetActive(false);
        pause.arrow = new GameObject("arrow");
        pause.arrowToggle = Make<Toggle>();
        pause.loadingScreen = new GameObject("loading");
        pause.audioMixer = new AudioMixer();
        Engine.Frame();
        return pause;
    }

    [Fact]
    public void EscapePausesAndResumesTheRace()
    {
        var pause = NewPauseMenu(0);
        // Startup is expected to lock and hide the cursor for racing, and to hide the arrow when
        // the saved setting is 0.
        Assert.Equal((false, CursorLockMode.Locked), (Cursor.visible, Cursor.lockState));
        Assert.False(pause.arrow.activeSelf || pause.arrowToggle.isOn);
        Input.Tap(KeyCode.Escape);
        Assert.True(pause.pauseMenu.activeSelf && PauseMenuManager.isPaused && Cursor.visible);
        Assert.Equal(0, Time.timeScale);
        Input.Tap(KeyCode.Escape);
        Assert.False(pause.pauseMenu.activeSelf || PauseMenuManager.isPaused || Cursor.visible);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EscapeDoesNothingWhileTheWinScreenIsUp()
    {
        var pause = NewPauseMenu(1);
        // While this static flag is set, Escape must not open the pause menu.
        PauseMenuManager.isWinScreen = true;
        Input.Tap(KeyCode.Escape);
        Assert.False(pause.pauseMenu.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PauseMenuSettingsAndScenes()
    {
        var pause = NewPauseMenu(1);
        Assert.True(pause.arrow.activeSelf && pause.arrowToggle.isOn);
        pause.ToggleArrow(false);
        Assert.False(pause.arrow.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Arrow", 7));
        pause.HandleAudioSliderChange(1);
        // A slider value of 1 maps to 0 dB, since log10(1) is 0.
        Assert.Equal(0f, Mixer(pause.audioMixer), 3);
        pause.HandleAudioSliderChange(-0.5f);
        // Negative slider values are expected to clamp to -80 dB, like 0.
        Assert.Equal(-80f, Mixer(pause.audioMixer));
        pause.StartTutorial();
        Assert.True(pause.loadingScreen.activeSelf);
        Assert.Equal("MovementTutorial", LoadedAfterFrames());
        NewPauseMenu(0).StartGame();
        Assert.Equal("SampleScene", LoadedAfterFrames());
        NewPauseMenu(0).LoadMenu();
        Assert.Equal("MainMenu", LoadedAfterFrames());
        quit = false;
        Application.quitting += () => quit = true;
        NewPauseMenu(0).QuitGame();
        Assert.True(quit);
    }
}
