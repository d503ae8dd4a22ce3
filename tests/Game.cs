/*
 * Gives each test a fresh game that starts the way the start program does. The first construction
 * snapshots the static fields that are neither constant nor readonly, on the game assembly's types
 * that are not open generic and not compiler-generated. Each construction then restores those
 * fields and empties any list or dictionary they hold. Next it points player prefs at a temp file
 * holding the given text, captures console output, builds the scene and runs one 1/60 s frame.
 * After that, commands go through Run, and Dispose restores the console and deletes the file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the start program does, from a clean state and no saved progress, and runs
// typed commands through it.
public sealed class Game : IDisposable
{
    /// <summary>
    /// Reset point for every game, filled only once, at the first construction in the process.
    /// </summary>
    static Dictionary<FieldInfo, object> initial;
    /// <summary>
    /// Temp file created per game; Dispose deletes it.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();
    /// <summary>
    /// Kept so Dispose can put the real console back after output is captured.
    /// </summary>
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    public Game(string savedPrefs = "")
    {
        IEnumerable<FieldInfo> statics = typeof(Scene).Assembly.GetTypes()
            .Where(t => !t.ContainsGenericParameters && t.GetCustomAttribute<CompilerGeneratedAttribute>() == null)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly);
        // The lazy query above is only enumerated here, so later games skip the reflection scan.
        if (initial == null) initial = statics.ToDictionary(f => f, f => f.GetValue(null));
        foreach (var pair in initial)
        {
            // The same collection object is put back, so it is also cleared; items it held when
            // the snapshot was taken are dropped as well.
            pair.Key.SetValue(null, pair.Value);
            (pair.Value as IList)?.Clear();
            (pair.Value as IDictionary)?.Clear();
        }
        // Written before PlayerPrefs is pointed at it and before the scene is built.
        File.WriteAllText(prefs, savedPrefs);
        PlayerPrefs.path = prefs;
        // Everything printed from here on goes to output, where Run and Output read it.
        Console.SetOut(output);
        Scene.Build();
        // One frame runs so the scene has updated once before any command is sent.
        Engine.Frame(1f / 60);
    }

    // A new game with that level's mission started.
    public static Game Mission(int level)
    {
        var game = new Game();
        game.Run("tap LevelButton" + level, "tap Start");
        return game;
    }

    // Puts the helicopter at a spot, still and level, engine on at the power that hovers.
    public void Hover(Vector3 position, float heading = 0)
    {
        // The slider is moved by command as a player would, then the power, place, heading and
        // velocity are set directly.
        Run("slide RotorPower 0.12");
        Helicopter.main.engine = true;
        Helicopter.main.SetPower(0.12f, true);
        Helicopter.main.transform.position = position;
        Helicopter.main.transform.rotation = Quaternion.Euler(0, heading, 0);
        Helicopter.main.rigidbody.velocity = Vector3.zero;
    }

    public string Output { get { return output.ToString(); } }

    public string Run(params string[] lines)
    {
        // Only text printed by these lines is returned: with 20 characters already captured,
        // output from index 20 on.
        int start = output.GetStringBuilder().Length;
        foreach (string line in lines) Commands.Run(line);
        return output.ToString().Substring(start);
    }

    public static GameObject Find(string name)
    {
        return Commands.Find(name, true);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }
}
