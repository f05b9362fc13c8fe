/*
 * Tests clothing items that change a unit's look or one of its weapons: skin material copying,
 * always-open eyes, per-hand weapon flipping and scaling, particle and projectile removal, and the
 * compatibility log. Each test spawns through Host, steps frames, and finds worn copies by their
 * "(Clone)" names.
 */
using System.Linq;
using Landfall.TABS;
using UnityEngine;
using Xunit;

public class ClothesTests
{
    public ClothesTests() => Host.ClearUnits();

    [Fact]
    public void SkinChangesCopiesThePartMaterialOntoTheUnitEveryFrame()
    {
        Unit unit = Host.Spawn("shogunSword", "SkinChanges");
        Host.Step();
        GameObject part = Host.Worn(unit, "SkinChanges");
        // The part's own skinned renderers end with no mesh, so the part itself is not drawn.
        Assert.All(part.GetComponentsInChildren<SkinnedMeshRenderer>(), r => Assert.Null(r.sharedMesh));
        SkinnedMeshRenderer body = unit.transform.FindChild("Body").GetComponent<SkinnedMeshRenderer>();
        Material first = body.materials[0];
        Assert.All(body.materials, m => Assert.Equal("ScarfCloth", m.name));
        // The body gets its own material instance rather than sharing the part's.
        Assert.NotSame(part.GetComponentInChildren<SkinnedMeshRenderer>().material, first);
        Assert.Equal("ScarfCloth", unit.GetComponentInChildren<RiderHolder>().riders[0].transform.FindChild("Body").GetComponent<SkinnedMeshRenderer>().material.name);
        int materials = Resources.FindObjectsOfTypeAll(typeof(Material)).Length;
        Host.Step();
        // Each frame gives the body a new material instance, yet the total number of materials
        // stays the same, so earlier copies do not pile up.
        Assert.NotSame(first, body.materials[0]);
        Assert.Equal(materials, Resources.FindObjectsOfTypeAll(typeof(Material)).Length);
        // Weapons are not recoloured and keep their Steel material.
        Assert.Equal("Steel", Host.Worn(unit, "shogunSword").GetComponentInChildren<SkinnedMeshRenderer>().material.name);
    }

    [Fact]
    public void AlwaysOpenedEyesSpawnsThePooledEyeAndKeepsItOpen()
    {
        GameObject eye = Host.Pooled("AlwaysOpenedEyes_Eye");
        // The spawner's eye is the same pooled object, not a copy.
        Assert.Same(eye, Host.Pooled("AlwaysOpenedEyes").GetComponent<EyeSpawner>().eyeObject);
        Assert.Equal(new[] { "Eye", "EyeBlack" }, eye.GetComponentsInChildren<MeshRenderer>().Select(r => r.material.name));
        Assert.NotNull(eye.GetComponent<EyeKeepOpened>());
        Unit unit = Host.Spawn("AlwaysOpenedEyes");
        Host.Step();
        GooglyEye worn = unit.GetComponentInChildren<GooglyEye>();
        // Closing the eye by hand must be undone on the next frame.
        worn.SetState(GooglyEye.EyeState.Closed);
        Host.Step();
        Assert.Equal(GooglyEye.EyeState.Open, worn.state);
    }

