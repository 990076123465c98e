/*
 * Builds each test's starting point on a freshly reset Host. It finds the repository root from the
 * test binary's folder, sets the platform and language, writes the SDK switches file into
 * persistent data, and starts a scene from src/Assets. The assembly attribute runs tests one at a
 * time, because Host, GameData.instance and PlayerPrefs are shared by all tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does, on a fresh host, and finds what the tests look at.
static class Play
{
    public static readonly string Root = FindRoot();

    static string FindRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "src", "Assets"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        return dir;
    }

    public static void Start(string scene, string scenes = "example/scenes", RuntimePlatform platform = RuntimePlatform.LinuxPlayer,
        SystemLanguage language = SystemLanguage.English, params string[] switches)
    {
        Host.Reset();
        Host.Platform = platform;
        Host.Language = language;
        Directory.CreateDirectory(Host.PersistentDataPath);
        // Each switch becomes a "name=on" line. With no switches the file is written empty, so no
        // earlier switches remain.
        File.WriteAllLines(Path.Combine(Host.PersistentDataPath, "sdk_switches.txt"), switches.Select(s => s + "=on"));
        Host.Start(Path.Combine(Root, "src", "Assets"), Path.Combine(Root, scenes), scene);
    }

    // From the splash to the start menu.
    public static void ToStartMenu(RuntimePlatform platform = RuntimePlatform.LinuxPlayer, SystemLanguage language = SystemLanguage.English, params string[] switches)
    {
        Start("start", "example/scenes", platform, language, switches);
        // Six seconds of simulated time carry the game from the splash to the start menu.
        Host.Wait(6);
    }

    public static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        // GameObject.Find sees only active objects, so an inactive or missing path fails the test
        // with that path in the message.
        Assert.True(go != null, "no active object " + path);
        return go;
    }

    public static T Get<T>(string path) { return Find(path).GetComponent<T>(); }

    public static bool Logged(string line) { return Host.Log.Contains(line); }

    /// <summary>
    /// Unlike Find, this returns false instead of failing, so tests can assert that a page has
    /// closed.
    /// </summary>
    public static bool Active(string path) { return GameObject.Find(path) != null; }

    // A mouse press and release at a screen point.
    public static void Tap(Vector2 at)
    {
        // Frames after the press and after the release let the game see them as two separate
        // inputs.
        Host.Press(at);
        Host.Frame();
        Host.Release();
        Host.Frame();
    }
}
