using System;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean engine; helpers lay out objects and read the log.</summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Engine.Reset();
        PauseMenuManager.isPaused = PauseMenuManager.isWinScreen = false;
        Race.burgersFound = 0;
        Console.SetOut(log);
    }

    public void Dispose() => Console.SetOut(console);

    protected string Log => log.ToString();

    protected static T Make<T>(string name = null) where T : Component, new() => new GameObject(name ?? typeof(T).Name).AddComponent<T>();

    protected static TextMeshProUGUI Text() => Make<TextMeshProUGUI>();

    /// <summary>Reads or writes a private field of a script, as the inspector would set it.</summary>
    protected static object Get(object o, string field) => Field(o, field).GetValue(o);
    protected static void Set(object o, string field, object value) => Field(o, field).SetValue(o, value);
    static FieldInfo Field(object o, string field) => o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    protected static void Hit(Component target, GameObject other, Vector3 impulse = default, string message = "OnCollisionEnter") =>
        target.gameObject.SendMessage(message, new Collision(other, impulse));
}
