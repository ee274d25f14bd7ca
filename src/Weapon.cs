/*
 * Serializable weapon stats plus live state such as ammo counts, the reload flag and recoil. Clone
 * builds a new instance through the copy constructor, which copies every field, so a weapon taken
 * from a shared template keeps its own ammo and recoil.
 */
using System;
using UnityEngine;

[Serializable]
public class Weapon
{
    /// <summary>
    /// Static, so changing it affects every weapon's AimedShots at once.
    /// </summary>
    public static float aimBonus = 1.7f; // multiplier to recoil recovery rate under aiming circumstances
    public string weaponName;
    public FireType fireMode;
    public short shotsPerBurst;
    public short damage;
    public short armorPen;
    public float fireRate;
    public short weaponSize;
    public short magazineCap;
    public short magazineRounds;
    public short reserveRounds;
    public float magazineReloadDelay;
    public bool isReloading;
    public float accuracy;
    public float recoilPerShot;
    public float currentRecoil;
    public float recoilRecoveryRate;
    public float range;
    public float velocity;
    public string bulletReference;

    public enum FireType
    {
        single,
        auto,
        burst,
        beam,
        indirect
    }

    public float AimedShots()
    {
        // With the default 1.7, a recovery rate of 2 returns 3.4.
        return recoilRecoveryRate * aimBonus;
    }

    //Serialization Safety
    public Weapon() { }
    /// <summary>
    /// All fields are values or strings, so the copy shares no mutable state with its source.
    /// </summary>
    public Weapon(Weapon originWeapon)
    {
        weaponName = originWeapon.weaponName;
        fireMode = originWeapon.fireMode;
        shotsPerBurst = originWeapon.shotsPerBurst;
        damage = originWeapon.damage;
        armorPen = originWeapon.armorPen;
        fireRate = originWeapon.fireRate;
        weaponSize = originWeapon.weaponSize;
        magazineCap = originWeapon.magazineCap;
        magazineRounds = originWeapon.magazineRounds;
        reserveRounds = originWeapon.reserveRounds;
        magazineReloadDelay = originWeapon.magazineReloadDelay;
        isReloading = originWeapon.isReloading;
        accuracy = originWeapon.accuracy;
        recoilPerShot = originWeapon.recoilPerShot;
        currentRecoil = originWeapon.currentRecoil;
        recoilRecoveryRate = originWeapon.recoilRecoveryRate;
        range = originWeapon.range;
        velocity = originWeapon.velocity;
        bulletReference = originWeapon.bulletReference;
    }

    public Weapon Clone()
    {
        return new Weapon(this);
    }
}
