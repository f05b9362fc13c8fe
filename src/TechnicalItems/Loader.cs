/*
 * Startup code for a BepInEx plugin and a set of unit behaviours. The Loader coroutine waits until
 * the game's service locator and save loader service exist. It then initialises SLMALoader and
 * UManager, applies every Harmony patch in the assembly, and passes each loaded GameObject that
 * carries a SpecialAbility or PropItem to UManager. Each MonoBehaviour below finds its Unit by
 * searching from its transform root, then changes that unit's weapons, rider, effects, health bar
 * or eyes. Most of them act once in Start. AdaptiveBurst, AdaptiveThrow, NeverShowHealthBar,
 * EyeKeepOpened, TransferHPEnable and the two swap classes repeat their work every frame in
 * Update.
 */
using BepInEx;
using DM;
using HarmonyLib;
using Landfall.TABS;
using Landfall.TABS.UnitEditor;
using System;
using System.Collections;
using System.Collections.Generic;
using TechnicalItems;
using UnityEngine;

namespace TechnicalItems
{
    /// <summary>
    /// BepInEx reads this attribute to register the plugin under the given GUID and display name
    /// before it creates the component and calls Awake.
    /// </summary>
    [BepInPlugin("CaltaRia.Technicalitems", "TechnicalItems", "1.0.5")]
    class Loader : BaseUnityPlugin
    {
        /// <summary>
        /// Loading is deferred to a coroutine so the plugin can wait across frames for the game's
        /// services without blocking startup.
        /// </summary>
        private void Awake()
        {
            // The coroutine is started by its name as a string, so renaming Call without changing
            // this string means the load sequence never starts.
            StartCoroutine("Call");
        }
        /// <summary>
        /// The order of steps matters: both waits must finish first, then SLMALoader is touched,
        /// then the content database is read and handed to UManager.Init. That happens before the
        /// per-object UManager calls in the loop, which take the same database.
        /// </summary>
        private IEnumerator Call()
        {
            // WaitUntil checks the delegate once per frame; the returned ServiceLocator converts
            // to true through Unity's object-to-bool conversion only once one exists in a loaded
            // scene.
            yield return new WaitUntil(delegate ()
            {
                return FindObjectOfType<ServiceLocator>();
            });
            // The save loader service is polled only after the locator object exists; loading
            // continues on the first frame GetService returns a non-null instance.
            yield return new WaitUntil(delegate ()
            {
                return ServiceLocator.GetService<ISaveLoaderService>() != null;
            });
            Debug.Log("Loading TechnicalItems...");
            // Called only for its effect on SLMALoader; the returned instance is discarded.
            SLMALoader.GetInstance();
            LandfallContentDatabase ContentDB = ContentDatabase.Instance().LandfallContentDatabase;
            UManager.Init(ContentDB);
            // PatchAll applies every Harmony patch class in this assembly under the
            // "TechnicalItems" id, before any item setup below runs.
            Harmony harmony = new Harmony("TechnicalItems");
            harmony.PatchAll();
            // Resources.FindObjectsOfTypeAll also returns inactive objects and prefabs that are
            // loaded but not in a scene. An object carrying both SpecialAbility and PropItem goes
            // through both UManager calls.
            foreach (GameObject instance in Resources.FindObjectsOfTypeAll(typeof(GameObject)) as GameObject[])
            {
                if (instance.GetComponent<SpecialAbility>())
                    UManager.SetMovesItems(instance, ContentDB);
                // CharacterItem and PropItemData are fetched separately and passed as-is, so
                // either argument is null when that component is absent.
                if (instance.GetComponent<PropItem>())
                    UManager.SetClothItems(instance, instance.GetComponent<CharacterItem>(), instance.GetComponent<PropItemData>(), ContentDB);
            }
            Debug.Log("Loaded TechnicalItems Successfully!");
        }
    }
}
/// <summary>
/// At Start, destroys every child GameObject with a SkinnedMeshRenderer whose name contains "LOD"
/// (case-sensitive match). Unity's Destroy is deferred to the end of the frame, so removing objects
/// while walking the array is fine.
/// </summary>
public class RemoveSkinnedMeshes : MonoBehaviour
{
    private void Start()
    {
        SkinnedMeshRenderer[] smr = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < smr.Length; i++)
        {
            if (smr[i].gameObject.name.Contains("LOD"))
                Destroy(smr[i].gameObject);
        }
    }
}
/// <summary>
/// Start only sets UManager.comment. Update only writes to the log every frame, and the tag check
/// decides which messages appear.
/// </summary>
public class AddVanillaCompatibility : MonoBehaviour
{
    private void Start()
    {
        UManager.comment = "I tried, it was worth trying but didn't worth as much as having blood and extremely painful headache :(";
    }
    private void Update()
    {
        // A tag ending in "(TI)" logs the two verification lines and returns early, which skips
        // the "Undetected" message.
        if (gameObject.tag.EndsWith("(TI)"))
        {
            Debug.Log("Verified Tag is " + gameObject.tag);
            Debug.Log("Adding Permanent Script to unit!");
            return;
        }
        Debug.Log("Undetected Tag is " + gameObject.tag);
    }
}
/// <summary>
/// Mirrors one held weapon once at Start by negating all three scale axes. For example, a local
/// scale of (1, 1, 1) becomes (-1, -1, -1).
/// </summary>
public class FlipWeapon : MonoBehaviour
{
    private Unit unit;

