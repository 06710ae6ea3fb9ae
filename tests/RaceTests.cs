/*
 * Tests for the race flow: the countdown and timer, the burger counter and its sound singleton,
 * collectable burgers, the weighing scale's alert and win paths, and breakable cubes. Race startup
 * is expected to reset the static pause, win and burger state, so tests set stale values first and
 * then check they were cleared. Level.Race builds a full scene for the scale tests. The last class
 * runs the whole scripted game from Program.Main and checks its log.
 */
using UnityEngine;
using Xunit;

public class RaceTests : GameTest
{
    static Race NewRace()
    {
        var race = Make<Race>();
        race.countdownText = Text();
        race.timerText = Text();
        race.burgersFoundText = Text();
        race.winScreen = new GameObject("win");
        return race;
    }

    [Fact]
    public void CountdownShowsThreeTwoOneGoThenTheTimerCountsUp()
    {
        var race = NewRace();
        Engine.Frame();
        Assert.Equal("3", race.countdownText.text);
        Engine.Run(1);
        Assert.Equal("2", race.countdownText.text);
        Engine.Run(1);
        Assert.Equal("1", race.countdownText.text);
        Engine.Run(1);
        Assert.Equal("Go!", race.countdownText.text);
        // The countdown takes four seconds, showing 3, 2, 1 and Go! for one second each, then
        // clears; the timer starts from zero.
        Engine.Run(1);
        Assert.Equal("", race.countdownText.text);
        Assert.Equal("Time: 00:00", race.timerText.text);
        // The extra 0.02 makes sure a whole second has passed, so the mm:ss display shows 00:01.
        Engine.Run(1.02f);
        Assert.Equal("Time: 00:01", race.timerText.text);
    }

    static BurgerSoundManager NewSound()
    {
        var sound = Make<BurgerSoundManager>();
        sound.audioSource = sound.gameObject.AddComponent<AudioSource>();
        return sound;
    }

    [Fact]
    public void StartResetsTheSharedStateAndTheCounterFollowsTheBurgers()
    {
        // Stale values left from an earlier race; startup must clear them.
        PauseMenuManager.isPaused = PauseMenuManager.isWinScreen = true;
        Time.timeScale = 0;
        Race.burgersFound = 2;
        var race = NewRace();
        Engine.Frame();
        Assert.False(PauseMenuManager.isPaused || PauseMenuManager.isWinScreen || race.winScreen.activeSelf);
        Assert.Equal(1, Time.timeScale);
        // The stale count of 2 is reset to 0, while the total shown stays 2.
        Assert.Equal("0/2 BURGERS", race.burgersFoundText.text);
        Race.burgersFound = 1;
        Engine.Frame();
        // The counter text follows the static count on each frame.
        Assert.Equal("1/2 BURGERS", race.burgersFoundText.text);
    }

