/*
 * Tests the ability items through Host. Each test spawns a unit wearing the named content,
 * advances frames, then checks what the item changed on the unit, its worn weapons or its rider.
 * Several tests change a value after the first frame and step again, which shows that the item
 * reapplies its effect each frame rather than once at spawn. Condition and AssertHolding are
 * shared checks. The constructor runs before each test, because xUnit creates a new class instance
 * per test.
 */
using System.Linq;
using Landfall.TABS;
using UnityEngine;
using Xunit;

public class AbilitiesTests
{
    /// <summary>
    /// All tests share one game world, so units from the previous battle would otherwise keep
    /// acting during this test's Step calls.
    /// </summary>
    public AbilitiesTests() => Host.ClearUnits();

    /// <summary>
    /// Indexes [0] twice, so it reads only the first condition of the first event, and it throws on
    /// an item with an empty event or condition list.
    /// </summary>
    static EventCondition Condition(string key) => Host.Pooled(key).GetComponent<ConditionalEvent>().events[0].conditions[0];

    [Fact]
    public void StandStillKeepsTheUnitFromWalkingEveryFrame()
    {
        Unit unit = Host.Spawn("StandStill");
        Host.Step();
        UnitDontWalkFor dontWalk = unit.GetComponent<UnitDontWalkFor>();
        Assert.Equal(float.PositiveInfinity, dontWalk.time);
        // Zeroing the remaining time acts as if the timer had run out. The next Step must put it
        // back to infinity.
        dontWalk.remaining = 0f;
        Host.Step();
        Assert.Equal(float.PositiveInfinity, dontWalk.remaining);
    }

    [Fact]
    public void FusionWithRiderReplacesTheRiderWithOneThatFollowsTheUnitsRigs()
    {
        UnitSpawner pooled = Host.Pooled("FusionWithRider").GetComponent<UnitSpawner>();
        // These are the pooled template's flags before any unit uses it: the root is kept, HP is
        // not transferred, and switchIfRanged is on.
        Assert.Equal((false, false, true), (pooled.destroyroot, pooled.transferHp, pooled.switchIfRanged));
        Unit unit = Host.Spawn("FusionWithRider");
        Unit oldRider = unit.GetComponent<RiderHolder>().riders[0];
        Host.Step();
        // Unity's bool conversion on objects reports false once the old rider is destroyed, even
        // though the C# reference is still set.
        Assert.False(oldRider);
        Assert.Empty(unit.GetComponentsInChildren<UnitSpawner>());
        // The replacement rider is taken as the last Unit that Resources.FindObjectsOfTypeAll
        // returns.
        Unit rider = Resources.FindObjectsOfTypeAll(typeof(Unit)).Cast<Unit>().Last();
        Assert.Same(oldRider.unitBlueprint, rider.unitBlueprint);
        // Both rig arrays have the same length here, so moving the unit's rig at index 2 moves the
        // rider's rig at index 2 on the next frame.
        unit.data.allRigs.AllRigs[2].position = new Vector3(1f, 2f, 3f);
        Host.Step();
        Assert.Equal(new Vector3(1f, 2f, 3f), rider.data.allRigs.AllRigs[2].position);
        // With rig counts that differ, only the main rig follows.
        rider.data.allRigs.AllRigs = rider.data.allRigs.AllRigs.Take(1).ToArray();
        unit.data.mainRig.position = new Vector3(4f, 0f, 0f);
        Host.Step();
        Assert.Equal(new Vector3(4f, 0f, 0f), rider.data.mainRig.position);
    }

    [Fact]
    public void WeaponDoubledRangeAttacksWithinTheSumOfTheDoubledRanges()
    {
        Unit near = Host.Spawn(45f, 100f, "Bow", "shogunSword", "WeaponDoubledRange");
        Unit far = Host.Spawn(47f, 100f, "Bow", "shogunSword", "WeaponDoubledRange");
        Host.Step(2);
        // The doubled ranges come to 40 for the bow and 6 for the sword, and their sum, 46,
        // becomes the preferred distance. The unit 45 away therefore attacks its target's main
        // rig, while the one 47 away never attacks.
        Assert.Equal((40f, 6f), (Host.Worn(near, "Bow").GetComponent<Weapon>().maxRange, Host.Worn(near, "shogunSword").GetComponent<Weapon>().maxRange));
        Assert.Equal(46f, near.m_PreferedDistance);
        Assert.True(near.attackCount > 0);
        Assert.Same(near.data.targetData.mainRig, near.attackTarget);
        Assert.Equal(0, far.attackCount);
    }

