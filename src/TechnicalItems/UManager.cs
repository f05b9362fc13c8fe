/*
 * Registers a set of extra clothing items and abilities with the SLMA object pool and then gives
 * each one its behaviour. Init creates every item with MyPool.AddObject, giving it a name, a base
 * game asset from SLMALoader.SDic, an icon built from an embedded image by
 * CustomSprite.Image2Sprite, and a numeric id. SetClothItems and SetMovesItems take an object and
 * compare it by reference with the pooled objects fetched by name; on a match they add
 * MonoBehaviours or change fields on the game components the object already carries. The name
 * strings must match between Init and the two setters, and Init must run first or the lookups in
 * the setters cannot match.
 */
using DM;
using System.IO;
using System.Reflection.Emit;
using System.Reflection;
using UnityEngine;
using Landfall.TABS;
using UnityEngine.UI;
using SLMA;
using MyPool = SLMA.UPool.MyPool;

namespace TechnicalItems
{
    /// <summary>
    /// Static holder for the pooled items. It keeps no state besides the comment field, so the
    /// setters depend only on what MyPool returns for each name.
    /// </summary>
    public static class UManager
    {
        /// <summary>
        /// Init writes section labels and divider lines into it in sequence, so after Init it
        /// holds the last divider written; AddVanillaCompatibility later writes a note into it.
        /// </summary>
        public static string comment;

