using System;

[Serializable]
public class Armor
{
    public String name = "blank";
    public WeightClass armorClass = WeightClass.light;

    public int primaryEquipSlots = 1;
    public int secondaryEquipSlots;

    /// <summary>
    /// Index 0 is current durability and index 1 is max.
    /// </summary>
    public float[] durability = new float[2];
    public float reduction;

    public float speedPenalty;

    public enum WeightClass 
    {
        heavy,
        medium,
        light,
        powered
    }
    
    public Armor (){}

    /// <summary>
    /// durability values are copied into this instance's own array, so the clone never shares the
    /// origin's array.
    /// </summary>
    public Armor (Armor originIn)
    {
        armorClass = originIn.armorClass;
        name = originIn.name;
        durability[0] = originIn.durability[0];
        durability[1] = originIn.durability[1];
        reduction = originIn.reduction;
        speedPenalty = originIn.speedPenalty;
        primaryEquipSlots = originIn.primaryEquipSlots;
        secondaryEquipSlots = originIn.secondaryEquipSlots;
    }
    
    public Armor Clone()
    {
        return new Armor(this);
    }

    /// <summary>
    /// Reduction comes off each hit, and whatever is left goes into durability. While durability is
    /// above 0, no damage passes through, even when the hit is larger than what is left. Example:
    /// reduction 2 and a hit of 5 costs 3 durability and returns 0.
    /// </summary>
    public float TakeDamage(float damageIn)
    {
        if (durability[0] > 0) //HP above 0?
        {
            damageIn -= reduction; // Apply armor reduction
            if (damageIn > 0)//Armor still taking damage or broken?
            {
                durability[0] -= damageIn;
                damageIn = 0; // Overwrite damage to avoid HP passthrough
            }

            if (damageIn < 0)// Armor negated more than the damage
            {
                damageIn = 0;
            }
        }

        return  damageIn; //Return the total passthrough damage as the CombatEntity damages by function or variable
    }

    /// <summary>
    /// Caps current at max and returns the amount requested, not the amount actually restored.
    /// </summary>
    public float Repair(float fixIn) //Repair Status (positive function) IGNORE CONDITIONALS
    {
        if (Damaged())
        {
            durability[0] += fixIn;
        }

        if (OverflowHP())
        {
            durability[0] = durability[1];
        }
        return fixIn;
    }

    /// <summary>
    /// A max of 0 gives NaN or infinity.
    /// </summary>
    public float DamagePercent()
    {
        return durability[0] / durability[1];
    }

    public bool Damaged()
    {
        return durability[0] < durability[1];
    }

    public bool Depleted()
    {
        return durability[0] <= 0;
    }

    public bool OverflowHP()
    {
        if (durability[0] > durability[1])
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