    [Fact]
    public void MeleeAddDashCopiesTheShogunDashAndNeverDoublesIt()
    {
        Unit with = Host.Spawn("shogunSword", "MeleeAddDash");
        // The first sword keeps its dash with the force zeroed, so the item has to overwrite an
        // existing dash instead of adding a second one.
        Host.Worn(with, "shogunSword").GetComponent<WeaponForceAnimation>().force = 0f;
        Unit without = Host.Spawn("shogunSword", "MeleeAddDash");
        MeleeWeapon sword = Host.Worn(without, "shogunSword").GetComponent<MeleeWeapon>();
        // The second sword loses both its dash and its attack effects, so the item has to add the
        // dash and register it as the only attack effect.
        Object.Destroy(sword.GetComponent<WeaponForceAnimation>());
        sword.attackEffects = new AttackEffect[0];
        Host.Step();
        foreach (Unit unit in new[] { with, without })
        {
            // Assert.Single fails if a second WeaponForceAnimation appears, so both swords end
            // with exactly one dash, of force 30 pointing along +Z.
            WeaponForceAnimation dash = Assert.Single(Host.Worn(unit, "shogunSword").GetComponentsInChildren<WeaponForceAnimation>());
            Assert.Equal((30f, new Vector3(0f, 0f, 1f)), (dash.force, dash.direction));
        }
        Assert.IsType<WeaponForceAnimation>(Assert.Single(sword.attackEffects));
    }

    [Fact]
    public void MeleeAddDissarmAndBlinkGoOnMeleeWeaponsOnly()
    {
        Unit unit = Host.Spawn("Bow", "shogunSword", "MeleeAddDissarm", "MeleeAddBlink");
        Host.Step();
        GameObject sword = Host.Worn(unit, "shogunSword");
        Assert.NotNull(sword.GetComponent<MeleeWeaponDissarm>());
        // The blink is appended, so it sits last among the sword's attack effects.
        Assert.IsType<BlinkDagger>(sword.GetComponent<MeleeWeapon>().attackEffects.Last());
        // The bow, as a ranged weapon, gets neither component.
        Assert.Null(Host.Worn(unit, "Bow").GetComponent<MeleeWeaponDissarm>());
        Assert.Null(Host.Worn(unit, "Bow").GetComponent<BlinkDagger>());
    }

    /// <summary>
    /// A swap hides the other weapon by scaling it to zero rather than removing it. The shown
    /// weapon must also be the one both handlers hold in the right hand.
    /// </summary>
    static void AssertHolding(Unit unit, string shown, string hidden)
    {
        Assert.Equal(Vector3.one, Host.Worn(unit, shown).transform.localScale);
        Assert.Equal(Vector3.zero, Host.Worn(unit, hidden).transform.localScale);
        Assert.Same(Host.Worn(unit, shown).GetComponent<Weapon>(), unit.data.weaponHandler.rightWeapon);
        Assert.Same(Host.Worn(unit, shown).GetComponent<Holdable>(), unit.holdingHandler.rightObject);
    }

    [Fact]
    public void WeaponSwapWhenTargetDistanceSwapsWithinFiveAndBack()
    {
        Unit unit = Host.Spawn(8f, 100f, "Bow", "shogunSword", "WeaponSwapWhenTargetDistance");
        Host.Step();
        AssertHolding(unit, "Bow", "shogunSword");
        SoundPlayer sounds = ServiceLocator.GetService<SoundPlayer>();
        int played = sounds.played.Count;
        // A target 8 away keeps the bow, a target 5 away switches to the sword, and 6 switches
        // back.
        unit.data.targetData.transform.position = new Vector3(0f, 0f, 5f);
        Host.Step();
        AssertHolding(unit, "shogunSword", "Bow");
        Assert.Equal("UI/EquipWeapon", sounds.played.Last());
        // One more frame with the target still at 5 adds no sound, so the equip sound plays once
        // per swap, not once per frame.
        Host.Step();
        Assert.Equal(played + 1, sounds.played.Count);
        unit.data.targetData.transform.position = new Vector3(0f, 0f, 6f);
        Host.Step();
        AssertHolding(unit, "Bow", "shogunSword");

        // A unit with one weapon keeps holding it.
        Unit single = Host.Spawn(3f, 100f, "Bow", "WeaponSwapWhenTargetDistance");
        // The target at 3 is within the swap distance, but with only one weapon the bow stays held
        // at full scale.
        Host.Step(2);
        Assert.Same(Host.Worn(single, "Bow").GetComponent<Weapon>(), single.data.weaponHandler.rightWeapon);
        Assert.Equal(Vector3.one, Host.Worn(single, "Bow").transform.localScale);
    }

