/*
 * Describes a trooper's gear set and the support items it carries, with lookups by name or by flag
 * over the support list. Each lookup walks supportEquip in order and returns the first match.
 * GetEquipByName and GetEquipByFlag log an error on a miss and fall back to the "Empty Auxilliary
 * Slot" entry of Indexes.auxSupportGear.
 */
using UnityEngine;
	[System.Serializable]
public class Loadout
{
	public string loadoutName;
	
	public Armor equippedArmor;

	public Weapon primaryWeapon;
	public Weapon secondaryWeapon;

    /// <summary>
    /// Position in this list matters: EquipmentSelection writes the primary support item at index 0
    /// and auxiliary items at indices 1 and 2.
    /// </summary>
    public System.Collections.Generic.List<SupportEquip> supportEquip = new System.Collections.Generic.List<SupportEquip>();

    /// <summary>
    /// String == is an ordinal, case-sensitive comparison; an empty list returns false.
    /// </summary>
    public bool HasFlag(string thing)
    {
        foreach (SupportEquip equipment in supportEquip)
        {
            if (equipment.flag == thing)
            {
                return true;
            }
        }
        return false;
    }

    public SupportEquip GetEquipByName(string name)
    {
        foreach (SupportEquip item in supportEquip)
        {
            if (item.equipName == name)
            {
                return item;    
            }
            
        }
        
        Debug.LogError($"Cannot find equipment by the name '{name}' in the {loadoutName} equipment set");
        return Indexes.auxSupportGear["Empty Auxilliary Slot"];
    }

    public SupportEquip GetEquipByFlag(string soughtFlag)
    {
        foreach (SupportEquip item in supportEquip)
        {
            if (item.flag == soughtFlag)
            {
                return item;    
            }
            
        }
        
        Debug.LogError($"Cannot find flag {soughtFlag} in the {loadoutName} equipment set");
        return Indexes.auxSupportGear["Empty Auxilliary Slot"];
    }

    
}


[System.Serializable]
public class SupportEquip
{
	public string equipName;
	public string description;
	
	public enum SizeRequirement
	{
		Primary, //requires 'weapon slot'
		Secondary //requires 'kit slot'
	}

	public SizeRequirement requirement;
	
	public enum Archetype
	{
		Active, //-damage, -reload, -movespeed
		Passive, //extra stats like vision, morale, etc
		Deployable //deployables that can be launched. Some are deployable-passive, like sensors
	}

	public Archetype archetype;

	public float power;
	public string where; //location on the trooper sprite, will be string currently
	
	public string flag;

    //copy constructor
    public SupportEquip()
    {
        
    }

    /// <summary>
    /// Copies all seven fields into a new object.
    /// </summary>
    public SupportEquip(SupportEquip origin)
    {
        this.equipName = origin.equipName;
        this.description = origin.description;
        this.requirement = origin.requirement;
        this.archetype = origin.archetype;
        this.power = origin.power;
        this.where = origin.where;
        this.flag = origin.flag;
    }

    public SupportEquip Clone()
    {
        return new SupportEquip(this);
    }
}
