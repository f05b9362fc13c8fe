// The host's part: loads TechnicalItems.dll as BepInEx does, starts the game, spawns one unit that
// wears the named content with an enemy as its target, steps a few frames and prints its tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using DM;
using Landfall.TABS;
using UnityEngine;

var names = new List<string>();
float distance = 10f, health = 100f;
// --distance and --health each take the next argument as an invariant-culture float, so "12.5"
// parses the same under any locale; every other argument is a content name.
for (int i = 0; i < args.Length; i++)
{
    if (args[i] == "--distance")
        distance = float.Parse(args[++i], CultureInfo.InvariantCulture);
    else if (args[i] == "--health")
        health = float.Parse(args[++i], CultureInfo.InvariantCulture);
    else
        names.Add(args[i]);
}

// The plug-in's Awake runs inside AddComponent, before Game.Start builds the content. Its Start
// and first Updates come only in the three Steps that follow.
PluginLoader.Load(Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "TechnicalItems.dll")));
Game.Start();
for (int frame = 0; frame < 3; frame++)
    GameLoop.Step();

// The check runs after those frames, so names the plug-in has put in the database by then count as
// known. Any unknown name exits with 1 before a unit spawns.
string[] unknown = names.Where(n => ContentDatabase.Instance().LandfallContentDatabase.GetItem(n) == null).ToArray();
foreach (string name in unknown)
    Console.Error.WriteLine($"Not in the content database: {name}");
if (unknown.Length > 0)
    return 1;

Unit unit = Game.SpawnBattle(names, distance, health);
// These Steps run the new units' Start and Update, and Update fills distanceToTarget before
// printing.
for (int frame = 0; frame < 3; frame++)
    GameLoop.Step();
Print(unit.transform, "");
return 0;

static void Print(Transform transform, string parentPath)
{
    GameObject gameObject = transform.gameObject;
    string path = parentPath + "/" + gameObject.name;
    Console.WriteLine($"{path} [{(gameObject.activeSelf ? "active" : "inactive")}] position {transform.position} scale {transform.localScale}");
    // GetComponentsInChildren also returns descendants' components, so only this object's own are
    // kept. Transform is skipped because its position and scale are already printed.
    foreach (Component component in transform.GetComponentsInChildren<Component>().Where(c => c.gameObject == gameObject && !(c is Transform)))
    {
        IEnumerable<string> fields = component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
            .Select(f => $"{f.Name}={Format(f.GetValue(component))}");
        Console.WriteLine($"    {component.GetType().Name} {string.Join(", ", fields)}");
    }
    for (int i = 0; i < transform.childCount; i++)
        Print(transform.GetChild(i), path);
}

static string Format(object value)
{
    // Order matters: strings and Unity objects come before IEnumerable, so a string isn't printed
    // as chars. Value types print by ToString and other classes as their public fields, e.g.
    // {delay=0, conditions=[...]}.
    switch (value)
    {
        case null:
            return "null";
        case UnityEngine.Object obj:
            return !obj ? "null" : obj is Component component ? component.gameObject.name : obj.name;
        case float number:
            return number.ToString(CultureInfo.InvariantCulture);
        case string text:
            return text;
        case IEnumerable items:
            return "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]";
        default:
            Type type = value.GetType();
            if (!type.IsClass)
                return value.ToString();
            return "{" + string.Join(", ", type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => $"{f.Name}={Format(f.GetValue(value))}")) + "}";
    }
}
