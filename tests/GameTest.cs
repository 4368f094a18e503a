// Test base: each test starts in a fresh world - an empty data folder, the engine reset, and the game's
// static state (singletons, CommonState) as it was when the program started.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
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
        if (start == null) start = Statics(true);
        Restart();
        FrameLoop.Exceptions.Clear();
        Console.SetOut(Logged);
    }

    /// <summary>As a new run of the program: the game's statics back to their start (saved data stays).</summary>
    protected static void Restart()
    {
        foreach (var kv in start) kv.Key.SetValue(null, kv.Value);
        // The device's language, which the game reads at start.
        SelvaTec.Common.CommonLanguage.Language = (SelvaTec.Common.CommonData.Language)typeof(SelvaTec.Common.CommonLanguage)
            .GetMethod("DeviceLanguage", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
    }

    static Dictionary<FieldInfo, object> Statics(bool init)
    {
        var d = new Dictionary<FieldInfo, object>();
        foreach (Type t in typeof(SelvaTec.Common.CommonState).Assembly.GetTypes())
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

    protected static void Run(params string[] commands)
    {
        foreach (string c in commands) Play.Host.Run(c);
    }

    protected static GameObject Find(string path) => GameObject.Find(path);

    protected static T Get<T>(string path) where T : Component => GameObject.Find(path).GetComponent<T>();

    public void Dispose()
    {
        Console.SetOut(console);
        CultureInfo.CurrentUICulture = culture;
        Assert.Empty(FrameLoop.Exceptions);
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }
}
