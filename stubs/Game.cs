// Stand-in for the battle game that loads this plug-in: not the game, only the types and members
// the plug-in calls, as plain data with the least behaviour that lets it run, written from the
// plug-in's callers. Game.Start makes the scene: the stock content the plug-in names, the content
// database and the service locator with its services.
using System;
using System.Collections.Generic;
using System.Linq;
using DM;
using Landfall.TABS.UnitEditor;
using UnityEngine;

namespace Landfall.TABS
{
    public class Unit : MonoBehaviour
    {
        public UnitData data;
        public UnitAPI api = new UnitAPI();
        public UnitBlueprint unitBlueprint;
        public HoldingHandler holdingHandler;
        public float m_PreferedDistance;
        public int attackCount;
        public Rigidbody attackTarget;
        public bool healthBarActive = true;
        public WeaponHandler WeaponHandler => data.weaponHandler;

        public void Attack(Vector3 position, Rigidbody target, Vector3 direction)
        {
            attackCount++;
            attackTarget = target;
        }

        public void SetHealthBarActive(bool active) => healthBarActive = active;

        void Update()
        {
            if (data.targetData)
                data.distanceToTarget = Vector3.Distance(data.mainRig.position, data.targetData.mainRig.position);
        }
    }

    public class UnitAPI
    {
        public void UpdateECSValues() { }
    }

    public class UnitData : MonoBehaviour
    {
        public Unit unit;
        public UnitData targetData;
        public float distanceToTarget;
        public Rigidbody mainRig;
        public RigidbodyHolder allRigs;
        public WeaponHandler weaponHandler;
        public float maxHealth = 100f;
        public float health = 100f;
        public bool Dead;
    }

    public class RigidbodyHolder : MonoBehaviour
    {
        public Rigidbody[] AllRigs;
    }

    public class Weapon : MonoBehaviour
    {
        public float maxRange;
    }

    public class RangeWeapon : Weapon
    {
        public GameObject ObjectToSpawn;
        public UnitBlueprint unitToSpawn;
    }

    public class MeleeWeapon : Weapon
    {
        public AttackEffect[] attackEffects = new AttackEffect[0];
    }

    public class AttackEffect : MonoBehaviour { }
    public class BlinkDagger : AttackEffect { }
    public class MeleeWeaponDissarm : MonoBehaviour { }

    public class WeaponForceAnimation : AttackEffect
    {
        public float force;
        public Vector3 direction;
    }

    public class WeaponHandler : MonoBehaviour
    {
        public Weapon rightWeapon;
        public Weapon leftWeapon;

        public void SetWeapon(Weapon weapon, HoldingHandler.HandType hand)
        {
            if (hand == HoldingHandler.HandType.RightHand)
                rightWeapon = weapon;
            else
                leftWeapon = weapon;
        }
    }

    public class Holdable : MonoBehaviour { }

    public class HoldingHandler : MonoBehaviour
    {
        public enum HandActivity { Idle, HoldingObject }
        public enum HandType { RightHand, LeftHand }

        public Holdable rightObject;
        public Holdable leftObject;
        public HandActivity rightHandActivity;
        public HandActivity leftHandActivity;

        public void LetGoOfWeapon(GameObject weapon)
        {
            if (rightObject && rightObject.gameObject == weapon)
            {
                rightObject = null;
                rightHandActivity = HandActivity.Idle;
            }
            if (leftObject && leftObject.gameObject == weapon)
            {
                leftObject = null;
                leftHandActivity = HandActivity.Idle;
            }
        }

        // A grabbed object goes into every free hand.
        public void GrabObject(Holdable holdable, bool grabNow, bool useHapticPulse, Action onGrabbed)
        {
            if (!rightObject)
            {
                rightObject = holdable;
                rightHandActivity = HandActivity.HoldingObject;
            }
            if (!leftObject)
            {
                leftObject = holdable;
                leftHandActivity = HandActivity.HoldingObject;
            }
            onGrabbed();
        }
    }

    public class UnitSpawner : MonoBehaviour
    {
        public UnitBlueprint unitBlueprint;
        public UnitBlueprint rangedUnitBlueprint;
        public bool destroyroot = true;
        public bool transferHp = true;
        public bool switchIfRanged;

