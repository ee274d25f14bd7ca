/*
 * Holds an entity's combat state and derives its live stats from its gear. Initialize must run
 * once after armor, gear and weaponsList are set: it picks the first weapon, computes speed,
 * applies passive support gear, then adds level-based boosts. Incoming hits pass through
 * CalcDamage, which lets Armor.TakeDamage absorb them while the armor has at least 1 durability.
 * CheckDead reads what hp remains.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//Entities, or objects organized into groups that are live in this file. Vehicles may also be found there, but not as
//organized as things that require a player.
[Serializable]
public class CombatEntity
{
    public EntityArchetype archetype; //Used by camera to decide what the object is and what to do with it
    public String name;
    public String factionOwnerName;

    public float speedModifier;
    public readonly float baseSpeed = Indexes.infantryBaseMoveSpeed;
    public float adjustedSpeed;
    public byte level; //Current Level

    public Armor armor;
    /// <summary>
    /// Index 0 is current hp and index 1 is the maximum.
    /// </summary>
    public float[] hp = { 10, 10}; // Damage is subtracted from HP

    public ushort weaponSlot; //DO NOT CHANGE WITHIN A FIGHT
    public List<Weapon> weaponsList = new();
    public Weapon primaryWeapon;

    public bool sprinting = false;
    public bool aiming = false;
    public bool embarked = false;

    public Loadout gear;
    public VehicleMono vehicleStuff; // Only fetched at initialization

    public void Initialize()
    {
        Debug.Log("Creating CombatEntity");
        primaryWeapon = weaponsList[0];
        CalcMoveSpeed();
        CalcPassiveGearEffects();
        CalcUnsungXPBonus();
    }

    public float CalcMoveSpeed() // Used every tick
    {
        speedModifier = 0;
        if (sprinting)
        {
            speedModifier += baseSpeed;
        }

        // Example: baseSpeed 5, speedPenalty 1 and sprinting give 5 - 1 + 5 = 9; aiming then
        // halves this to 4.5.
        adjustedSpeed = baseSpeed - armor.speedPenalty + speedModifier;
        if (aiming)
        {
            adjustedSpeed /= 2;
        }
        
        return adjustedSpeed;
    }

    private void CalcPassiveGearEffects()
    {
        foreach (var support in gear.supportEquip)
        {
            if (support.archetype == SupportEquip.Archetype.Passive)
            {
                if (support.where == "ammo")
                {
                    foreach (var weapon in weaponsList)
                    {
                        // The result is truncated to short, so 45 rounds with power 1.5 become 67.
                        weapon.reserveRounds = (short)(weapon.reserveRounds * support.power);
                    }
                }
                if (support.where == "armorDurability")
                {
                    armor.durability[0] += support.power;
                    // Max durability follows the boosted current value, so armor at 40 of 50 with
                    // power 10 ends at 50 of 50.
                    armor.durability[1] = armor.durability[0];
                }
            }
        }
    }

    /// <summary>
    /// Each call adds the boosts again, so calling it twice stacks them.
    /// </summary>
    public void CalcUnsungXPBonus()
    {
        Debug.Log("Calculating experience boosts");
        foreach (Weapon gun in weaponsList)
        {
            gun.damage = (short)(gun.damage + (short)FixedBoost(level));
            gun.range = gun.range + (short)FixedBoost(level);
            gun.magazineReloadDelay = gun.magazineReloadDelay * PercentReduction(level);
        }

        if (vehicleStuff == null)
        {
            // Vehicles skip the hp boost; infantry gain max hp and are refilled to it.
            hp[1] += (short)FixedBoost(level);
            hp[0] = hp[1];
        }
        
    }

    private float FixedBoost(byte level)
    {
        float level2 = level - SquadXP.fixedGains;
        // If fixedGains were 2, level 5 would give 2 * (5 - 2) = 6; any level below fixedGains
        // gives a negative boost.
        return SquadXP.fixedGains * level2;
    }

    private float PercentReduction(byte level) //For reducing the reload time
    {
        float level2 = level - SquadXP.percentGains;
        return (1 - (SquadXP.percentGains * level2));
    }    

    public void GetHit(Weapon gun, CombatEntity shooter)
    {
        float damageTemp = CalcDamage(gun.damage);
        hp[0] -= damageTemp;
    }

    /// <summary>
    /// With reduction 3, a hit of 8 takes 5 from armor at 1 or more durability and nothing from hp,
    /// while armor below 1 lets all 8 through.
    /// </summary>
    private float CalcDamage(float damageIn)
    {
        if(armor != null)
        {
            if(armor.durability[0] >= 1)
            {
                return armor.TakeDamage(damageIn);
            }
            return damageIn;
        }
        return damageIn;
    }

    public void CycleWeapons()
    {
        Debug.Log("CombatEntity: cycle weapon called");
        if (weaponsList != null)
        { 
            // From the last slot it wraps back to 0, so three weapons cycle 0, 1, 2, 0.
            if (weaponSlot == weaponsList.Count -1)
            {
                weaponSlot = 0;
                primaryWeapon = weaponsList[weaponSlot];
                Debug.Log("Weapon is now" + primaryWeapon.weaponName);
            }
            else
            {
                weaponSlot += 1;
                primaryWeapon = weaponsList[weaponSlot];
                Debug.Log("Weapon is now" + primaryWeapon.weaponName);
            }
        }
    }

    public bool CheckDead() //Life status
    {
        if (hp[0] <= 0)
        {
            return true;
        }
        return false;
    }

    public enum EntityArchetype
    {
        Infantry,
        Vehicle,
        Equipment,
        CoverObject,
        VehicleInteractPoint
    }
}
