// Stand-in for the BepInEx mod loader: the plug-in attribute, the plug-in base class and the
// loader's part that creates each plug-in of an assembly on a new GameObject.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID { get; }
        public string Name { get; }
        public string Version { get; }
        public BepInPlugin(string guid, string name, string version)
        {
            GUID = guid;
            Name = name;
            Version = version;
        }
    }

    public class BaseUnityPlugin : MonoBehaviour { }

    public static class PluginLoader
    {
        public static List<BaseUnityPlugin> Load(Assembly assembly)
        {
            var plugins = new List<BaseUnityPlugin>();
            foreach (Type type in assembly.GetTypes())
                if (typeof(BaseUnityPlugin).IsAssignableFrom(type) && type.GetCustomAttribute<BepInPlugin>() is BepInPlugin info)
                    plugins.Add((BaseUnityPlugin)new GameObject(info.Name).AddComponent(type));
            return plugins;
        }
    }
}
