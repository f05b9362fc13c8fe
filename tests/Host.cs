/*
 * Shared harness for all test classes: the static constructor loads the plug-in assembly, steps
 * frames, adds a ServiceLocator, notes whether SkinChanges was pooled before services existed, and
 * starts the game. All console output from that startup is kept in Log for LoadTests. Because the
 * tests share one world and the process-wide Console, parallel test runs are disabled.
 */
using System;
using System.IO;
using BepInEx;
using Landfall.TABS;
using TechnicalItems;
using UnityEngine;
using Xunit;
using MyPool = SLMA.UPool.MyPool;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The plug-in loaded once, as the stand-in BepInEx creates it, and the game started.</summary>
static class Host
{
    public static readonly string Log;
    public static bool RegisteredBeforeServices { get; private set; }

    static Host()
    {
        // Step(2) after each stage gives the plug-in frames to react before the next stage begins.
        Log = Capture(() =>
        {
            PluginLoader.Load(typeof(UManager).Assembly);
            Step(2);
            new GameObject("ServiceLocator").AddComponent<ServiceLocator>();
            Step(2);
            // This is read before Game.Start, after the ServiceLocator exists.
            RegisteredBeforeServices = MyPool.GetObject("SkinChanges") != null;
            Game.Start();
            Step(2);
        });
    }

    public static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            // The original writer is restored in finally, so a throwing action still leaves
            // console output going to its usual place.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
            GameLoop.Step();
    }

    /// <summary>Ends the previous test's battle, so its units no longer act.</summary>
    public static void ClearUnits()
    {
        // Only root units are destroyed, and riders nested under a unit go with their parent.
        foreach (Unit unit in Resources.FindObjectsOfTypeAll(typeof(Unit)))
            if (unit.transform.parent == null)
                UnityEngine.Object.Destroy(unit.gameObject);
    }

    /// <summary>The copy of the named content that a unit wears or holds.</summary>
    public static GameObject Worn(Unit unit, string name) => unit.transform.FindChild(name + "(Clone)").gameObject;

    public static GameObject Pooled(string key) => MyPool.GetObject(key);

    public static Unit Spawn(float distance, float health, params string[] names) => Game.SpawnBattle(names, distance, health);

    /// <summary>
    /// Defaults to a distance of 10 and a health of 100.
    /// </summary>
    public static Unit Spawn(params string[] names) => Spawn(10f, 100f, names);
}