    [Fact]
    public void WeaponSwapWhenBelowHalfSwapsAtHalfHealthAndBackWhenHealed()
    {
        Unit unit = Host.Spawn(80f, 51f, "Bow", "shogunSword", "WeaponSwapWhenBelowHalf");
        Host.Step();
        AssertHolding(unit, "Bow", "shogunSword");
        // Dropping from 51 to 50 is enough to swap, and two frames are stepped before checking.
        // Healing to 100 swaps back after one frame.
        unit.data.health = 50f;
        Host.Step(2);
        AssertHolding(unit, "shogunSword", "Bow");
        unit.data.health = 100f;
        Host.Step();
        AssertHolding(unit, "Bow", "shogunSword");

        // A unit with no weapon still reaches the swap, which plays the equip sound.
        SoundPlayer sounds = ServiceLocator.GetService<SoundPlayer>();
        int played = sounds.played.Count;
        // Health 40 is below the 50 that made the first unit swap, and no weapon is listed.
        Host.Spawn(80f, 40f, "WeaponSwapWhenBelowHalf");
        Host.Step(2);
        Assert.Equal(played + 1, sounds.played.Count);
    }

    [Fact]
    public void AlwaysTansferHPSetsEverySpawnerEveryFrame()
    {
        Unit unit = Host.Spawn("TransformToRiderWhenTargetFarCondition", "AlwaysTansferHP");
        // The spawner comes from the far-target rider item, whose template has transferHp off (see
        // the pooled checks below).
        UnitSpawner spawner = unit.GetComponentInChildren<UnitSpawner>();
        Assert.False(spawner.transferHp);
        Host.Step();
        Assert.True(spawner.transferHp);
    }

    [Fact]
    public void NeverShowHealthBarTurnsTheBarOffEveryFrame()
    {
        Unit unit = Host.Spawn("NeverShowHealthBar");
        // The bar is switched on first, so turning it off again on the next frame shows the item
        // acts every frame.
        unit.SetHealthBarActive(true);
        Host.Step();
        Assert.False(unit.healthBarActive);
    }