    [Theory]
    [InlineData("FlipRightW", true, -1, -1, -1)]
    [InlineData("FlipLeftW", false, -1, -1, -1)]
    [InlineData("DoublesScaleRightW", true, 1.5, 1.5, 1.5)]
    [InlineData("DoublesScaleLeftW", false, 1.5, 1.5, 1.5)]
    [InlineData("HalfesScaleRightW", true, 0.5, 0.5, 0.5)]
    [InlineData("HalfesScaleLeftW", false, 0.5, 0.5, 0.5)]
    [InlineData("NulifyScaleRightW", true, 0, 0, 0)]
    [InlineData("NulifyScaleLeftW", false, 0, 0, 0)]
    [InlineData("DoublesScaleRightWX", true, 1.5, 1, 1)]
    [InlineData("HalfesScaleRightWX", true, 0.5, 1, 1)]
    [InlineData("DoublesScaleRightWY", true, 1, 1.5, 1)]
    [InlineData("HalfesScaleRightWY", true, 1, 0.5, 1)]
    [InlineData("DoublesScaleRightWZ", true, 1, 1, 1.5)]
    [InlineData("HalfesScaleRightWZ", true, 1, 1, 0.5)]
    [InlineData("DoublesScaleLeftWX", false, 1.5, 1, 1)]
    [InlineData("HalfesScaleLeftWX", false, 0.5, 1, 1)]
    [InlineData("DoublesScaleLeftWY", false, 1, 1.5, 1)]
    [InlineData("HalfesScaleLeftWY", false, 1, 0.5, 1)]
    [InlineData("DoublesScaleLeftWZ", false, 1, 1, 1.5)]
    [InlineData("HalfesScaleLeftWZ", false, 1, 1, 0.5)]
    public void WeaponItemScalesOneHandsWeaponAndDropsItsLodMeshes(string item, bool right, float x, float y, float z)
    {
        Unit unit = Host.Spawn("Bow", "shogunSword", item);
        Host.Step();
        // Spawn lists Bow before shogunSword, so right-hand items act on the bow and left-hand
        // items on the sword. For example, HalfesScaleRightWX gives the bow (0.5, 1, 1).
        Vector3 scaled = Host.Worn(unit, right ? "Bow" : "shogunSword").transform.localScale;
        Assert.Equal((x, y, z), (scaled.x, scaled.y, scaled.z));
        Assert.Equal(Vector3.one, Host.Worn(unit, right ? "shogunSword" : "Bow").transform.localScale);
        GameObject worn = Host.Worn(unit, item);
        // After the item is applied, only its child named Scarf still has a SkinnedMeshRenderer.
        Assert.Equal(new[] { "Scarf" }, worn.GetComponentsInChildren<SkinnedMeshRenderer>().Select(r => r.gameObject.name));
    }

    [Theory]
    [InlineData("RemoveRightWParticles", "Bow", "shogunSword")]
    [InlineData("RemoveLeftWParticles", "shogunSword", "Bow")]
    public void RemoveParticlesDestroysTheChosenWeaponsParticleSystems(string item, string right, string left)
    {
        // Each row puts the bow in the hand that its item targets, so the bow is the weapon
        // stripped in both cases.
        Unit unit = Host.Spawn(right, left, item);
        Host.Step();
        GameObject bow = Host.Worn(unit, "Bow");
        Assert.Empty(bow.GetComponentsInChildren<ParticleSystem>());
        Assert.Empty(bow.GetComponentsInChildren<ParticleSystemRenderer>());
    }

    [Fact]
    public void RemoveProjectilesClearsARangedWeaponAndLeavesAMeleeOne()
    {
        Unit unit = Host.Spawn("Bow", "shogunSword", "RemoveRightWProj", "RemoveLeftWProj");
        Host.Step();
        RangeWeapon bow = Host.Worn(unit, "Bow").GetComponent<RangeWeapon>();
        Assert.Null(bow.ObjectToSpawn);
        Assert.Null(bow.unitToSpawn);
        // The sword's single attack effect survives the projectile removal.
        Assert.Single(Host.Worn(unit, "shogunSword").GetComponent<MeleeWeapon>().attackEffects);
    }

    [Fact]
    public void AddVanillaCompatibilityLogsWhetherTheTagIsVerified()
    {
        var tagged = new GameObject("Tagged") { tag = "Unit(TI)" };
        tagged.AddComponent<AddVanillaCompatibility>();
        var plain = new GameObject("Plain");
        plain.AddComponent<AddVanillaCompatibility>();
        string log = Host.Capture(() => Host.Step(2));
        // Two frames give two messages of each kind, so the component logs every frame. Split
        // yields one piece more than the number of matches.
        Assert.Equal(2, log.Split("Verified Tag is Unit(TI)\n" + "Adding Permanent Script to unit!").Length - 1);
        Assert.Equal(2, log.Split("Undetected Tag is Untagged").Length - 1);
        // The objects are removed so that they do not log during later tests.
        Object.Destroy(tagged);
        Object.Destroy(plain);
    }
}
