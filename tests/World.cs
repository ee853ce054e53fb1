using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The tests share the engine's and NetworkManager's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine, server and NetworkManager for each test, driven as the example drives them.</summary>
public static class World
{
    public static StringWriter Log = new StringWriter();

    public static void Fresh(string scene = null)
    {
        Console.SetError(Log = new StringWriter());
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        GameServer.Instance = new GameServer();
        foreach (var field in typeof(NetworkManager).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        {
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        }
        if (scene == null) return;
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Frames(1);
    }

    public static void Frames(int count)
    {
        for (var i = 0; i < count; i++) Program.Frame();
    }

    /// <summary>A typed command, then a frame for the scripts to answer it.</summary>
    public static string Type(string line)
    {
        var output = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(output);
        try { Program.Command(line); Frames(1); }
        finally { Console.SetOut(stdout); }
        return output.ToString();
    }

    public static T Find<T>(string name, int n = 1) where T : Component => Program.Find<T>(name + "#" + n);

    public static string Text(string name, int n = 1) => Find<UnityEngine.UI.Text>(name, n)?.text;

    public static void NoErrors() => Assert.DoesNotContain("Error:", Log.ToString());
}