    [Fact]
    public void TransformToRiderItemsKeepTheirOwnSettingsAndTakeTheRidersBlueprint()
    {
        Assert.Equal((EventCondition.ConditionType.OwnerHealth, 0.5f), (Condition("TransformToRiderWhenHealthHalfCondition").conditionType, Condition("TransformToRiderWhenHealthHalfCondition").value));
        Assert.Equal((EventCondition.ConditionType.OwnerHealth, 0.25f), (Condition("TransformToRiderWhenHealthQuarterCondition").conditionType, Condition("TransformToRiderWhenHealthQuarterCondition").value));
        Assert.Equal((EventCondition.ConditionType.TargetDistance, 5f), (Condition("TransformToRiderDarkKingCondition").conditionType, Condition("TransformToRiderDarkKingCondition").value));
        Assert.Equal(5f, Condition("TransformToRiderWhenTargetFarCondition").value);
        EventCondition close = Condition("TransformToRiderWhenTargetCloseCondition");
        // The close condition counts units in vision range on both sides, fires when fewer than 3
        // are within 10, and has a cooldown range of 10 and no counter reset.
        Assert.Equal((EventCondition.ConditionType.UnitDistanceCount, EventCondition.WhichRange.Both, EventCondition.RangeType.VisionRange, EventCondition.ValueType.Less, false, false, 10f, 3f, 10f),
            (close.conditionType, close.whichRange, close.rangeType, close.valueType, close.onlyCountWhenUnitInRange, close.alwaysResetCounter, close.cooldownRange, close.counter, close.value));
        ConditionalEventInstance tenSeconds = Host.Pooled("TransformToRider10SecondsCondition").GetComponent<ConditionalEvent>().events[0];
        // This item fires on a 10 second delay alone: its event has no conditions list at all.
        Assert.Equal((10f, null), (tenSeconds.delay, tenSeconds.conditions));
        foreach (string key in new[] { "TransformToRiderWhenTargetFarCondition", "TransformToRiderWhenTargetCloseCondition", "TransformToRider10SecondsCondition" })
            Assert.Equal((false, key != "TransformToRiderWhenTargetFarCondition"), (Host.Pooled(key).GetComponent<UnitSpawner>().transferHp, Host.Pooled(key).GetComponent<UnitSpawner>().switchIfRanged));
        // The decorative children ship inactive in the pooled templates.
        Assert.False(Host.Pooled("TransformToRiderChronoCondition").transform.FindChild("TimeNinja_Clock").gameObject.activeSelf);
        foreach (string key in new[] { "TransformToRiderDarkKingCondition", "TransformToRiderWhenHealthHalfCondition", "TransformToRiderWhenHealthQuarterCondition" })
            Assert.False(Host.Pooled(key).transform.FindChild("DarkKingSword").gameObject.activeSelf);

        Unit unit = Host.Spawn("TransformToRiderChronoCondition");
        Unit rider = unit.GetComponent<RiderHolder>().riders[0];
        // The blueprint is read before stepping, because the rider is destroyed on the next frame.
        var riderBlueprint = rider.unitBlueprint;
        Host.Step();
        Assert.False(rider);
        UnitSpawner spawner = unit.GetComponentInChildren<UnitSpawner>();
        Assert.Same(riderBlueprint, spawner.unitBlueprint);
        // The rider's blueprint is used for both the melee and the ranged spawn.
        Assert.Same(riderBlueprint, spawner.rangedUnitBlueprint);
    }

    [Fact]
    public void AdaptiveThrowsTakeARangedWeaponsProjectileAndItsColour()
    {
        Assert.All(Host.Pooled("AdaptiveSenseiBurstThrow").GetComponentsInChildren<ParticleSystem>(), p => Assert.Equal(1.6f, p.startSize));
        Unit unit = Host.Spawn("Bow", "AdaptivePirateQueenThrow", "AdaptiveSenseiBurstThrow");
        Host.Step();
        GameObject arrow = Host.Worn(unit, "Bow").GetComponent<RangeWeapon>().ObjectToSpawn;
        // With a bow worn, every SpawnObject on the unit throws the bow's projectile.
        Assert.All(unit.GetComponentsInChildren<SpawnObject>(), s => Assert.Same(arrow, s.objectToSpawn));
        Color paint = arrow.GetComponent<MeshRenderer>().material.color;
        GameObject burst = Host.Worn(unit, "AdaptiveSenseiBurstThrow");
        // The burst's particles, particle material and trail material all take the arrow's colour.
        Assert.Equal(paint, burst.GetComponentInChildren<ParticleSystem>().startColor);
        Assert.Equal(paint, burst.GetComponentInChildren<ParticleSystemRenderer>().material.color);
        Assert.Equal(paint, burst.GetComponentInChildren<ParticleSystemRenderer>().trailMaterial.color);
        // A further frame leaves the number of materials unchanged, so recolouring does not leave
        // new Material instances behind.
        int materials = Resources.FindObjectsOfTypeAll(typeof(Material)).Length;
        Host.Step();
        Assert.Equal(materials, Resources.FindObjectsOfTypeAll(typeof(Material)).Length);

        Unit unarmed = Host.Spawn("shogunSword", "AdaptivePirateQueenThrow", "AdaptiveSenseiBurstThrow");
        Host.Step();
        // With only a melee weapon there is no projectile to take, and the throws keep their own
        // Bomb and Wind objects.
        Assert.Equal(new[] { "Bomb", "Wind" }, unarmed.GetComponentsInChildren<SpawnObject>().Select(s => s.objectToSpawn.name));
    }
}
