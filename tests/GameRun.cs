/*
 * Shared harness for the game tests: boots GameScene through EngineHost with resources and scenes
 * from src, routes engine log lines into Log, and offers helpers to wait in fixed frames, tap,
 * find objects and read labels. The assembly attribute turns off parallel runs because Save, Log
 * and the game's statics are shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game the way the host does: the engine stand-in loads GameScene from src/ with a fresh save folder.
static class GameRun
{
    /// <summary>
    /// Waits advance in steps of one thirtieth of a second.
    /// </summary>
    public const float Frame = 1f / 30f;
    /// <summary>
    /// Two directories above this source file's compile-time path.
    /// </summary>
    public static readonly string Root = FindRoot();
    public static string Save;
    public static List<string> Log = new List<string>();

    public static void Boot(string save = null, string resources = null)
    {
        Save = save ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Log.Clear();
        EngineHost.Log = Log.Add;
        PromoServer.Install();
        EngineHost.Init(resources ?? Path.Combine(Root, "src", "Resources"), Path.Combine(Root, "src", "Scenes"), Save, 1600, 900);
        EngineHost.LoadScene("GameScene");
        Wait(4f);   // the quests are built and made live one a frame
    }

    public static void Wait(float seconds) { EngineHost.Wait(seconds, Frame); }

    public static void Tap(string name) { EngineHost.Tap(Find(name)); Wait(0.2f); }

    public static GameObject Find(string name)
    {
        // Throws rather than returning null, so a missing object fails at the lookup.
        return EngineHost.FindAny(name) ?? throw new ArgumentException("no object " + name);
    }

    public static bool Shown(string name) { return Find(name).activeInHierarchy; }

    public static string Text(string name) { return Find(name).GetComponent<UILabel>().text; }

    /// <summary>
    /// An empty string means no logged line started with Error:.
    /// </summary>
    public static string Errors() { return string.Join("\n", Log.FindAll(l => l.StartsWith("Error:"))); }

    static string FindRoot([CallerFilePath] string file = "")
    {
        return Path.GetDirectoryName(Path.GetDirectoryName(file));
    }
}
