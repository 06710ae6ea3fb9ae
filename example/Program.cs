using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>The start: loads "2kgRace", lays it out when it loads, and plays a short scripted race
/// through frames and Input, printing what a player would see after each step.</summary>
public static class Program
{
    static Level level;

    public static void Main()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name != "2kgRace") return;
            level = Level.Race();
            Engine.physicsStepped += () => level.Contacts();
        };
        SceneManager.LoadScene("2kgRace");
        Engine.Frame();

        Step(0.02f);
        Show("The race begins");
        for (int i = 0; i < 3; i++)
        {
            Wait(1);
            Show("Countdown");
        }
        Wait(1);
        Show("The countdown clears and the timer runs");

        Flick(release: true);
        Show("A flick with the right button: the fish jumps");
        Wait(0.6f, () => Console.WriteLine($"    fish height {level.fish.transform.position.y:F2}"), 0.1f);
        Show("The fish lands on the scale");

        Push(() => Race.burgersFound == 1);
        Show("The fish swims on and eats the first burger");
        Push(() => Race.burgersFound == 2);
        Show("...and the second");

        Input.Tap(KeyCode.Escape);
        Show("Escape: paused");
        Wait(1);
        Show("A second later, still paused");
        Input.Tap(KeyCode.Escape);
        Show("Escape again: resumed");

        Turn();
        Show("The fish turns around");
        Push(() => level.fish.transform.position.z < 8.5f);
        Wait(1);
        Flick(release: true);
        Wait(0.8f);
        Show("Back to the scale with both burgers: a jump onto it");
    }

    static void Step(float seconds) => Engine.Frame(seconds);

    static void Wait(float seconds, Action each = null, float every = float.MaxValue)
    {
        float next = every;
        for (float t = 0; t < seconds - 1e-4f; t += 0.02f)
        {
            Step(0.02f);
            if (t + 0.02f >= next - 1e-4f) { each?.Invoke(); next += every; }
        }
    }

    /// <summary>A fast leftward swipe with the right button held; it ends on release or when the mouse stops.</summary>
    static void Flick(bool release)
    {
        Input.SetMouseButton(1, true);
        Input.SetAxis("Mouse X", -20);
        Wait(0.08f);
        Input.SetAxis("Mouse X", 0);
        if (!release) Wait(0.1f);
        Input.SetMouseButton(1, false);
        Step(0.02f);
    }

    /// <summary>Moving the mouse sideways pushes the fish forward, until the goal is reached.</summary>
    static void Push(Func<bool> goal)
    {
        Input.SetAxis("Mouse X", -1);
        for (int i = 0; i < 1000 && !goal(); i++) Step(0.02f);
        Input.SetAxis("Mouse X", 0);
    }

    /// <summary>The left button held while the mouse moves turns the fish around.</summary>
    static void Turn()
    {
        Input.SetMouseButton(0, true);
        Input.SetAxis("Mouse X", 9);
        Wait(0.2f);
        Input.SetAxis("Mouse X", 0);
        Input.SetMouseButton(0, false);
        Step(0.02f);
    }

    static void Show(string what)
    {
        var p = level.fish.transform.position;
        Console.WriteLine($"== {what} (t={Time.time:F2}s)");
        Console.WriteLine($"   countdown \"{level.race.countdownText.text}\" | {level.race.timerText.text} | {level.race.burgersFoundText.text}");
        Console.WriteLine($"   alert \"{level.alert.text}\" | fish at ({p.x:F1}, {p.y:F2}, {p.z:F1})"
            + (level.pause.pauseMenu.activeSelf ? " | PAUSE MENU" : "")
            + (level.scale.winScreen.activeSelf && level.scale.winCam.activeSelf ? $" | WIN SCREEN {level.winTime.text}" : ""));
        foreach (var source in new[] { level.flick.audioSource, level.sound.audioSource })
        {
            if (source.played.Count > 0) Console.WriteLine($"   sound: {string.Join(", ", source.played.ConvertAll(c => c?.name ?? "burger"))}");
            source.played.Clear();
        }
    }
}