    [Fact]
    public void EndRaceStopsTheTimerAndRestartReloadsTheRace()
    {
        var race = NewRace();
        // 5.5 seconds is 4 of countdown plus 1.5 of timing, so the timer shows 00:01.
        Engine.Run(5.5f);
        race.EndRace();
        Engine.Run(2);
        // The timer stays at 00:01 after EndRace, even two seconds later.
        Assert.Equal("Time: 00:01", race.timerText.text);
        race.RestartLevel();
        Engine.Frame();
        Assert.Equal("2kgRace", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BurgerSoundManagerIsOneInstanceThatSurvivesLoadsAndPlaysAtTheSavedVolume()
    {
        var first = NewSound();
        var second = NewSound();
        Engine.Frame();
        Assert.Same(first, BurgerSoundManager.Instance);
        UnityEngine.SceneManagement.SceneManager.LoadScene("2kgRace");
        Engine.Frame();
        // The second instance is expected to destroy itself (Unity's == treats destroyed objects
        // as null), and the first survives the scene load.
        Assert.True(BurgerSoundManager.Instance == first && second == null);
        first.PlayBurgerSound();
        // With no saved "Vol" preference, the burger sound plays at 0.5.
        Assert.Equal(0.5f, first.audioSource.volume);
        PlayerPrefs.SetFloat("Vol", 0.2f);
        first.PlayBurgerSound();
        Assert.Equal(0.2f, first.audioSource.volume);
        Assert.Equal(2, first.audioSource.played.Count);
    }

    CollectableBurger NewBurger(TMPro.TextMeshProUGUI alert)
    {
        var burger = Make<CollectableBurger>();
        burger.transform.position = new Vector3(0, 2, 0);
        burger.gameObject.AddComponent<BoxCollider>();
        burger.gameObject.AddComponent<MeshRenderer>();
        burger.alertText = alert;
        return burger;
    }

    [Fact]
    public void EatingTheLastBurgerSendsTheFishBackToTheScale()
    {
        var sound = NewSound();
        var alert = Text();
        var player = new GameObject("fish") { tag = "Player" };
        var first = NewBurger(alert);
        var last = NewBurger(alert);
        last.displayDuration = 1;
        last.fadeOutDuration = 1;
        Engine.Frame();
        Hit(first, new GameObject("other"));
        // A collider that is not tagged Player must not count as eating the burger.
        Assert.Equal(0, Race.burgersFound);
        Hit(first, player);
        Assert.Equal(1, Race.burgersFound);
        // An eaten burger disables its collider and renderer at once; destroying the object comes
        // later.
        Assert.False(first.boxCollider.enabled || first.GetComponent<MeshRenderer>().enabled);
        Assert.Single(sound.audioSource.played);
        Assert.Equal("", alert.text);
        Hit(last, player);
        Assert.Equal("Now get back to the scale and jump on it!", alert.text);
        Engine.Run(0.9f);
        // At 0.9 seconds the eaten burger still exists; by 1.1 both are destroyed.
        Assert.True(first != null);
        Engine.Run(0.2f);
        Assert.True(first == null && last == null);
        Engine.Run(0.5f);
        // Partway through the one-second fade, the alert's alpha lies between 0.3 and 0.7.
        Assert.InRange(alert.color.a, 0.3f, 0.7f);
        Assert.Equal("Now get back to the scale and jump on it!", alert.text);
        Engine.Run(0.6f);
        // After displayDuration plus fadeOutDuration, two seconds in all, the alert is cleared.
        Assert.Equal("", alert.text);
    }

    [Fact]
    public void BurgersBobAroundTheirStartHeight()
    {
        var burger = NewBurger(Text());
        float low = 9, high = -9;
        // 700 frames of 0.02 seconds is 14 seconds, long enough to see both ends of the bob.
        for (int i = 0; i < 700; i++)
        {
            Engine.Frame();
            low = Mathf.Min(low, burger.transform.position.y);
            high = System.Math.Max(high, burger.transform.position.y);
        }
        // Starting at y = 2, the burger is expected to swing 0.5 either way.
        Assert.Equal(1.5f, low, 2);
        Assert.Equal(2.5f, high, 2);
    }

    [Fact]
    public void TheScaleTurnsAwayASkinnyFishOnceAndClearsTheAlertEvenWithTimeStopped()
    {
        var level = Level.Race();
        Engine.Frame();
        var renderer = level.scale.GetComponent<Renderer>();
        Assert.Same(level.scale.defaultScaleTex, renderer.material.mainTexture);
        Hit(level.scale, level.fish.gameObject);
        Assert.StartsWith("You are too skinny", level.alert.text);
        level.alert.text = "shown once";
        // The alert is shown only once per skinny weigh-in; a second hit leaves the changed text
        // alone.
        Hit(level.scale, level.fish.gameObject);
        Assert.Equal("shown once", level.alert.text);
        Time.timeScale = 0;
        // The alert still clears after about four seconds with timeScale at 0, so its timing must
        // not depend on scaled time.
        Engine.Run(4.1f);
        Assert.Equal("", level.alert.text);
        Assert.False(level.scale.currentlyAlerting || level.race.winScreen.activeSelf);
    }

    [Fact]
    public void TheScaleCrownsAFishWithEveryBurger()
    {
        var level = Level.Race();
        level.scale.winRot = new Vector3(0, 90, 0);
        Engine.Run(3);
        // Sets the count to the total, so the next weigh-in takes the win path.
        Race.burgersFound = Race.totalBurgerCount;
        Hit(level.scale, level.fish.gameObject);
        Assert.True(level.race.winScreen.activeSelf && level.scale.winCam.activeSelf && PauseMenuManager.isWinScreen && PauseMenuManager.isPaused);
        // Priority 20 on the win camera and 0 on the fish's free-look hands the view to the win
        // camera.
        Assert.Equal(20, level.scale.winCam.GetComponent<Cinemachine.CinemachineVirtualCamera>().Priority);
        Assert.Equal(0, level.fish.freeLookCamera.Priority);
        Assert.Equal(level.race.timerText.text, level.winTime.text);
        Assert.Equal((true, CursorLockMode.None), (Cursor.visible, Cursor.lockState));
        Assert.Equal(level.scale.winPos, level.fish.transform.position);
        Assert.Equal(90f, level.fish.transform.eulerAngles.y, 3);
        Assert.Equal(0, Time.timeScale);
        Assert.Same(level.scale.winScaleTex, level.scale.GetComponent<Renderer>().material.mainTexture);
        Input.Tap(KeyCode.Escape);
        // With the win screen up, Escape must not open the pause menu.
        Assert.False(level.pause.pauseMenu.activeSelf);
    }

    [Fact]
    public void ADestructableCubeBreaksUnderAHeavyFish()
    {
        var sound = NewSound();
        var fish = Level.Fish(Vector3.zero);
        fish.weight = 2;
        var cube = Make<DestructableCube>();
        cube.gameObject.AddComponent<BoxCollider>();
        cube.gameObject.AddComponent<MeshRenderer>();
        cube.m_fishPlayer = fish;
        cube.fishSpeedBoostForceMode = ForceMode.VelocityChange;
        Engine.Frame();
        Hit(cube, fish.gameObject, new Vector3(0, 0, 300));
        // Health starts at 4000; a 300 impulse × weight 2 × 2 takes off 1200, leaving 2800 and the
        // cube whole.
        Assert.Equal(4000 - 300 * 2 * 2, cube.health);
        // The hit is also expected to boost the fish to 100 along z.
        Assert.Equal(100, fish.GetComponent<Rigidbody>().velocity.z, 3);
        Assert.True(cube.boxCollider.enabled);
        // A 1000 impulse takes off 4000, more than the 2800 left, so the cube breaks: collider and
        // renderer off, one break sound.
        Hit(cube, fish.gameObject, new Vector3(0, 0, 1000));
        Assert.False(cube.boxCollider.enabled || cube.GetComponent<MeshRenderer>().enabled);
        Assert.Single(sound.audioSource.played);
        Engine.Run(1.1f);
        Assert.True(cube == null);
    }
}

/// <summary>
/// Runs the whole scripted game from Program.Main and checks the log for the skinny alert, a full
/// burger count, the pause menu and a win time between 1 and 9 seconds.
/// </summary>
public class StartTests : GameTest
{
    [Fact]
    public void TheStartPlaysTheRaceToTheWin()
    {
        Program.Main();
        Assert.Contains("alert \"You are too skinny", Log);
        Assert.Contains("2/2 BURGERS", Log);
        Assert.Contains("| PAUSE MENU", Log);
        Assert.Matches("WIN SCREEN Time: 00:0[1-9]", Log);
    }
}
