using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ControlFreak2;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh run of the game would: the game's statics back at their first
/// values, the engine's clock and input cleared, and its own saved-progress file.
/// </summary>
public abstract class game_test : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
    protected readonly List<string> shown = new List<string>();

    /// <summary>The game's static fields as a new run finds them, read before any test changes them.</summary>
    static readonly Dictionary<FieldInfo, object> first_values = typeof(menu_ui).Assembly.GetTypes()
        .Where(t => !t.Name.Contains('<'))
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .ToDictionary(f => f, f => f.GetValue(null));

    protected game_test()
    {
        foreach (var (field, value) in first_values) field.SetValue(null, value);
        Time.time = 0;
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f;
        CF2Input.held.Clear();
        CF2Input.axes.Clear();
        Application.quit = false;
        QualitySettings.SetQualityLevel(2);
        UnityEngine.Random.InitState(7);
        Application.shown = shown.Add;
        PlayerPrefs.Use(prefs);
    }

    /// <summary>Starts the program on this test's saved progress, as the README's command does.</summary>
    protected void start() => host.start(prefs);

    /// <summary>Starts the program and a level from the menu, the first-run panels already passed.</summary>
    protected void start_level(int season, int level, int waves, bool tutorial_seen = true)
    {
        PlayerPrefs.SetInt("active gh", 1);
        if (tutorial_seen) PlayerPrefs.SetInt("help", 2);
        PlayerPrefs.Save();
        start();
        run("press menu_ui.level " + level, "press menu_ui.wave " + waves, "press menu_ui.unlock " + (level + 1),
            "press menu_ui.seasson " + season);
    }

    /// <summary>Runs frames until done holds, failing after seconds of game time.</summary>
    protected static void until(Func<bool> done, float seconds = 60)
    {
        for (float t = 0; !done(); t += host.frame)
        {
            Assert.True(t < seconds, "timed out");
            Engine.Step(host.frame);
        }
    }

    protected static void run(params string[] commands)
    {
        foreach (string c in commands) host.run(c);
    }

    protected static T find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static th_player player => find<th_player>();

    protected static bool active(string name) => Engine.objects.Any(o => o.name == name && o.activeInHierarchy);

    protected static GameObject named(string name) => Engine.objects.First(o => o.name == name);

    /// <summary>How many coroutines that owner started are still running.</summary>
    protected static int coroutines(MonoBehaviour owner) =>
        ((System.Collections.IList)typeof(Engine).GetField("routines", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
        .Cast<object>().Count(r => r.GetType().GetField("owner").GetValue(r) == owner);

    public void Dispose() => File.Delete(prefs);
}