        /// <summary>
        /// Each if below stands alone rather than being an else-if chain, so one cloth can match
        /// several blocks. Every weapon item matches the shared block that adds RemoveSkinnedMeshes
        /// and then one specific block that adds its own component. Passing an object that is not
        /// one of the pooled items leaves it unchanged.
        /// </summary>
        public static void SetClothItems(GameObject cloth, CharacterItem item, PropItemData data, LandfallContentDatabase db)
        {
            // The SkinChanges item only gets the SkinnedChanges component. It needs no further
            // setup.
            if (cloth == MyPool.GetObject("SkinChanges"))
            {
                cloth.AddComponent<SkinnedChanges>();
            }
            if (cloth == MyPool.GetObject("AlwaysOpenedEyes"))
            {
                // Registers the EyeSpawner's eye object in the pool as its own entry, with no icon
                // and id 0, so the changes below apply to that entry. This throws if the cloth has
                // no EyeSpawner in its hierarchy.
                var newEye = MyPool.AddObject("AlwaysOpenedEyes_Eye", cloth.GetComponentInChildren<EyeSpawner>().eyeObject, true, HideFlags.DontSave, null, 0, false);
                // Indexes 0 and 1 assume the eye has at least two MeshRenderers, in the order
                // returned by GetComponentsInChildren. With fewer, this throws
                // IndexOutOfRangeException.
                newEye.GetComponentsInChildren<MeshRenderer>()[0].material = (Material)SLMALoader.SDic["materials"]["Eye"];
                newEye.GetComponentsInChildren<MeshRenderer>()[1].material = (Material)SLMALoader.SDic["materials"]["EyeBlack"];
                newEye.AddComponent<EyeKeepOpened>();
                // The spawner is pointed at the new eye only after it has its materials and
                // EyeKeepOpened, so the eyes it spawns carry those changes.
                cloth.GetComponentInChildren<EyeSpawner>().eyeObject = newEye;
            }
            // These are exactly the 24 items from the Right Weapons and Left Weapons sections of
            // Init. Each one gets RemoveSkinnedMeshes, because they are all built on the same
            // scarf asset.
            if (cloth == MyPool.GetObject("FlipRightW")
                || cloth == MyPool.GetObject("DoublesScaleRightW")
                || cloth == MyPool.GetObject("HalfesScaleRightW")
                || cloth == MyPool.GetObject("NulifyScaleRightW")
                || cloth == MyPool.GetObject("RemoveRightWParticles")
                || cloth == MyPool.GetObject("RemoveRightWProj")
                || cloth == MyPool.GetObject("FlipLeftW")
                || cloth == MyPool.GetObject("DoublesScaleLeftW")
                || cloth == MyPool.GetObject("HalfesScaleLeftW")
                || cloth == MyPool.GetObject("NulifyScaleLeftW")
                || cloth == MyPool.GetObject("RemoveLeftWParticles")
                || cloth == MyPool.GetObject("RemoveLeftWProj")
                || cloth == MyPool.GetObject("DoublesScaleRightWX")
                || cloth == MyPool.GetObject("HalfesScaleRightWX")
                || cloth == MyPool.GetObject("DoublesScaleRightWY")
                || cloth == MyPool.GetObject("HalfesScaleRightWY")
                || cloth == MyPool.GetObject("DoublesScaleRightWZ")
                || cloth == MyPool.GetObject("HalfesScaleRightWZ")
                || cloth == MyPool.GetObject("DoublesScaleLeftWX")
                || cloth == MyPool.GetObject("HalfesScaleLeftWX")
                || cloth == MyPool.GetObject("DoublesScaleLeftWY")
                || cloth == MyPool.GetObject("HalfesScaleLeftWY")
                || cloth == MyPool.GetObject("DoublesScaleLeftWZ")
                || cloth == MyPool.GetObject("HalfesScaleLeftWZ"))
            {
                cloth.AddComponent<RemoveSkinnedMeshes>();
            }
            // Axis-specific scaling: right is true for the RightW names and false for the LeftW
            // names. The multiplier is 1.5 for the Doubles names and 0.5 for the Halfes names.
            if (cloth == MyPool.GetObject("DoublesScaleRightWX"))
            {
                cloth.AddComponent<ScaleWeaponX>().right = true;
                // GetComponentInChildren looks at the GameObject itself before its children, so it
                // returns the ScaleWeaponX just added, unless one was already present on the
                // object.
                cloth.GetComponentInChildren<ScaleWeaponX>().scaleMultiplier = 1.5f;
            }
            if (cloth == MyPool.GetObject("DoublesScaleLeftWX"))
            {
                cloth.AddComponent<ScaleWeaponX>().right = false;
                cloth.GetComponentInChildren<ScaleWeaponX>().scaleMultiplier = 1.5f;
            }
            if (cloth == MyPool.GetObject("HalfesScaleRightWX"))
            {
                cloth.AddComponent<ScaleWeaponX>().right = true;
                cloth.GetComponentInChildren<ScaleWeaponX>().scaleMultiplier = 0.5f;
            }
            if (cloth == MyPool.GetObject("HalfesScaleLeftWX"))
            {
                cloth.AddComponent<ScaleWeaponX>().right = false;
                cloth.GetComponentInChildren<ScaleWeaponX>().scaleMultiplier = 0.5f;
            }
            // Same pattern as the X blocks, applied to the Y axis through ScaleWeaponY.
            if (cloth == MyPool.GetObject("DoublesScaleRightWY"))
            {
                cloth.AddComponent<ScaleWeaponY>().right = true;
                cloth.GetComponentInChildren<ScaleWeaponY>().scaleMultiplier = 1.5f;
            }
            if (cloth == MyPool.GetObject("DoublesScaleLeftWY"))
            {
                cloth.AddComponent<ScaleWeaponY>().right = false;
                cloth.GetComponentInChildren<ScaleWeaponY>().scaleMultiplier = 1.5f;
            }
            if (cloth == MyPool.GetObject("HalfesScaleRightWY"))
            {
                cloth.AddComponent<ScaleWeaponY>().right = true;
                cloth.GetComponentInChildren<ScaleWeaponY>().scaleMultiplier = 0.5f;
            }
            if (cloth == MyPool.GetObject("HalfesScaleLeftWY"))
            {
                cloth.AddComponent<ScaleWeaponY>().right = false;
                cloth.GetComponentInChildren<ScaleWeaponY>().scaleMultiplier = 0.5f;
            }
            // Same pattern again for the Z axis through ScaleWeaponZ.
            if (cloth == MyPool.GetObject("DoublesScaleRightWZ"))
            {
                cloth.AddComponent<ScaleWeaponZ>().right = true;
                cloth.GetComponentInChildren<ScaleWeaponZ>().scaleMultiplier = 1.5f;
            }
            if (cloth == MyPool.GetObject("DoublesScaleLeftWZ"))
            {
                cloth.AddComponent<ScaleWeaponZ>().right = false;
                cloth.GetComponentInChildren<ScaleWeaponZ>().scaleMultiplier = 1.5f;
            }
            if (cloth == MyPool.GetObject("HalfesScaleRightWZ"))
            {
                cloth.AddComponent<ScaleWeaponZ>().right = true;
                cloth.GetComponentInChildren<ScaleWeaponZ>().scaleMultiplier = 0.5f;
            }
            if (cloth == MyPool.GetObject("HalfesScaleLeftWZ"))
            {
                cloth.AddComponent<ScaleWeaponZ>().right = false;
                cloth.GetComponentInChildren<ScaleWeaponZ>().scaleMultiplier = 0.5f;
            }
            // Whole-weapon scaling uses ScaleWeapon, with the same right flag and multiplier
            // scheme as the per-axis blocks.
            if (cloth == MyPool.GetObject("DoublesScaleRightW"))
            {
                cloth.AddComponent<ScaleWeapon>().right = true;
                cloth.GetComponentInChildren<ScaleWeapon>().scaleMultiplier = 1.5f;
            }
            if (cloth == MyPool.GetObject("DoublesScaleLeftW"))
            {
                cloth.AddComponent<ScaleWeapon>().right = false;
                cloth.GetComponentInChildren<ScaleWeapon>().scaleMultiplier = 1.5f;
            }
            if (cloth == MyPool.GetObject("HalfesScaleRightW"))
            {
                cloth.AddComponent<ScaleWeapon>().right = true;
                cloth.GetComponentInChildren<ScaleWeapon>().scaleMultiplier = 0.5f;
            }
            if (cloth == MyPool.GetObject("HalfesScaleLeftW"))
            {
                cloth.AddComponent<ScaleWeapon>().right = false;
                cloth.GetComponentInChildren<ScaleWeapon>().scaleMultiplier = 0.5f;
            }
            // Flip items set only the side. FlipWeapon has no multiplier to configure.
            if (cloth == MyPool.GetObject("FlipRightW"))
            {
                cloth.AddComponent<FlipWeapon>().right = true;
            }
            if (cloth == MyPool.GetObject("FlipLeftW"))
            {
                cloth.AddComponent<FlipWeapon>().right = false;
            }
            // The Nulify items reuse ScaleWeapon with a multiplier of 0, rather than using a
            // component of their own.
            if (cloth == MyPool.GetObject("NulifyScaleRightW"))
            {
                cloth.AddComponent<ScaleWeapon>().right = true;
                cloth.GetComponentInChildren<ScaleWeapon>().scaleMultiplier = 0f;
            }
            if (cloth == MyPool.GetObject("NulifyScaleLeftW"))
            {
                cloth.AddComponent<ScaleWeapon>().right = false;
                cloth.GetComponentInChildren<ScaleWeapon>().scaleMultiplier = 0f;
            }
            // Particle and projectile removal components also take only the side flag.
            if (cloth == MyPool.GetObject("RemoveRightWParticles"))
            {
                cloth.AddComponent<RemoveWeaponParticles>().right = true;
            }
            if (cloth == MyPool.GetObject("RemoveLeftWParticles"))
            {
                cloth.AddComponent<RemoveWeaponParticles>().right = false;
            }
            if (cloth == MyPool.GetObject("RemoveRightWProj"))
            {
                cloth.AddComponent<RemoveWeaponProjectiles>().right = true;
            }
            if (cloth == MyPool.GetObject("RemoveLeftWProj"))
            {
                cloth.AddComponent<RemoveWeaponProjectiles>().right = false;
            }
        }
        /// <summary>
        /// Each ability is matched by reference in the same way as the clothes. Abilities based on
        /// Head_up only gain a MonoBehaviour. The transformation-based ones also rewrite the
        /// UnitSpawner and ConditionalEvent that came with their base move, which throws a
        /// NullReferenceException if those components are missing.
        /// </summary>
        public static void SetMovesItems(GameObject move, LandfallContentDatabase db)
        {
            if (move == MyPool.GetObject("StandStill"))
            {
                move.AddComponent<StandStill>();
            }
            if (move == MyPool.GetObject("FusionWithRider"))
            {
                // Fusion adds two components and then changes the inherited UnitSpawner. It keeps
                // the root object, does not transfer HP, and sets switchIfRanged.
                move.AddComponent<GetAndDeleteRider>();
                move.AddComponent<FusionMechanic>();
                move.GetComponentInChildren<UnitSpawner>().destroyroot = false;
                move.GetComponentInChildren<UnitSpawner>().transferHp = false;
                move.GetComponentInChildren<UnitSpawner>().switchIfRanged = true;
            }
            if (move == MyPool.GetObject("WeaponDoubledRange"))
            {
                move.AddComponent<WeaponRangeDoubler>();
            }
            if (move == MyPool.GetObject("MeleeAddDash"))
            {
                move.AddComponent<AddMeleeDash>();
            }
            if (move == MyPool.GetObject("MeleeAddDissarm"))
            {
                move.AddComponent<AddMeleeDissarm>();
            }
            if (move == MyPool.GetObject("MeleeAddBlink"))
            {
                move.AddComponent<AddMeleeBlinks>();
            }
            if (move == MyPool.GetObject("WeaponSwapWhenBelowHalf"))
            {
                move.AddComponent<SwapDistanceHalf>();
            }
            if (move == MyPool.GetObject("WeaponSwapWhenTargetDistance"))
            {
                move.AddComponent<SwapDistanceBase>();
            }
            if (move == MyPool.GetObject("AlwaysTansferHP"))
            {
                move.AddComponent<TransferHPEnable>();
            }
            if (move == MyPool.GetObject("NeverShowHealthBar"))
            {
                move.AddComponent<NeverShowHealthBar>();
            }

            // Rewrites the first condition of the first event so that it checks owner health
            // against 0.5. This needs at least one event and one condition to exist, or the index
            // throws.
            if (move == MyPool.GetObject("TransformToRiderWhenHealthHalfCondition"))
            {
                move.AddComponent<GetAndDeleteRider>();
                move.GetComponentInChildren<ConditionalEvent>().events[0].conditions[0].conditionType = EventCondition.ConditionType.OwnerHealth;
                move.GetComponentInChildren<ConditionalEvent>().events[0].conditions[0].value = 0.5f;
                // Hides the sword model that comes with the DarkKing base move. FindChild returns
                // null if the child is missing, and the following .gameObject then throws.
                move.transform.FindChild("DarkKingSword").gameObject.SetActive(false);
            }
            // Same as the half-health version, but the threshold is 0.25.
            if (move == MyPool.GetObject("TransformToRiderWhenHealthQuarterCondition"))
            {
                move.AddComponent<GetAndDeleteRider>();
                move.GetComponentInChildren<ConditionalEvent>().events[0].conditions[0].conditionType = EventCondition.ConditionType.OwnerHealth;
                move.GetComponentInChildren<ConditionalEvent>().events[0].conditions[0].value = 0.25f;
                move.transform.FindChild("DarkKingSword").gameObject.SetActive(false);
            }
            // Keeps the base move's own condition unchanged and only turns off HP transfer on the
            // spawner.
            if (move == MyPool.GetObject("TransformToRiderWhenTargetFarCondition"))
            {
                move.AddComponent<GetAndDeleteRider>();
                move.GetComponentInChildren<UnitSpawner>().transferHp = false;
            }
            // Replaces the inherited first condition with a unit distance count check that
            // compares with Less. It uses value 10, counter 3 and cooldownRange 10 over vision
            // range on both sides, and does not reset the counter.
            if (move == MyPool.GetObject("TransformToRiderWhenTargetCloseCondition"))
            {
                move.AddComponent<GetAndDeleteRider>();
                move.GetComponentInChildren<ConditionalEvent>().events[0].conditions[0].conditionType = EventCondition.ConditionType.UnitDistanceCount;
                move.GetComponentInChildren<ConditionalEvent>().events[0].conditions[0].whichRange = EventCondition.WhichRange.Both;
                move.GetComponentInChildren<ConditionalEvent>().events[0].conditions[0].rangeType = EventCondition.RangeType.VisionRange;
                move.GetComponentInChildren<ConditionalEvent>().events[0].conditions[0].valueType = EventCondition.ValueType.Less;
                move.GetComponentInChildren<ConditionalEvent>().events[0].conditions[0].onlyCountWhenUnitInRange = false;
                move.GetComponentInChildren<ConditionalEvent>().events[0].conditions[0].alwaysResetCounter = false;
                move.GetComponentInChildren<ConditionalEvent>().events[0].conditions[0].cooldownRange = 10f;
                move.GetComponentInChildren<ConditionalEvent>().events[0].conditions[0].counter = 3f;
                move.GetComponentInChildren<ConditionalEvent>().events[0].conditions[0].value = 10f;
                move.GetComponentInChildren<UnitSpawner>().transferHp = false;
                move.GetComponentInChildren<UnitSpawner>().switchIfRanged = true;
            }
            // Sets a 10-second delay on the first event and removes its condition list, which has
            // to happen before the spawner settings below.
            if (move == MyPool.GetObject("TransformToRider10SecondsCondition"))
            {
                move.GetComponentInChildren<ConditionalEvent>().events[0].delay = 10f;
                move.GetComponentInChildren<ConditionalEvent>().events[0].conditions = null;
                move.AddComponent<GetAndDeleteRider>();
                move.GetComponentInChildren<UnitSpawner>().transferHp = false;
                move.GetComponentInChildren<UnitSpawner>().switchIfRanged = true;
            }
            // Hides the clock model that comes with the Time Ninja base move. This throws if the
            // child is absent.
            if (move == MyPool.GetObject("TransformToRiderChronoCondition"))
            {
                move.AddComponent<GetAndDeleteRider>();
                move.transform.FindChild("TimeNinja_Clock").gameObject.SetActive(false);
            }
            // Like the other DarkKing-based items, this hides the inherited sword but keeps the
            // base move's own condition.
            if (move == MyPool.GetObject("TransformToRiderDarkKingCondition"))
            {
                move.AddComponent<GetAndDeleteRider>();
                move.transform.FindChild("DarkKingSword").gameObject.SetActive(false);
            }
            if (move == MyPool.GetObject("AdaptivePirateQueenThrow"))
            {
                move.AddComponent<AdaptiveThrow>();
            }
            // Sets the start size to 1.6 on every particle system in the hierarchy before
            // AddAdaptiveBurst runs. By default GetComponentsInChildren skips inactive objects, so
            // systems on inactive children keep their size.
            if (move == MyPool.GetObject("AdaptiveSenseiBurstThrow"))
            {
                foreach (var burst in move.GetComponentsInChildren<ParticleSystem>())
                {
                    burst.startSize = 1.6f;
                }
                move.AddComponent<AdaptiveBurst>();
            }
        }
        /// <summary>
        /// This nested MonoBehaviour is only used through its static method, so it is never
        /// attached to an object here.
        /// </summary>
        public class CustomSprite : MonoBehaviour
        {
            /// <summary>
            /// Builds a sprite from an image embedded as a manifest resource in the executing
            /// assembly. Init calls it once per item, so each item gets its own texture and sprite.
            /// </summary>
            public static Sprite Image2Sprite(string name)
            {
                // The name must be the full manifest resource name. If no resource matches, the
                // stream is null and the first use of stream.Length throws.
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
                {
                    // The 4x4 size is only a placeholder, because LoadImage resizes the texture to
                    // the decoded image.
                    Texture2D tex = new Texture2D(4, 4);
                    byte[] array = new byte[stream.Length];
                    // Reads the whole resource into a buffer sized to the stream length, so that
                    // LoadImage receives the complete PNG or JPG bytes.
                    stream.Read(array, 0, (int)stream.Length);
                    // Point filtering keeps the icon's pixels sharp when it is scaled.
                    tex.filterMode = FilterMode.Point;
                    tex.LoadImage(array);
                    // The rect is built from the width and height after LoadImage, so it covers
                    // the whole image. The pivot is at the centre.
                    return Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                }
            }
        }
        /// <summary>
        /// Must run before SetClothItems or SetMovesItems, because those methods look up the names
        /// registered here. Every item uses the same icon resource and its own distinct numeric id.
        /// </summary>
        public static void Init(LandfallContentDatabase db)
        {
            comment = "----------------------------------------------------------------------------------------------------------------------------";
            comment = "Custom Clothes";
            comment = "----------------------------------------------------------------------------------------------------------------------------";
            // AddObject arguments are, in order: the pool name, a base GameObject taken from the
            // "clothes" section of SDic, a true flag, HideFlags.DontSave, the icon, the id, and
            // another true flag.
            MyPool.AddObject("SkinChanges", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 10101008, true);
            // Uses the SpawnEyes_DarkPeasant asset, which provides the EyeSpawner that
            // SetClothItems needs for this item.
            MyPool.AddObject("AlwaysOpenedEyes", (GameObject)SLMALoader.SDic["clothes"]["SpawnEyes_DarkPeasant"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 10101009, true);
            comment = "----------------------------------------------------------------------------------------------------------------------------";
            comment = "Right Weapons";
            comment = "----------------------------------------------------------------------------------------------------------------------------";
            // All weapon items share the scarf asset. Their effect comes entirely from the
            // components SetClothItems adds, and RemoveSkinnedMeshes is part of that.
            MyPool.AddObject("FlipRightW", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 10101010, true);
            MyPool.AddObject("DoublesScaleRightW", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 10101011, true);
            MyPool.AddObject("HalfesScaleRightW", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 10101012, true);
            MyPool.AddObject("NulifyScaleRightW", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 10101013, true);
            MyPool.AddObject("RemoveRightWParticles", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 10101014, true);
            MyPool.AddObject("RemoveRightWProj", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 10101015, true);
            // The per-axis right-hand items use their own run of ids, separate from the
            // whole-weapon ones above.
            MyPool.AddObject("DoublesScaleRightWX", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 40101011, true);
            MyPool.AddObject("HalfesScaleRightWX", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 40101012, true);
            MyPool.AddObject("DoublesScaleRightWY", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 40101013, true);
            MyPool.AddObject("HalfesScaleRightWY", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 40101014, true);
            MyPool.AddObject("DoublesScaleRightWZ", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 40101015, true);
            MyPool.AddObject("HalfesScaleRightWZ", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 40101016, true);
            comment = "----------------------------------------------------------------------------------------------------------------------------";
            comment = "Left Weapons";
            comment = "----------------------------------------------------------------------------------------------------------------------------";
            // The left-hand items mirror the right-hand list name for name. SetClothItems tells
            // the two sides apart only by the right flag.
            MyPool.AddObject("FlipLeftW", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 20202020, true);
            MyPool.AddObject("DoublesScaleLeftW", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 20202021, true);
            MyPool.AddObject("HalfesScaleLeftW", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 20202022, true);
            MyPool.AddObject("NulifyScaleLeftW", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 20202023, true);
            MyPool.AddObject("RemoveLeftWParticles", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 20202024, true);
            MyPool.AddObject("RemoveLeftWProj", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 20202025, true);
            MyPool.AddObject("DoublesScaleLeftWX", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 50101011, true);
            MyPool.AddObject("HalfesScaleLeftWX", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 50101012, true);
            MyPool.AddObject("DoublesScaleLeftWY", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 50101013, true);
            MyPool.AddObject("HalfesScaleLeftWY", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 50101014, true);
            MyPool.AddObject("DoublesScaleLeftWZ", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 50101015, true);
            MyPool.AddObject("HalfesScaleLeftWZ", (GameObject)SLMALoader.SDic["clothes"]["Ancient_Scarf001"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 50101016, true);
            comment = "----------------------------------------------------------------------------------------------------------------------------";
            comment = "Technical Abilities";
            comment = "----------------------------------------------------------------------------------------------------------------------------";
            // Abilities based on Head_up carry no spawner or event that the setter changes; each
            // one only receives a component in SetMovesItems.
            MyPool.AddObject("StandStill", (GameObject)SLMALoader.SDic["moves"]["Head_up"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 30303020, true);
            // Move_BatTransformation supplies the UnitSpawner and ConditionalEvent that
            // SetMovesItems edits for Fusion, the far and close checks, and the 10-second item.
            MyPool.AddObject("FusionWithRider", (GameObject)SLMALoader.SDic["moves"]["Move_BatTransformation"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 30303021, true);
            MyPool.AddObject("WeaponDoubledRange", (GameObject)SLMALoader.SDic["moves"]["Head_up"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 30303022, true);
            MyPool.AddObject("MeleeAddDash", (GameObject)SLMALoader.SDic["moves"]["Head_up"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 303030243, true);
            MyPool.AddObject("MeleeAddDissarm", (GameObject)SLMALoader.SDic["moves"]["Head_up"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 30303024, true);
            MyPool.AddObject("MeleeAddBlink", (GameObject)SLMALoader.SDic["moves"]["Head_up"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 30303025, true);
            MyPool.AddObject("WeaponSwapWhenBelowHalf", (GameObject)SLMALoader.SDic["moves"]["Head_up"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 30303026, true);
            MyPool.AddObject("WeaponSwapWhenTargetDistance", (GameObject)SLMALoader.SDic["moves"]["Head_up"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 30303027, true);
            MyPool.AddObject("AlwaysTansferHP", (GameObject)SLMALoader.SDic["moves"]["Head_up"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 30303028, true);
            MyPool.AddObject("NeverShowHealthBar", (GameObject)SLMALoader.SDic["moves"]["Head_up"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 30303029, true);
            MyPool.AddObject("TransformToRiderWhenTargetFarCondition", (GameObject)SLMALoader.SDic["moves"]["Move_BatTransformation"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 30303030, true);
            MyPool.AddObject("TransformToRiderWhenTargetCloseCondition", (GameObject)SLMALoader.SDic["moves"]["Move_BatTransformation"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 30303031, true);
            MyPool.AddObject("TransformToRider10SecondsCondition", (GameObject)SLMALoader.SDic["moves"]["Move_BatTransformation"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 30303032, true);
            // The Time Ninja transform base holds the TimeNinja_Clock child that SetMovesItems
            // hides.
            MyPool.AddObject("TransformToRiderChronoCondition", (GameObject)SLMALoader.SDic["moves"]["Move_TimeNinjaTransform"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 30303033, true);
            // The DarkKing transform base holds the DarkKingSword child. It is hidden for this
            // item and for both health-threshold items below.
            MyPool.AddObject("TransformToRiderDarkKingCondition", (GameObject)SLMALoader.SDic["moves"]["Move_DarkkingTransform"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 30303034, true);
            MyPool.AddObject("TransformToRiderWhenHealthHalfCondition", (GameObject)SLMALoader.SDic["moves"]["Move_DarkkingTransform"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 30303036, true);
            MyPool.AddObject("TransformToRiderWhenHealthQuarterCondition", (GameObject)SLMALoader.SDic["moves"]["Move_DarkkingTransform"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 30303037, true);
            // The Pirate Queen bomb move is kept as it is, and SetMovesItems adds AdaptiveThrow to
            // it.
            MyPool.AddObject("AdaptivePirateQueenThrow", (GameObject)SLMALoader.SDic["moves"]["Move_PirateQueen_Bombs"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 30303038, true);
            // The Sensei tornado move provides the particle systems whose start size SetMovesItems
            // changes.
            MyPool.AddObject("AdaptiveSenseiBurstThrow", (GameObject)SLMALoader.SDic["moves"]["Move_Sensei_Tornado"], true, HideFlags.DontSave, CustomSprite.Image2Sprite("icon_technicalitems.png"), 30303035, true);
        }
    }
}