        public Unit Spawn() => unitBlueprint.Spawn(transform.position);
    }

    public class UnitDontWalkFor : MonoBehaviour
    {
        public float time;
        public float remaining;
        public void Go() => remaining = time;
    }

    public class RiderHolder : MonoBehaviour
    {
        public List<Unit> riders = new List<Unit>();
    }

    public class SpawnObject : MonoBehaviour
    {
        public GameObject objectToSpawn;
    }

    public class GooglyEye : MonoBehaviour
    {
        public enum EyeState { Open, Closed }
        public EyeState state;
        public void SetState(EyeState newState) => state = newState;
    }

    public class EyeSpawner : MonoBehaviour
    {
        public GameObject eyeObject;
        void Start() => Instantiate(eyeObject, transform.root);
    }

    public class ConditionalEvent : MonoBehaviour
    {
        public List<ConditionalEventInstance> events = new List<ConditionalEventInstance>();
    }

    [Serializable]
    public class ConditionalEventInstance
    {
        public float delay;
        public List<EventCondition> conditions = new List<EventCondition>();
    }

    [Serializable]
    public class EventCondition
    {
        public enum ConditionType { TargetDistance, OwnerHealth, UnitDistanceCount }
        public enum WhichRange { Enemy, Both }
        public enum RangeType { Distance, VisionRange }
        public enum ValueType { More, Less }

        public ConditionType conditionType;
        public WhichRange whichRange;
        public RangeType rangeType;
        public ValueType valueType;
        public bool onlyCountWhenUnitInRange = true;
        public bool alwaysResetCounter = true;
        public float cooldownRange;
        public float counter;
        public float value;
    }

    public class CharacterItem : MonoBehaviour { }
    public class PropItem : CharacterItem { }
    public class WeaponItem : CharacterItem { }
    public class SpecialAbility : CharacterItem { }
    public class PropItemData : MonoBehaviour { }

    public class ServiceLocator : MonoBehaviour
    {
        static readonly List<object> services = new List<object>();
        public static void AddService(object service) => services.Add(service);
        public static T GetService<T>() => services.OfType<T>().FirstOrDefault();
    }

    public interface ISaveLoaderService { }
    public class SaveLoaderService : ISaveLoaderService { }

    public static class SoundEffectVariations
    {
        public enum MaterialType { Nothing }
    }

    public class SoundPlayer
    {
        public readonly List<string> played = new List<string>();
        public void PlaySoundEffect(string effect, float volume, Vector3 position, SoundEffectVariations.MaterialType material, Transform parent, float pitchOffset) =>
            played.Add(effect);
    }

    public class LandfallContentDatabase
    {
        public readonly Dictionary<int, GameObject> items = new Dictionary<int, GameObject>();
        public readonly Dictionary<int, Sprite> icons = new Dictionary<int, Sprite>();

        public void AddItem(int id, GameObject item, Sprite icon)
        {
            items[id] = item;
            icons[id] = icon;
        }

        public GameObject GetItem(string name) => items.Values.FirstOrDefault(i => i.name == name);
    }

    /// <summary>The game's start: its stock content, its services and units spawned for a battle.</summary>
    public static class Game
    {
        static GameObject content;
        static UnitBlueprint plainUnit;

