/*
 * Serializable record pairing a character name, defaulting to "unnamed", with a loadout.
 */
using UnityEngine;

[System.Serializable]
public class NamedCharacter
{
    public string name = "unnamed";
    public Loadout combatGear;
}
