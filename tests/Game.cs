// Runs the program as the example joins it (its scenes, its commands), from a fresh state: the
// scripts' static fields as at a new start, an empty preferences file, and the console captured.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    static readonly string Prefs = Path.Combine(Path.GetTempPath(), "tests-playerprefs.json");
    public static StringWriter Log;
    static Dictionary<FieldInfo, object> initial;

    public static void Start(bool keepPrefs = false)
    {
        Player.Reset();
        if (initial == null)
        {
            var sdk = typeof(ADGUnityRectSDK).Assembly.GetTypes().Where(t => !(t.Namespace ?? "").StartsWith("UnityEngine") && !(t.Namespace ?? "").StartsWith("DG"));
            initial = typeof(createBlock).Assembly.GetTypes().Concat(sdk).Append(typeof(SavableSingleton<PlayData>))
                .Where(t => !t.IsGenericTypeDefinition)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral && (!f.IsInitOnly || f.GetValue(null) is IList))
                .ToDictionary(f => f, f => f.GetValue(null) is IList list ? new ArrayList(list) : f.GetValue(null));
        }
        foreach (var (field, value) in initial)
        {
            if (field.GetValue(null) is IList now && value is ArrayList items)
            {
                if (!now.IsFixedSize) now.Clear();
                for (int i = 0; i < items.Count; i++)
                    if (now.IsFixedSize) now[i] = items[i];
                    else now.Add(items[i]);
            }
            else field.SetValue(null, value);
        }
        PlayerPrefs.FilePath = Prefs;
        if (!keepPrefs) File.Delete(Prefs);
        PlayerPrefs.Reload();
        Log = new StringWriter();
        Console.SetOut(Log);
        Host.Start();
    }

    public static void Run(params string[] lines)
    {
        foreach (string line in lines) Host.Run(line);
    }

    public static string Scene => SceneManager.GetActiveScene().name;

    public static T Get<T>(string name) where T : class => GameObject.Find(name)?.GetComponent<T>();

    // A world point seen by the game's camera (size 5 at the origin), in screen pixels.
    public static string At(float x, float y) => $"{540 + x * 192} {960 + y * 192}";

    public static string Slot(int slot) => At(new[] { -2f, -0.66f, 0.7f, 2f }[slot % 4], slot < 4 ? -2.5f : -3.5f);

    public static void ToTitle()
    {
        Start();
        Run("wait 2");
    }

    public static void ToStage(int level, int stage)
    {
        ToTitle();
        Run("click StartButton", "click LevelButton" + level, "wait 0.1", "click button" + stage, "wait 1.5");
    }

    public static void Tap(int slot) => Run("press " + Slot(slot), "release " + Slot(slot), "wait 0.1");

    // Drags a tray block till it hangs over (x, y) in world units and lets it go.
    public static void Drop(int slot, float x, float y)
    {
        string to = At(x, y - 342.857f / 192);
        Run("press " + Slot(slot), "move " + to, "wait 0.1", "release " + to, "wait 1.5");
    }

    // Stage 1 of level 1: the two tray blocks onto the foundation at positions 8 and 7.
    public static void ClearFirstStage()
    {
        Drop(0, 0, 2);
        Drop(1, -1.12f, 2);
        Run("wait 4");
    }
}
