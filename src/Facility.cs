/*
 * Serializable data classes for settlement facilities. Facility stores labor in a two-slot array,
 * CommodityProcessor adds a two-slot production array, Hospital adds three stat boosts, and
 * Housing wraps a two-slot capacity array with checked removal.
 */
using UnityEngine;

[System.Serializable]
public class Facility
{
    public FacilityType facilityType;
    public string facilityName;
    public string description;
    public short starRating;
    public string upgradesInto;
    public string downgradesInto;
    public float baseCost;
    public float buildLimit;

    public short laborNeed
    {
        get { return labor[1]; }
    }

    public short laborHave
    {
        get { return labor[0]; }
    }

    public FacilityStatus status = FacilityStatus.Construction;
    /// <summary>
    /// Slot 0 is labor on hand (laborHave), slot 1 is labor required (laborNeed).
    /// </summary>
    public short[] labor = new short[2];

    /// <summary>
    /// Shared by all facilities; as a static field it is not part of Unity's serialized data.
    /// </summary>
    public static readonly byte[] trainingBonus = new byte[] { 5, 10, 15 };

    public enum FacilityStatus
    {
        Active,
        Construction,
        Repair,
        Rubble
    }

    public enum FacilityType
    {
        Extractor,
        Refinery,
        Factory,
        Warehouse,
        Market,
        Housing,
        CivilianHospital,
        Fun,
        Security,
        LandingPad,
        Spaceport,
        PowerPlant,
        Fortification,
        Barracks,
        MilitaryHospital,
        Training,
        Armory,
        Shipyard,
        TacCommand,
        Shields,
        Recruitment
    }
}

[System.Serializable]
public class CommodityProcessor : Facility
{
    public string commodityIn;
    public string commodityOut;

    public float baseProduction
    {
        get { return production[0]; }
    }

    public float totalProduction
    {
        get { return production[1]; }
    }

    /// <summary>
    /// Slot 0 is base production, slot 1 is total production.
    /// </summary>
    public float[] production = new float[2];
}

[System.Serializable]
public class Hospital : CommodityProcessor
{
    public short[] statBoosts = new short[3];
}

[System.Serializable]
public class Housing : Facility
{
    public bool isMilitary;

    public short currentCapacity
    {
        get { return capacity[0]; }
        set { capacity[0] = value; }
    }

    public short maxCapacity
    {
        get { return capacity[1]; }
        set { capacity[1] = value; }
    }

    /// <summary>
    /// SerializeField lets Unity save this private array; slot 0 is current and slot 1 maximum, and
    /// the properties read and write those slots.
    /// </summary>
    [SerializeField]
    private short[] capacity = new short[2];

    public void Add()
    {
        capacity[0]++;
    }

    public void Add(short amountIn)
    {
        capacity[0] += amountIn;
    }

    public void Remove()
    {
        if (capacity[0] >= 1)
        {
            capacity[0]--;
        }
        else
        {
            Debug.LogError(string.Format("Not enough population in {0}, have only {1}", facilityName, capacity[0]));
        }
    }

    /// <summary>
    /// Subtracts only when enough are present; otherwise it logs an error and leaves the count as
    /// it was, so 3 present with 5 asked leaves 3.
    /// </summary>
    public void Remove(short amountOut)
    {
        if (capacity[0] >= amountOut)
        {
            capacity[0] -= amountOut;
        }
        else
        {
            Debug.LogError(string.Format("Not enough population in {0}, have only {1}", facilityName, capacity[0]));
        }
    }
}
