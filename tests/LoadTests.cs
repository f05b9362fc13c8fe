/*
 * Checks that the plug-in registers each ability and clothing item, but only after services exist
 * and between its loading and loaded log messages. Each item must be pooled under its key, stored
 * in the content database under its id, and carry its component. The test also checks that the
 * templates the items are cloned from gain none of the plug-in's components.
 */
using System;
using System.Linq;
using DM;
using Landfall.TABS;
using UnityEngine;
using Xunit;

public class LoadTests
{
    /// <summary>
    /// Each row gives a pool key, the id it must have in the database, and the component expected
    /// on the object or one of its children.
    /// </summary>
    static readonly (string key, int id, Type component)[] Items =
    {
        ("SkinChanges", 10101008, typeof(SkinnedChanges)), ("AlwaysOpenedEyes", 10101009, typeof(EyeSpawner)),
        ("FlipRightW", 10101010, typeof(FlipWeapon)), ("DoublesScaleRightW", 10101011, typeof(ScaleWeapon)),
        ("HalfesScaleRightW", 10101012, typeof(ScaleWeapon)), ("NulifyScaleRightW", 10101013, typeof(ScaleWeapon)),
        ("RemoveRightWParticles", 10101014, typeof(RemoveWeaponParticles)), ("RemoveRightWProj", 10101015, typeof(RemoveWeaponProjectiles)),
        ("DoublesScaleRightWX", 40101011, typeof(ScaleWeaponX)), ("HalfesScaleRightWX", 40101012, typeof(ScaleWeaponX)),
        ("DoublesScaleRightWY", 40101013, typeof(ScaleWeaponY)), ("HalfesScaleRightWY", 40101014, typeof(ScaleWeaponY)),
        ("DoublesScaleRightWZ", 40101015, typeof(ScaleWeaponZ)), ("HalfesScaleRightWZ", 40101016, typeof(ScaleWeaponZ)),
        ("FlipLeftW", 20202020, typeof(FlipWeapon)), ("DoublesScaleLeftW", 20202021, typeof(ScaleWeapon)),
        ("HalfesScaleLeftW", 20202022, typeof(ScaleWeapon)), ("NulifyScaleLeftW", 20202023, typeof(ScaleWeapon)),
        ("RemoveLeftWParticles", 20202024, typeof(RemoveWeaponParticles)), ("RemoveLeftWProj", 20202025, typeof(RemoveWeaponProjectiles)),
        ("DoublesScaleLeftWX", 50101011, typeof(ScaleWeaponX)), ("HalfesScaleLeftWX", 50101012, typeof(ScaleWeaponX)),
        ("DoublesScaleLeftWY", 50101013, typeof(ScaleWeaponY)), ("HalfesScaleLeftWY", 50101014, typeof(ScaleWeaponY)),
        ("DoublesScaleLeftWZ", 50101015, typeof(ScaleWeaponZ)), ("HalfesScaleLeftWZ", 50101016, typeof(ScaleWeaponZ)),
        ("StandStill", 30303020, typeof(StandStill)), ("FusionWithRider", 30303021, typeof(FusionMechanic)),
        ("WeaponDoubledRange", 30303022, typeof(WeaponRangeDoubler)), ("MeleeAddDash", 303030243, typeof(AddMeleeDash)),
        ("MeleeAddDissarm", 30303024, typeof(AddMeleeDissarm)), ("MeleeAddBlink", 30303025, typeof(AddMeleeBlinks)),
        ("WeaponSwapWhenBelowHalf", 30303026, typeof(SwapDistanceHalf)), ("WeaponSwapWhenTargetDistance", 30303027, typeof(SwapDistanceBase)),
        ("AlwaysTansferHP", 30303028, typeof(TransferHPEnable)), ("NeverShowHealthBar", 30303029, typeof(NeverShowHealthBar)),
        ("TransformToRiderWhenTargetFarCondition", 30303030, typeof(GetAndDeleteRider)),
        ("TransformToRiderWhenTargetCloseCondition", 30303031, typeof(GetAndDeleteRider)),
        ("TransformToRider10SecondsCondition", 30303032, typeof(GetAndDeleteRider)),
        ("TransformToRiderChronoCondition", 30303033, typeof(GetAndDeleteRider)),
        ("TransformToRiderDarkKingCondition", 30303034, typeof(GetAndDeleteRider)),
        ("TransformToRiderWhenHealthHalfCondition", 30303036, typeof(GetAndDeleteRider)),
        ("TransformToRiderWhenHealthQuarterCondition", 30303037, typeof(GetAndDeleteRider)),
        ("AdaptivePirateQueenThrow", 30303038, typeof(AdaptiveThrow)), ("AdaptiveSenseiBurstThrow", 30303035, typeof(AdaptiveBurst)),
    };

    [Fact]
    public void PluginWaitsForServicesThenRegistersEveryItem()
    {
        Assert.False(Host.RegisteredBeforeServices);
        int loading = Host.Log.IndexOf("Loading TechnicalItems...");
        // InRange with a lower bound of 0 requires the loading message to be present and to come
        // no later than the loaded message.
        Assert.InRange(loading, 0, Host.Log.IndexOf("Loaded TechnicalItems Successfully!"));
        LandfallContentDatabase db = ContentDatabase.Instance().LandfallContentDatabase;
        foreach (var (key, id, component) in Items)
        {
            GameObject pooled = Host.Pooled(key);
            // Assert.Same requires the database entry to be the pooled object itself.
            Assert.Same(pooled, db.items[id]);
            Assert.Equal(key, pooled.name);
            // Every pooled item sits under an inactive parent.
            Assert.False(pooled.transform.parent.gameObject.activeSelf);
            Assert.Contains(pooled.GetComponentsInChildren<MonoBehaviour>(), c => c.GetType() == component);
            // Every item has an icon of 32 by 32 pixels.
            Assert.Equal((32, 32), (db.icons[id].texture.width, db.icons[id].texture.height));
        }
        // The templates stay as they were: each item is a clone.
        foreach (object template in SLMALoader.SDic["clothes"].Values.Concat(SLMALoader.SDic["moves"].Values))
            Assert.DoesNotContain(((GameObject)template).GetComponentsInChildren<MonoBehaviour>(), c => c.GetType().Assembly == typeof(StandStill).Assembly);
    }
}