    public bool right;
    private void Start()
    {
        unit = gameObject.transform.root.gameObject.GetComponentInChildren<Unit>();
        // The two conditions are complementary, so exactly one hand is flipped: right when true,
        // left otherwise.
        if (right)
            unit.data.weaponHandler.rightWeapon.gameObject.transform.localScale *= -1f;
        if (!right)
            unit.data.weaponHandler.leftWeapon.gameObject.transform.localScale *= -1f;

    }
}
/// <summary>
/// Multiplies one hand's weapon scale uniformly once at Start. With a multiplier of 2, (1, 1, 1)
/// becomes (2, 2, 2); a multiplier left at the float default of 0 shrinks the weapon to zero size.
/// </summary>
public class ScaleWeapon : MonoBehaviour
{
    private Unit unit;
    public bool right;
    public float scaleMultiplier;
    private void Start()
    {
        unit = gameObject.transform.root.gameObject.GetComponentInChildren<Unit>();
        if (right)
            unit.data.weaponHandler.rightWeapon.gameObject.transform.localScale *= scaleMultiplier;
        if (!right)
            unit.data.weaponHandler.leftWeapon.gameObject.transform.localScale *= scaleMultiplier;
    }
}
/// <summary>
/// Strips the particle effects from one held weapon once at Start. For each ParticleSystem under
/// the weapon, it removes the first ParticleSystemRenderer found on that object or its children,
/// then removes the system itself.
/// </summary>
public class RemoveWeaponParticles : MonoBehaviour
{
    private Unit unit;
    private Weapon weapon;
    public bool right;
    private void Start()
    {
        unit = gameObject.transform.root.gameObject.GetComponentInChildren<Unit>();
        if (right)
            weapon = unit.data.weaponHandler.rightWeapon;
        if (!right)
            weapon = unit.data.weaponHandler.leftWeapon;


        // GetComponentsInChildren without arguments skips inactive objects, so particle systems on
        // disabled children are left in place.
        foreach (var item in weapon.gameObject.GetComponentsInChildren<ParticleSystem>())
        {
            Destroy(item.gameObject.GetComponentInChildren<ParticleSystemRenderer>());
            Destroy(item);
        }

    }
}
/// <summary>
/// Stops one weapon from firing anything by clearing both spawn fields on the first RangeWeapon
/// found under it. A weapon with no RangeWeapon, such as a melee weapon, is left unchanged.
/// </summary>
public class RemoveWeaponProjectiles : MonoBehaviour
{
    private Unit unit;
    private Weapon weapon;
    public bool right;
    private void Start()
    {
        unit = gameObject.transform.root.gameObject.GetComponentInChildren<Unit>();
        if (right)
            weapon = unit.data.weaponHandler.rightWeapon;
        if (!right)
            weapon = unit.data.weaponHandler.leftWeapon;

        if (weapon.gameObject.GetComponentInChildren<RangeWeapon>())
        {
            weapon.gameObject.GetComponentInChildren<RangeWeapon>().ObjectToSpawn = null;
            weapon.gameObject.GetComponentInChildren<RangeWeapon>().unitToSpawn = null;
        }
    }
}
/// <summary>
/// Makes a spawner under this object produce the unit's first rider, then removes that rider. The
/// blueprint is read before Destroy, and it is written to both the normal and ranged blueprint
/// fields so either spawn path uses it.
/// </summary>
public class GetAndDeleteRider : MonoBehaviour
{
    private UnitSpawner unitSpawner;
    private void Start()
    {
        // Only index 0 is used; any further riders in the RiderHolder are ignored.
        var rider = gameObject.transform.root.gameObject.GetComponentInChildren<RiderHolder>().riders[0];
        var riderBlueprint = rider.GetComponentInChildren<Unit>().unitBlueprint;
        unitSpawner = gameObject.GetComponentInChildren<UnitSpawner>();
        unitSpawner.unitBlueprint = riderBlueprint;
        unitSpawner.rangedUnitBlueprint = riderBlueprint;
        Destroy(rider.gameObject);
    }
}
/// <summary>
/// Each frame, points every SpawnObject under this object at the projectile of a randomly chosen
/// RangeWeapon on the unit. It also tints this object's particles to that projectile's colour.
/// </summary>
public class AdaptiveBurst : MonoBehaviour
{
    private Color color;
    private Unit unit;
    private RangeWeapon[] rangeWeapons;
    private void Start()
    {
        unit = gameObject.transform.root.gameObject.GetComponentInChildren<Unit>();
        foreach (ParticleSystemRenderer render in GetComponentsInChildren<ParticleSystemRenderer>())
        {
            // New materials are created once, so the tint does not change the shared material
            // used by other objects.
            render.material = new Material(render.material);
            render.trailMaterial = new Material(render.trailMaterial);
        }
    }
    private void Update()
    {
        rangeWeapons = unit.gameObject.GetComponentsInChildren<RangeWeapon>();
        if (rangeWeapons.Length > 0)
        {
            // Random.Range with ints excludes the upper bound; with two range weapons the index is
            // 0 or 1, chosen again every frame.
            int random = UnityEngine.Random.Range(0, rangeWeapons.Length);
            foreach (SpawnObject item in gameObject.GetComponentsInChildren<SpawnObject>())
                item.objectToSpawn = rangeWeapons[random].ObjectToSpawn;
            // Every renderer on the projectile overwrites color in turn, so the last one's
            // material colour wins. A projectile with no renderers keeps the previous colour,
            // which starts as default(Color), all zero.
            foreach (var item in rangeWeapons[random].ObjectToSpawn.GetComponentsInChildren<Renderer>())
                color = item.material.color;
            // startColor only affects particles emitted from now on; particles already alive keep
            // their colour.
            foreach (ParticleSystem part in GetComponentsInChildren<ParticleSystem>())
                part.startColor = color;
            foreach (ParticleSystemRenderer render in GetComponentsInChildren<ParticleSystemRenderer>())
            {
                // These writes go to the per-object material copies made in Start rather than to
                // shared materials.
                render.material.color = color;
                render.trailMaterial.color = color;
            }
        }
    }
}
/// <summary>
/// Each frame, points every SpawnObject under this object at the projectile of a randomly chosen
/// RangeWeapon on the unit, with no colour change. Because the pick repeats every frame, which
/// projectile is spawned depends on the frame it fires.
/// </summary>
public class AdaptiveThrow : MonoBehaviour
{
    private Unit unit;
    private RangeWeapon[] rangeWeapons;
    private void Start()
    {
        unit = gameObject.transform.root.gameObject.GetComponentInChildren<Unit>();
    }
    private void Update()
    {
        // The weapon list is searched again every frame, so range weapons added after Start are
        // included.
        rangeWeapons = unit.gameObject.GetComponentsInChildren<RangeWeapon>();
        if (rangeWeapons.Length > 0)
        {
            int random = UnityEngine.Random.Range(0, rangeWeapons.Length);
            foreach (SpawnObject item in gameObject.GetComponentsInChildren<SpawnObject>())
                item.objectToSpawn = rangeWeapons[random].ObjectToSpawn;
        }
    }
}
/// <summary>
/// Hides the unit's health bar every frame, so anything that turns it back on is overridden by the
/// next Update.
/// </summary>
public class NeverShowHealthBar : MonoBehaviour
{
    private Unit unit;
    public void Start()
    {
        unit = gameObject.transform.root.GetComponentInChildren<Unit>();
    }
    public void Update()
    {
        unit.SetHealthBarActive(false);
    }
}
/// <summary>
/// Forces the first GooglyEye found on this object or its children into the Open state every frame;
/// other eyes are not touched.
/// </summary>
public class EyeKeepOpened : MonoBehaviour
{
    public void Update()
    {
        gameObject.GetComponentInChildren<GooglyEye>().SetState(GooglyEye.EyeState.Open);
    }
}
/// <summary>
/// Sets transferHp on every UnitSpawner under the unit each frame, which also covers spawners added
/// after Start.
/// </summary>
public class TransferHPEnable : MonoBehaviour
{
    Unit unit;
    public void Start()
    {
        unit = gameObject.transform.root.GetComponentInChildren<Unit>();
    }
    public void Update()
    {
        foreach (var item in unit.gameObject.GetComponentsInChildren<UnitSpawner>())
            item.transferHp = true;
    }
}
/// <summary>
/// Scales only the Y axis of one hand's weapon once at Start. For example, (1, 2, 1) with a
/// multiplier of 3 becomes (1, 6, 1).
/// </summary>
public class ScaleWeaponY : MonoBehaviour
{
    private Unit unit;
    public bool right;
    public float scaleMultiplier;
    private void Start()
    {
        unit = gameObject.transform.root.gameObject.GetComponentInChildren<Unit>();
        if (right)
            unit.data.weaponHandler.rightWeapon.gameObject.transform.localScale = new Vector3(unit.data.weaponHandler.rightWeapon.gameObject.transform.localScale.x, unit.data.weaponHandler.rightWeapon.gameObject.transform.localScale.y * scaleMultiplier, unit.data.weaponHandler.rightWeapon.gameObject.transform.localScale.z);
        if (!right)
            unit.data.weaponHandler.leftWeapon.gameObject.transform.localScale = new Vector3(unit.data.weaponHandler.leftWeapon.gameObject.transform.localScale.x, unit.data.weaponHandler.leftWeapon.gameObject.transform.localScale.y * scaleMultiplier, unit.data.weaponHandler.leftWeapon.gameObject.transform.localScale.z);
    }
}
/// <summary>
/// Scales only the Z axis of one hand's weapon once at Start. For example, (1, 1, 2) with a
/// multiplier of 0.5 becomes (1, 1, 1).
/// </summary>
public class ScaleWeaponZ : MonoBehaviour
{
    private Unit unit;
    public bool right;
    public float scaleMultiplier;
    private void Start()
    {
        unit = gameObject.transform.root.gameObject.GetComponentInChildren<Unit>();
        if (right)
            unit.data.weaponHandler.rightWeapon.gameObject.transform.localScale = new Vector3(unit.data.weaponHandler.rightWeapon.gameObject.transform.localScale.x, unit.data.weaponHandler.rightWeapon.gameObject.transform.localScale.y, unit.data.weaponHandler.rightWeapon.gameObject.transform.localScale.z * scaleMultiplier);
        if (!right)
            unit.data.weaponHandler.leftWeapon.gameObject.transform.localScale = new Vector3(unit.data.weaponHandler.leftWeapon.gameObject.transform.localScale.x, unit.data.weaponHandler.leftWeapon.gameObject.transform.localScale.y, unit.data.weaponHandler.leftWeapon.gameObject.transform.localScale.z * scaleMultiplier);
    }
}
/// <summary>
/// Scales only the X axis of one hand's weapon once at Start. For example, (2, 1, 1) with a
/// multiplier of 2 becomes (4, 1, 1).
/// </summary>
public class ScaleWeaponX : MonoBehaviour
{
    private Unit unit;
    public bool right;
    public float scaleMultiplier;
    private void Start()
    {
        unit = gameObject.transform.root.gameObject.GetComponentInChildren<Unit>();
        if (right)
            unit.data.weaponHandler.rightWeapon.gameObject.transform.localScale = new Vector3(unit.data.weaponHandler.rightWeapon.gameObject.transform.localScale.x * scaleMultiplier, unit.data.weaponHandler.rightWeapon.gameObject.transform.localScale.y, unit.data.weaponHandler.rightWeapon.gameObject.transform.localScale.z);
        if (!right)
            unit.data.weaponHandler.leftWeapon.gameObject.transform.localScale = new Vector3(unit.data.weaponHandler.leftWeapon.gameObject.transform.localScale.x * scaleMultiplier, unit.data.weaponHandler.leftWeapon.gameObject.transform.localScale.y, unit.data.weaponHandler.leftWeapon.gameObject.transform.localScale.z);
    }
}
/// <summary>
/// Gives a unit two weapons but shows one at a time. The left-hand object is released and hidden at
/// zero scale, and the unit switches to it when its target comes within range. The swapped flag
/// makes each switch fire once per crossing of the threshold.
/// </summary>
public class SwapDistanceBase : MonoBehaviour
{
    private HoldingHandler holdingHandler;
    private Unit unit;
    private bool swapped;
    /// <summary>
    /// The captured objects and their Holdables are kept here because, once released, the left
    /// object is no longer referenced by the HoldingHandler.
    /// </summary>
    GameObject leftObject;
    Holdable leftObjectHoldable;
    GameObject rightObject;
    Holdable rightObjectHoldable;
    WeaponHandler WeaponHandler;
    public void Start()
    {
        unit = gameObject.transform.root.GetComponentInChildren<Unit>();
        if (unit)
        {
            this.WeaponHandler = unit.WeaponHandler;
            holdingHandler = unit.holdingHandler;
            if (holdingHandler)
            {
                if (unit.holdingHandler.rightObject)
                {
                    rightObject = unit.holdingHandler.rightObject.gameObject;
                    rightObjectHoldable = holdingHandler.rightObject;
                }
                // The left object is let go, the left hand is pointed at the right object, and the
                // left object is hidden by zero scale rather than destroyed, so WeaponSwap can
                // restore it later.
                if (unit.holdingHandler.leftObject)
                {
                    leftObject = unit.holdingHandler.leftObject.gameObject;
                    leftObjectHoldable = holdingHandler.leftObject;
                    holdingHandler.LetGoOfWeapon(leftObject);
                    if (unit.holdingHandler.rightObject)
                    {
                        holdingHandler.leftObject = holdingHandler.rightObject;
                        holdingHandler.leftHandActivity = HoldingHandler.HandActivity.HoldingObject;
                    }
                    Scaler(leftObject, Vector3.zero);
                }
            }
        }
    }
    public void Update()
    {
        // Threshold in world units, compared with Vector3.Distance between the two units' main
        // rigs.
        float distance = 5f;
        if (unit)
        {
            // Objects not held at Start are captured on the first frame they appear, using the
            // same release-and-hide steps as Start.
            if (!rightObject && holdingHandler.rightObject)
            {
                rightObject = holdingHandler.rightObject.gameObject;
                rightObjectHoldable = holdingHandler.rightObject;
            }
            if (!leftObject && holdingHandler.leftObject)
            {
                leftObject = holdingHandler.leftObject.gameObject;
                leftObjectHoldable = holdingHandler.leftObject;
                holdingHandler.LetGoOfWeapon(leftObject);
                if (holdingHandler.rightObject)
                {
                    holdingHandler.leftObject = holdingHandler.rightObject;
                    holdingHandler.leftHandActivity = HoldingHandler.HandActivity.HoldingObject;
                }
                Scaler(leftObject, Vector3.zero);
            }
        }
        // Swaps are only considered while the unit has a target and is alive.
        if (unit.data.targetData && !unit.data.Dead)
        {
            // With the threshold of 5, a target at distance 4 while not swapped triggers
            // WeaponSwap(true). The next frame at distance 4 matches neither branch. Moving out to
            // 6 swaps back and clears the flag.
            if (Vector3.Distance(unit.data.mainRig.position, unit.data.targetData.mainRig.position) <= distance && !swapped)
            {
                WeaponSwap(true);
                swapped = true;
            }
            else if (Vector3.Distance(unit.data.mainRig.position, unit.data.targetData.mainRig.position) > distance && swapped)
            {
                WeaponSwap(false);
                swapped = false;
            }
        }
    }
    /// <summary>
    /// The equip sound plays on every call, even when the swap is skipped because one of the two
    /// objects was never captured.
    /// </summary>
    public void WeaponSwap(bool SwapToLeft)
    {
        ServiceLocator.GetService<SoundPlayer>().PlaySoundEffect("UI/EquipWeapon", 1f, this.unit.data.mainRig.position, SoundEffectVariations.MaterialType.Nothing, null, 0f);
        if (leftObject != null && rightObject != null)
        {
            if (SwapToLeft)
            {
                // The right object is released before the stored left Holdable is grabbed. The
                // handler's right slot is then set to the same object so both hands refer to it,
                // and WeaponHandler registers its Weapon as the right-hand weapon.
                holdingHandler.LetGoOfWeapon(rightObject);
                holdingHandler.GrabObject(leftObjectHoldable, grabNow: true, useHapticPulse: true, delegate { });
                if (holdingHandler.leftObject)
                    holdingHandler.rightObject = holdingHandler.leftObject;
                Scaler(rightObject, Vector3.zero);
                Scaler(leftObject, Vector3.one);
                holdingHandler.leftHandActivity = HoldingHandler.HandActivity.HoldingObject;
                holdingHandler.rightHandActivity = HoldingHandler.HandActivity.HoldingObject;
                WeaponHandler.SetWeapon(leftObject.GetComponentInChildren<Weapon>(), HoldingHandler.HandType.RightHand);
            }
            else if (!SwapToLeft)
            {
                // Reverse path: the left object is released, the stored right Holdable is grabbed,
                // the left slot is pointed at the right object, and the right object's Weapon is
                // registered for the right hand again.
                holdingHandler.LetGoOfWeapon(leftObject);
                holdingHandler.GrabObject(rightObjectHoldable, grabNow: true, useHapticPulse: true, delegate { });
                if (holdingHandler.leftObject)
                    holdingHandler.leftObject = holdingHandler.rightObject;
                Scaler(rightObject, Vector3.one);
                Scaler(leftObject, Vector3.zero);
                holdingHandler.leftHandActivity = HoldingHandler.HandActivity.HoldingObject;
                holdingHandler.rightHandActivity = HoldingHandler.HandActivity.HoldingObject;
                WeaponHandler.SetWeapon(rightObject.GetComponentInChildren<Weapon>(), HoldingHandler.HandType.RightHand);
            }
        }
    }
    /// <summary>
    /// Setting the scale to zero hides an object while keeping it active, and Vector3.one restores
    /// it.
    /// </summary>
    public void Scaler(GameObject scaledObject, Vector3 scale)
    {
        scaledObject.transform.localScale = scale;
    }
}
/// <summary>
/// Works the same way as SwapDistanceBase, but the switch depends on health. It changes to the left
/// weapon when health drops to half of max health or lower, and changes back when health climbs
/// above that line.
/// </summary>
public class SwapDistanceHalf : MonoBehaviour
{
    private HoldingHandler holdingHandler;
    private Unit unit;
    private bool swapped;
    GameObject leftObject;
    Holdable leftObjectHoldable;
    GameObject rightObject;
    Holdable rightObjectHoldable;
    WeaponHandler WeaponHandler;
    public void Start()
    {
        unit = gameObject.transform.root.GetComponentInChildren<Unit>();
        if (unit)
        {
            this.WeaponHandler = unit.WeaponHandler;
            holdingHandler = unit.holdingHandler;
            if (holdingHandler)
            {
                if (unit.holdingHandler.rightObject)
                {
                    rightObject = unit.holdingHandler.rightObject.gameObject;
                    rightObjectHoldable = holdingHandler.rightObject;
                }
                if (unit.holdingHandler.leftObject)
                {
                    leftObject = unit.holdingHandler.leftObject.gameObject;
                    leftObjectHoldable = holdingHandler.leftObject;
                    holdingHandler.LetGoOfWeapon(leftObject);
                    if (unit.holdingHandler.rightObject)
                    {
                        holdingHandler.leftObject = holdingHandler.rightObject;
                        holdingHandler.leftHandActivity = HoldingHandler.HandActivity.HoldingObject;
                    }
                    Scaler(leftObject, Vector3.zero);
                }
            }
        }
    }
    public void Update()
    {
        // Recomputed every frame, so changes to maxHealth move the threshold. With a maxHealth of
        // 1000 the line is 500, and a health of exactly 500 already counts as low.
        float hp = unit.data.maxHealth * 0.5f;
        if (unit)
        {
            if (!rightObject && holdingHandler.rightObject)
            {
                rightObject = holdingHandler.rightObject.gameObject;
                rightObjectHoldable = holdingHandler.rightObject;
            }
            // Same late capture as SwapDistanceBase, for a left object that appears after Start.
            if (!leftObject && holdingHandler.leftObject)
            {
                leftObject = holdingHandler.leftObject.gameObject;
                leftObjectHoldable = holdingHandler.leftObject;
                holdingHandler.LetGoOfWeapon(leftObject);
                if (holdingHandler.rightObject)
                {
                    holdingHandler.leftObject = holdingHandler.rightObject;
                    holdingHandler.leftHandActivity = HoldingHandler.HandActivity.HoldingObject;
                }
                Scaler(leftObject, Vector3.zero);
            }
        }
        if (unit.data.targetData && !unit.data.Dead)
        {
            // The swapped flag keeps WeaponSwap to one call per crossing; healing above the line
            // calls the reverse swap once.
            if (unit.data.health <= hp && !swapped)
            {
                WeaponSwap(true);
                swapped = true;
            }
            else if (unit.data.health > hp && swapped)
            {
                WeaponSwap(false);
                swapped = false;
            }
        }
    }
    /// <summary>
    /// Same sequence as SwapDistanceBase.WeaponSwap, and the sound again plays whether or not both
    /// objects were captured.
    /// </summary>
    public void WeaponSwap(bool SwapToLeft)
    {
        ServiceLocator.GetService<SoundPlayer>().PlaySoundEffect("UI/EquipWeapon", 1f, this.unit.data.mainRig.position, SoundEffectVariations.MaterialType.Nothing, null, 0f);
        if (leftObject != null && rightObject != null)
        {
            if (SwapToLeft)
            {
                holdingHandler.LetGoOfWeapon(rightObject);
                holdingHandler.GrabObject(leftObjectHoldable, grabNow: true, useHapticPulse: true, delegate { });
                if (holdingHandler.leftObject)
                    holdingHandler.rightObject = holdingHandler.leftObject;
                Scaler(rightObject, Vector3.zero);
                Scaler(leftObject, Vector3.one);
                holdingHandler.leftHandActivity = HoldingHandler.HandActivity.HoldingObject;
                holdingHandler.rightHandActivity = HoldingHandler.HandActivity.HoldingObject;
                WeaponHandler.SetWeapon(leftObject.GetComponentInChildren<Weapon>(), HoldingHandler.HandType.RightHand);
            }
            else if (!SwapToLeft)
            {
                holdingHandler.LetGoOfWeapon(leftObject);
                holdingHandler.GrabObject(rightObjectHoldable, grabNow: true, useHapticPulse: true, delegate { });
                if (holdingHandler.leftObject)
                    holdingHandler.leftObject = holdingHandler.rightObject;
                Scaler(rightObject, Vector3.one);
                Scaler(leftObject, Vector3.zero);
                holdingHandler.leftHandActivity = HoldingHandler.HandActivity.HoldingObject;
                holdingHandler.rightHandActivity = HoldingHandler.HandActivity.HoldingObject;
                WeaponHandler.SetWeapon(rightObject.GetComponentInChildren<Weapon>(), HoldingHandler.HandType.RightHand);
            }
        }
    }
    public void Scaler(GameObject scaledObject, Vector3 scale)
    {
        scaledObject.transform.localScale = scale;
    }
}
/// <summary>
/// Once at Start, adds a new BlinkDagger component to each melee weapon under the unit and
/// registers it as an attack effect. The existing attackEffects array is copied into a list,
/// extended, and replaced with the longer array.
/// </summary>
public class AddMeleeBlinks : MonoBehaviour
{
    private Unit unit;
    private MeleeWeapon[] meleeWeapons;
    private void Start()
    {
        unit = gameObject.transform.root.gameObject.GetComponentInChildren<Unit>();
        meleeWeapons = unit.GetComponentsInChildren<MeleeWeapon>();
        foreach (MeleeWeapon meleeWeapon in meleeWeapons)
        {
            List<AttackEffect> addMelee = new List<AttackEffect>(meleeWeapon.attackEffects);
            addMelee.Add(meleeWeapon.gameObject.AddComponent<BlinkDagger>());
            meleeWeapon.attackEffects = addMelee.ToArray();
        }
    }
}
/// <summary>
/// Adds a MeleeWeaponDissarm component to the object of each melee weapon under the unit at Start;
/// unlike the other two melee helpers, it does not touch attackEffects.
/// </summary>
public class AddMeleeDissarm : MonoBehaviour
{
    private Unit unit;
    private MeleeWeapon[] meleeWeapons;
    private void Start()
    {
        unit = gameObject.transform.root.gameObject.GetComponentInChildren<Unit>();
        meleeWeapons = unit.GetComponentsInChildren<MeleeWeapon>();
        foreach (MeleeWeapon meleeWeapon in meleeWeapons)
            meleeWeapon.gameObject.AddComponent<MeleeWeaponDissarm>();
    }
}
/// <summary>
/// Gives each melee weapon under the unit the WeaponForceAnimation settings copied from the entry
/// stored under "weapons" / "shogunSword" in SLMALoader.SDic.
/// </summary>
public class AddMeleeDash : MonoBehaviour
{
    private Unit unit;
    private MeleeWeapon[] meleeWeapons;
    private void Start()
    {
        unit = gameObject.transform.root.gameObject.GetComponentInChildren<Unit>();
        meleeWeapons = unit.GetComponentsInChildren<MeleeWeapon>();
        foreach (MeleeWeapon meleeWeapon in meleeWeapons)
        {
            WeaponForceAnimation existsDash = meleeWeapon.gameObject.GetComponentInChildren<WeaponForceAnimation>();
            // With no existing component, a new WeaponForceAnimation is added, filled by
            // DeepCopyOf, and whatever that call returns is appended to attackEffects.
            if (!existsDash)
            {
                List<AttackEffect> addMelee = new List<AttackEffect>(meleeWeapon.attackEffects);
                addMelee.Add(SLMA.s.DeepCopyOf(meleeWeapon.gameObject.AddComponent<WeaponForceAnimation>(),
                    ((GameObject)SLMALoader.SDic["weapons"]["shogunSword"])
                    .GetComponentInChildren<WeaponForceAnimation>()));
                meleeWeapon.attackEffects = addMelee.ToArray();
            }
            else
            {
                // When the weapon already has a WeaponForceAnimation, only its settings are
                // overwritten from the same source; attackEffects is left as it is.
                SLMA.s.DeepCopyOf(existsDash,
                    ((GameObject)SLMALoader.SDic["weapons"]["shogunSword"])
                    .GetComponentInChildren<WeaponForceAnimation>());
            }
        }
    }
}
