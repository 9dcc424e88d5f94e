using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads a scene that the start builds and plays it a frame at a time, as typed input does.
/// </summary>
public abstract class Play
{
    protected Play(int scene = 1)
    {
        Frames(1);
        Time.timeScale = 1f;
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Frames(1);
    }

    protected static void Frames(int count, params KeyCode[] keys) => Frames(count, default, keys);

    protected static void Frames(int count, Vector2 mouse, params KeyCode[] keys)
    {
        for (int i = 0; i < count; i++)
        {
            PlayerLoop.RunFrame(keys, mouse, 0f);
        }
    }

    // Turns the view by degrees in one frame: right and down are positive, at the scene's look speed 2.
    protected static void Look(float yaw, float pitch, params KeyCode[] keys) => Frames(1, new Vector2(yaw / 2f, -pitch / 2f), keys);

    protected static GameObject Find(string name) => Scenes.Find(name);

    protected static T Get<T>(string name) => Find(name).GetComponent<T>();

    protected static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

    // Sends a body at a target as if it had been thrown there, and lets it land.
    protected static void Launch(string body, Vector3 from, Vector3 velocity, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            var rb = Get<Rigidbody>(body);
            rb.position = from;
            rb.linearVelocity = velocity;
            Frames(30);
        }
    }

    // What the frames print: the stand-in logs a script's exception there, as Unity's console would.
    protected static string Logged(Action play)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            play();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    protected static void GrabCrate()
    {
        Look(45f, 42f);
        Frames(30, KeyCode.E);
    }
}
