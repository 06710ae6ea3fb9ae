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

        Engine.Frame();
        Show("The race begins");
        for (int i = 0; i < 3; i++)
        {
            Engine.Run(1);
            Show("Countdown");
        }
        Engine.Run(1);
        Show("The countdown clears and the timer runs");

        Flick();
        Show("A flick with the right button: the fish jumps");
        for (int i = 0; i < 6; i++)
        {
            Engine.Run(0.1f);
            Console.WriteLine($"    fish height {level.fish.transform.position.y:F2}");
        }
        Show("The fish lands on the scale");

        Push(() => Race.burgersFound == 1);
        Show("The fish swims on and eats the first burger");
        Push(() => Race.burgersFound == 2);
        Show("...and the second");

        Input.Tap(KeyCode.Escape);
        Show("Escape: paused");
        Engine.Run(1);
        Show("A second later, still paused");
        Input.Tap(KeyCode.Escape);
        Show("Escape again: resumed");

        Turn();
        Show("The fish turns around");
        Push(() => level.fish.transform.position.z < 8.5f);
        Engine.Run(1);
        Flick();
        Engine.Run(0.8f);
        Show("Back to the scale with both burgers: a jump onto it");
    }

    /// <summary>A fast leftward swipe with the right button held, ended by the release.</summary>
    static void Flick()
    {
        Input.SetMouseButton(1, true);
        Input.SetAxis("Mouse X", -20);
        Engine.Run(0.08f);
        Input.SetAxis("Mouse X", 0);
        Input.SetMouseButton(1, false);
        Engine.Frame();
    }

    /// <summary>Moving the mouse sideways pushes the fish forward, until the goal is reached.</summary>
    static void Push(Func<bool> goal)
    {
        Input.SetAxis("Mouse X", -1);
        for (int i = 0; i < 1000 && !goal(); i++) Engine.Frame();
        Input.SetAxis("Mouse X", 0);
    }

    /// <summary>The left button held while the mouse moves turns the fish around.</summary>
    static void Turn()
    {
        Input.SetMouseButton(0, true);
        Input.SetAxis("Mouse X", 9);
        Engine.Run(0.2f);
        Input.SetAxis("Mouse X", 0);
        Input.SetMouseButton(0, false);
        Engine.Frame();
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
