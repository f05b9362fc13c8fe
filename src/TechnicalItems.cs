/*
 * Sets up four Unity behaviours for TABS units, each finding its unit as the first Unit under its
 * own root object in Start and acting on it every frame. One doubles weapon ranges and attacks
 * within the summed range. One spawns a second unit and pins its rigidbodies to the first. One
 * keeps the unit from walking. One paints the unit's body with this object's material.
 */
using System.Collections.Generic;
using UnityEngine;
using Landfall.TABS;
using Landfall.TABS.UnitEditor;

public class WeaponRangeDoubler : MonoBehaviour
{
    Unit unit;
    Weapon[] weapons;
    void Start()
    {
        unit = gameObject.transform.root.gameObject.GetComponentInChildren<Unit>();
        weapons = unit.GetComponentsInChildren<Weapon>();
        // Each weapon's range is doubled before it is added, so weapons of 5 and 10 become 10 and
        // 20 and the preferred distance becomes 30.
        float totalRange = 0f;
        foreach (Weapon weapon in weapons)
        {
            weapon.maxRange *= 2;
            totalRange += weapon.maxRange;
            unit.api.UpdateECSValues();
        }
        unit.m_PreferedDistance = totalRange;
    }
    void Update()
    {
        // Attack is called every frame while a target exists within the preferred distance, aimed
        // at the target's main rigidbody.
        if (unit.data.targetData && unit.data.distanceToTarget <= unit.m_PreferedDistance)
        {
            Unit enemy = unit.data.targetData.unit;
            unit.Attack(enemy.data.mainRig.position, enemy.data.mainRig, Vector3.zero);
        }
    }
}

public class FusionMechanic : MonoBehaviour
{
    UnitSpawner unitSpawner;
    Unit unit;
    Unit rider;
    void Start()
    {
        unit = gameObject.transform.root.gameObject.GetComponentInChildren<Unit>();
        unitSpawner = gameObject.GetComponentInChildren<UnitSpawner>();
        // The spawner component is destroyed right after its one Spawn, so this behaviour never
        // spawns another rider.
        rider = unitSpawner.Spawn();
        Destroy(unitSpawner);
    }
    
    void Update()
    {
        if (unit && rider) MirrorRigs(rider, unit);
    }

    void MirrorRigs(Unit follower, Unit target)
    {
        Rigidbody[] followerRigs = follower.data.allRigs.AllRigs;
        Rigidbody[] targetRigs = target.data.allRigs.AllRigs;
        // When both units have the same number of rigs, each rig is matched by index; otherwise
        // only the main rig's position and rotation are copied.
        for (int i = 0; i < followerRigs.Length; i++)
            if (followerRigs.Length == targetRigs.Length)
            {
                followerRigs[i].transform.position = targetRigs[i].transform.position;
                followerRigs[i].transform.rotation = targetRigs[i].transform.rotation;
            }
            else
            {
                follower.data.mainRig.position = target.data.mainRig.position;
                follower.data.mainRig.rotation = target.data.mainRig.rotation;
            }
    }
}

public class StandStill : MonoBehaviour
{
    Unit unit;
    UnitDontWalkFor unitDontWalkFor;
    void Start()
    {
        unit = gameObject.transform.root.gameObject.GetComponentInChildren<Unit>();
        unitDontWalkFor = unit.gameObject.AddComponent<UnitDontWalkFor>();
        // Infinite time, with Go called again every frame, keeps the unit from walking for as long
        // as this component runs.
        unitDontWalkFor.time = float.PositiveInfinity;
        unitDontWalkFor.Go();
    }
    void Update()
    {
        unitDontWalkFor.Go();
    }
}
public class SkinnedChanges : MonoBehaviour
{
    Unit unit;
    Material curMat;
    void Start()
    {
        unit = gameObject.transform.root.gameObject.GetComponentInChildren<Unit>();
        SkinnedMeshRenderer[] curSkinned = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer skinnedMeshRenderer in curSkinned)
            skinnedMeshRenderer.sharedMesh = null;
    }
    void Update()
    {
        curMat = gameObject.GetComponentInChildren<SkinnedMeshRenderer>().materials[0];
        if (curMat)
        {
            SkinnedMeshRenderer[] unitSkinned = unit.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
            // Each frame this builds a new Material per slot from the part's first material, so
            // one renderer with 3 slots gets 3 fresh copies every Update; the copies they replace
            // are destroyed.
            foreach (SkinnedMeshRenderer Skinned in unitSkinned)
            {
                // Renderers under props, weapons, character items or special abilities keep their
                // own materials, so only the rest of the unit is recolored.
                if (!Skinned.gameObject.GetComponentInParent<PropItem>() &&
                !Skinned.gameObject.GetComponentInParent<WeaponItem>() &&
                !Skinned.gameObject.GetComponentInParent<CharacterItem>() &&
                !Skinned.gameObject.GetComponentInParent<SpecialAbility>())
                {
                    List<Material> materials = new List<Material>();
                    foreach (Material material in Skinned.materials)
                    {
                        materials.Add(new Material(curMat));
                        Destroy(material);
                    }
                    Skinned.materials = materials.ToArray();
                }
            }
        }
    }
}
