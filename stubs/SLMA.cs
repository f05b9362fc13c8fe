// Small working replacement for the SLMA modding library, written from this plug-in's callers:
// SLMALoader.SDic holds the game's content by kind and name, MyPool clones objects into an
// inactive pool and registers them, s.DeepCopyOf copies a component's settings onto another.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DM;
using Landfall.TABS;
using UnityEngine;

public class SLMALoader
{
    static SLMALoader instance;
    public static Dictionary<string, Dictionary<string, Object>> SDic;

    public static SLMALoader GetInstance()
    {
        if (instance != null)
            return instance;
        IEnumerable<GameObject> items = ContentDatabase.Instance().LandfallContentDatabase.items.Values;
        SDic = new Dictionary<string, Dictionary<string, Object>>
        {
            ["clothes"] = ByName(items.Where(i => i.GetComponent<PropItem>())),
            ["moves"] = ByName(items.Where(i => i.GetComponent<SpecialAbility>())),
            ["weapons"] = ByName(items.Where(i => i.GetComponent<WeaponItem>())),
            ["materials"] = ByName(Resources.FindObjectsOfTypeAll(typeof(Material))),
        };
        return instance = new SLMALoader();
    }

    static Dictionary<string, Object> ByName(IEnumerable<Object> objects)
    {
        var byName = new Dictionary<string, Object>();
        foreach (Object obj in objects)
            byName.TryAdd(obj.name, obj);
        return byName;
    }
}

namespace SLMA
{
    public static class s
    {
        /// <summary>Copies the fields that the component's own and game base types declare.</summary>
        public static T DeepCopyOf<T>(T target, T source) where T : Component
        {
            for (System.Type type = target.GetType(); type.Namespace != "UnityEngine"; type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(target, field.GetValue(source));
            return target;
        }
    }
}

namespace SLMA.UPool
{
    public static class MyPool
    {
        static GameObject root;
        static readonly Dictionary<string, GameObject> pool = new Dictionary<string, GameObject>();

        public static GameObject AddObject(string key, GameObject obj, bool rename, HideFlags flags, Sprite icon, int id, bool addToDatabase)
        {
            if (!root)
            {
                root = new GameObject("SLMA_Pool");
                root.SetActive(false);
            }
            GameObject copy = Object.Instantiate(obj, root.transform);
            if (rename)
                copy.name = key;
            copy.hideFlags = flags;
            pool[key] = copy;
            if (addToDatabase)
                ContentDatabase.Instance().LandfallContentDatabase.AddItem(id, copy, icon);
            return copy;
        }

        public static GameObject GetObject(string key) => pool.TryGetValue(key, out GameObject obj) ? obj : null;
    }
}