        public static void Start()
        {
            content = new GameObject("Content");
            content.SetActive(false);
            LandfallContentDatabase db = ContentDatabase.Instance().LandfallContentDatabase;
            Material skin = Mat("Skin", new Color(0.9f, 0.7f, 0.6f));
            Mat("Eye", new Color(1f, 1f, 1f));
            Mat("EyeBlack", new Color(0f, 0f, 0f));

            GameObject scarf = Item<PropItem>(db, 1, "Ancient_Scarf001");
            scarf.AddComponent<PropItemData>();
            Material cloth = Mat("ScarfCloth", new Color(0.8f, 0.1f, 0.1f));
            Skinned(scarf, "Scarf", cloth);
            Skinned(scarf, "Scarf_LOD1", cloth);

            GameObject eye = Child(content, "DarkPeasant_Eye");
            eye.AddComponent<GooglyEye>().state = GooglyEye.EyeState.Closed;
            Child(eye, "White").AddComponent<MeshRenderer>().material = Mat("DarkEyeWhite", new Color(0.6f, 0.6f, 0.6f));
            Child(eye, "Pupil").AddComponent<MeshRenderer>().material = Mat("DarkEyePupil", new Color(0.3f, 0f, 0f));
            Item<PropItem>(db, 2, "SpawnEyes_DarkPeasant").AddComponent<EyeSpawner>().eyeObject = eye;

            GameObject riderBase = UnitBase("Rider", content);
            var riderBlueprint = new UnitBlueprint { name = "Squire", unitBase = riderBase, objects = new string[0] };
            riderBase.GetComponent<Unit>().unitBlueprint = riderBlueprint;
            GameObject unitBase = UnitBase("Unit", content);
            GameObject rider = UnityEngine.Object.Instantiate(riderBase, unitBase.transform);
            rider.transform.localPosition = new Vector3(0f, 1f, 0f);
            unitBase.GetComponent<RiderHolder>().riders.Add(rider.GetComponent<Unit>());
            plainUnit = new UnitBlueprint { name = "Peasant", unitBase = unitBase, objects = new string[0] };

            Item<SpecialAbility>(db, 3, "Head_up");
            var bat = new UnitBlueprint { name = "Bat", unitBase = riderBase, objects = new string[0] };
            Transformation(db, 4, "Move_BatTransformation", null, bat);
            Transformation(db, 5, "Move_TimeNinjaTransform", "TimeNinja_Clock", bat);
            Transformation(db, 6, "Move_DarkkingTransform", "DarkKingSword", bat);
            GameObject bomb = Child(content, "Bomb");
            Child(Item<SpecialAbility>(db, 7, "Move_PirateQueen_Bombs"), "Throw").AddComponent<SpawnObject>().objectToSpawn = bomb;
            GameObject tornado = Child(Item<SpecialAbility>(db, 8, "Move_Sensei_Tornado"), "Tornado");
            tornado.AddComponent<SpawnObject>().objectToSpawn = Child(content, "Wind");
            Particles(tornado, Mat("Smoke", new Color(0.5f, 0.5f, 0.5f)), Mat("SmokeTrail", new Color(0.5f, 0.5f, 0.5f)));

            GameObject sword = Item<WeaponItem>(db, 9, "shogunSword");
            sword.AddComponent<Holdable>();
            MeleeWeapon melee = sword.AddComponent<MeleeWeapon>();
            melee.maxRange = 3f;
            WeaponForceAnimation dash = sword.AddComponent<WeaponForceAnimation>();
            dash.force = 30f;
            dash.direction = new Vector3(0f, 0f, 1f);
            melee.attackEffects = new AttackEffect[] { dash };
            Skinned(sword, "Blade", Mat("Steel", new Color(0.7f, 0.7f, 0.8f)));

            GameObject bow = Item<WeaponItem>(db, 10, "Bow");
            bow.AddComponent<Holdable>();
            RangeWeapon ranged = bow.AddComponent<RangeWeapon>();
            ranged.maxRange = 20f;
            ranged.unitToSpawn = riderBlueprint;
            ranged.ObjectToSpawn = Child(content, "Arrow");
            ranged.ObjectToSpawn.AddComponent<MeshRenderer>().material = Mat("ArrowPaint", new Color(0.2f, 0.8f, 0.2f));
            Particles(Child(bow, "Sparkle"), Mat("Sparkle", new Color(1f, 1f, 0f)), Mat("SparkleTrail", new Color(1f, 1f, 0f)));

            ServiceLocator.AddService(new SaveLoaderService());
            ServiceLocator.AddService(new SoundPlayer());
            new GameObject("ServiceLocator").AddComponent<ServiceLocator>();

            GameObject UnitBase(string name, GameObject parent)
            {
                GameObject root = Child(parent, name);
                Unit unit = root.AddComponent<Unit>();
                unit.data = root.AddComponent<UnitData>();
                unit.data.unit = unit;
                unit.holdingHandler = root.AddComponent<HoldingHandler>();
                unit.data.weaponHandler = root.AddComponent<WeaponHandler>();
                root.AddComponent<RiderHolder>();
                unit.data.allRigs = root.AddComponent<RigidbodyHolder>();
                unit.data.allRigs.AllRigs = new[] { "Hip", "Torso", "Head" }.Select(r => Child(root, r).AddComponent<Rigidbody>()).ToArray();
                unit.data.mainRig = unit.data.allRigs.AllRigs[0];
                SkinnedMeshRenderer body = Skinned(root, "Body", skin);
                body.materials = new[] { skin, skin };
                return root;
            }
        }

