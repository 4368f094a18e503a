// Test base: each test starts in a fresh world - an empty data folder, the engine reset, and the game's
// static state (singletons, CommonState) as it was when the program started.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using SelvaTec.Common;
using SelvaTec.Director;
using SelvaTec.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    static Dictionary<FieldInfo, object> start;
    readonly string dataDir;
    readonly TextWriter console = Console.Out;
    readonly CultureInfo culture = CultureInfo.CurrentUICulture;

    /// <summary>What the program has written to the console during this test.</summary>
    protected readonly StringWriter Logged = new StringWriter();

    protected GameTest()
    {
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture; // a device in English, whatever this machine's language
        dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        FrameLoop.Reset(true);
        if (start == null) start = Statics();
        Restart();
        Console.SetOut(Logged);
    }

    /// <summary>The game's statics back to what they were at the program's start (saved data stays).</summary>
    protected static void Restart()
    {
        foreach (var kv in start) kv.Key.SetValue(null, kv.Value);
        // The device's language, which the game reads at start.
        CommonLanguage.Language = (CommonData.Language)typeof(CommonLanguage)
            .GetMethod("DeviceLanguage", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
    }

    static Dictionary<FieldInfo, object> Statics()
    {
        var d = new Dictionary<FieldInfo, object>();
        foreach (Type t in typeof(CommonState).Assembly.GetTypes())
        {
            if (t.ContainsGenericParameters) continue;
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) d[f] = f.GetValue(null);
        }
        return d;
    }

    /// <summary>Starts the program at a scene, as `dotnet run --project play scene` does.</summary>
    protected static void StartAt(string scene) => Play.Host.Start(scene);

    /// <summary>A new run of the program at a scene: only the saved data is left of the last one.</summary>
    protected static void NewRun(string scene)
    {
        FrameLoop.Reset();
        Restart();
        StartAt(scene);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string c in commands) Play.Host.Run(c);
    }

    protected static GameObject Find(string path) => GameObject.Find(path);

    protected static T Get<T>(string path) where T : Component => GameObject.Find(path).GetComponent<T>();

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static GameDirector D => UnityEngine.Object.FindObjectOfType<GameDirector>();

    protected static CommonData.GAME_STATE State => CommonState.PlayState;

    protected static string Say(CommonLanguage.WORD w) => CommonLanguage.Instance.Message(w);

    /// <summary>The player data as saved.</summary>
    protected static PlayerData Saved => JsonUtility.FromJson<PlayerData>(PlayerPrefs.GetString("PLAYER_DATA"));

    /// <summary>A file in the data folder (the cloud plug-in's records).</summary>
    protected string DataFile(string name) => Path.Combine(dataDir, name);

    public void Dispose()
    {
        Console.SetOut(console);
        CultureInfo.CurrentUICulture = culture;
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
        Assert.Empty(FrameLoop.Exceptions);
    }
}