        /// <summary>Spawns a unit of the named content with an enemy as its target, distance away.</summary>
        public static Unit SpawnBattle(IEnumerable<string> names, float distance, float health)
        {
            Unit enemy = plainUnit.Spawn(new Vector3(0f, 0f, distance));
            var blueprint = new UnitBlueprint { name = "Custom", unitBase = plainUnit.unitBase, objects = names.ToArray() };
            Unit unit = blueprint.Spawn(Vector3.zero);
            unit.data.targetData = enemy.data;
            unit.data.health = health;
            return unit;
        }

        static Material Mat(string name, Color color) => new Material { name = name, color = color };

        static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }

        static GameObject Item<T>(LandfallContentDatabase db, int id, string name) where T : CharacterItem
        {
            GameObject item = Child(content, name);
            item.AddComponent<T>();
            db.AddItem(id, item, null);
            return item;
        }

        static SkinnedMeshRenderer Skinned(GameObject parent, string name, Material material)
        {
            SkinnedMeshRenderer renderer = Child(parent, name).AddComponent<SkinnedMeshRenderer>();
            renderer.sharedMesh = new Mesh { name = name };
            renderer.material = material;
            return renderer;
        }

        static void Particles(GameObject parent, Material material, Material trail)
        {
            parent.AddComponent<ParticleSystem>();
            ParticleSystemRenderer renderer = parent.AddComponent<ParticleSystemRenderer>();
            renderer.material = material;
            renderer.trailMaterial = trail;
        }

        static void Transformation(LandfallContentDatabase db, int id, string name, string part, UnitBlueprint blueprint)
        {
            GameObject move = Item<SpecialAbility>(db, id, name);
            UnitSpawner spawner = move.AddComponent<UnitSpawner>();
            spawner.unitBlueprint = blueprint;
            spawner.rangedUnitBlueprint = blueprint;
            var condition = new EventCondition { value = 5f };
            move.AddComponent<ConditionalEvent>().events.Add(new ConditionalEventInstance { conditions = { condition } });
            if (part != null)
                Child(move, part);
        }
    }
}

namespace Landfall.TABS.UnitEditor
{
    public class UnitBlueprint : UnityEngine.Object
    {
        public GameObject unitBase;
        public string[] objects;

        /// <summary>Weapons go to the hands, right then left; clothes and abilities are worn.</summary>
        public Unit Spawn(Vector3 position)
        {
            GameObject root = UnityEngine.Object.Instantiate(unitBase);
            root.transform.position = position;
            Unit unit = root.GetComponent<Unit>();
            unit.unitBlueprint = this;
            foreach (string name in objects)
            {
                GameObject item = UnityEngine.Object.Instantiate(ContentDatabase.Instance().LandfallContentDatabase.GetItem(name), root.transform);
                if (!item.GetComponent<WeaponItem>())
                    continue;
                if (!unit.holdingHandler.rightObject)
                {
                    unit.holdingHandler.rightObject = item.GetComponent<Holdable>();
                    unit.WeaponHandler.rightWeapon = item.GetComponent<Weapon>();
                }
                else
                {
                    unit.holdingHandler.leftObject = item.GetComponent<Holdable>();
                    unit.WeaponHandler.leftWeapon = item.GetComponent<Weapon>();
                }
            }
            return unit;
        }
    }
}

namespace DM
{
    public class ContentDatabase
    {
        static ContentDatabase instance;
        public Landfall.TABS.LandfallContentDatabase LandfallContentDatabase { get; } = new Landfall.TABS.LandfallContentDatabase();
        public static ContentDatabase Instance() => instance ??= new ContentDatabase();
    }
}
