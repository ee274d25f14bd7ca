/*
 * Serializable economy and garrison state of one settlement, advanced one turn at a time by
 * CalcTurn. Each turn, capacities are recomputed from Housing facilities and the unemployed pool
 * grows. Wounded then return to reserves when a hospital and barracks room exist, and unemployed
 * are recruited into reserves when a Recruitment facility and room exist. Every facility lookup
 * returns the first facility of the requested type in list order.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Settlement
{
    public List<Facility> facilities = new(); //monuments, economic facilities, govt, and trade hubs
    public short[] labor = new short[3]; //unemployed, capacity
    public short[] military = new short[3]; //reserves, barracks cap, wounded
    enum SettlementArchetype { Planetside, Orbital, Motive }

    SettlementArchetype archetype;
    public Planet.PlanetArchetype environment;
    public Address location;
    public NamedCharacter governor;

    public string settlementName;
    public string homePlanet;
    public string ownerRef;
    public string guardArmyName;

    public short totalPop = 0;
    public bool hasGuardArmy = false;
    public bool playerOwned = false;
    public bool playerManaged = false;

    /// <summary>
    /// Each property reads and writes one array slot, so reserves and military[0] are the same
    /// value.
    /// </summary>
    public short reserves { get => military[0]; set => military[0] = value; }
    public short barracksCap { get => military[1]; set => military[1] = value; }
    public short wounded { get => military[2]; set => military[2] = value; }
    public short unemployed { get => labor[0]; set => labor[0] = value; }
    public short housingCap { get => labor[1]; set => labor[1] = value; }

    /// <summary>
    /// Capacities are recomputed first, so the heal and recruit checks compare against this turn's
    /// capacity. Growth comes before recruiting, so newly grown people can be recruited in the same
    /// turn.
    /// </summary>
    public void CalcTurn()
    {
        GetHousingCaps();
        GrowPopulation();
        HealWounded();
        RecruitReserves();
    }

    public void Initialize()
    {
        GetHousingCaps();
    }

    /// <summary>
    /// Each building goes through MayAddBuilding, so a limited type that is already present is
    /// skipped. Afterwards every facility in the list, including ones added earlier, is set Active.
    /// </summary>
    public void Initialize(List<Facility> buildingsIn)
    {
        foreach(Facility building in buildingsIn)
        {
            TryAddBuilding(building);
        }
        foreach (Facility building in facilities)
        {
            building.status = Facility.FacilityStatus.Active; //on initializing from worldgen
        }
    }

    private void HealWounded()
    {
        if (MayHealWounded()) //if pre-checks are met
        {
            TryHealWounded();
        }
    }

    private void RecruitReserves()
    {
        if (MayRecruit()) //if pre-checks are met
        {
            TryRecruit();
        }
    }

    private void AddBuilding(Facility buildingIn)
    {
        facilities.Add(buildingIn);
        switch (buildingIn.facilityType)
        {
            // Capacities are recomputed only when these two types are added. GetHousingCaps itself
            // counts any Housing instance, whatever its facilityType.
            case Facility.FacilityType.Barracks:
            case Facility.FacilityType.Housing:
                GetHousingCaps();
                break;
            default:
                break;
        }
    }

    private bool HasFacility(Facility.FacilityType buildingType)
    {
        foreach (Facility facility in facilities)
        {
            if (facility.facilityType == buildingType) return true;
        }
        return false;
    }

    /// <summary>
    /// Healing needs at least one wounded, a military or civilian hospital, and reserves below the
    /// first Barracks' own maxCapacity rather than the summed barracksCap. The cast throws
    /// InvalidCastException if that Barracks is not a Housing.
    /// </summary>
    private bool MayHealWounded()
    {
        bool hasWounded = false;
        bool hasHealer = false;
        bool hasSpace = false;
        bool goAhead = false;
        if (wounded >= 1) hasWounded = true;
        if (HasFacility(Facility.FacilityType.MilitaryHospital) || HasFacility(Facility.FacilityType.CivilianHospital)) hasHealer = true;
        if (HasFacility(Facility.FacilityType.Barracks))
        {
            
            short militaryCap = ((Housing)GetBuilding(Facility.FacilityType.Barracks)).maxCapacity;
            if (reserves < militaryCap) hasSpace = true; //we can heal safely
        }
        if(hasWounded && hasHealer && hasSpace) goAhead = true;

        return goAhead;
    }

    /// <summary>
    /// Unlike MayHealWounded, room here is measured against the summed barracksCap.
    /// </summary>
    private bool MayRecruit()
    {
        bool gotTroops = false;
        bool hasRecruiter = false;
        bool hasRoom = false;
        bool goAhead = false;

        if (HasFacility(Facility.FacilityType.Recruitment)) hasRecruiter = true;
        if (unemployed >= 1) gotTroops = true;
        if (reserves < barracksCap) hasRoom = true;
        if (gotTroops && hasRecruiter && hasRoom) goAhead = true;

        return goAhead;
    }

    private bool MayAddBuilding(Facility building)
    {
        // Any buildLimit other than -1 is treated as at most one facility of that type per
        // settlement.
        if (building.buildLimit != -1f) //if there's a limit to how many can exist at one planet,
        {
            Facility.FacilityType bType = building.facilityType;
            foreach (Facility brother in facilities)
            {
                if (brother.facilityType == bType) return false; //if we have the same building, don't build the new one
            }
            return true;
        }
        return true; //if there's no limit, build without bothering to check.
    }

    /// <summary>
    /// Each call raises unemployed by 21 in total: 1 here and 20 in DebugBoost.
    /// </summary>
    private void GrowPopulation()
    {
        unemployed++;
        DebugBoost();
    }

    private void DebugBoost()
    {
        unemployed += 20;
    }

    private void TryHealWounded()
    {
        Hospital readyMedical;
        // The military hospital is preferred when both kinds exist. The cast throws if the chosen
        // facility is not a Hospital.
        if (HasFacility(Facility.FacilityType.MilitaryHospital))
        {
            readyMedical = (Hospital)GetBuilding(Facility.FacilityType.MilitaryHospital);
        }
        else
        {
            readyMedical = (Hospital)GetBuilding(Facility.FacilityType.CivilianHospital);
        }
        // If fewer are wounded than the rate, FindChangedRate decides how many move over; no more
        // than the barracks have room for are healed.
        short rate = Common.FindChangedRate((short)(barracksCap - reserves), (short)readyMedical.baseProduction);
        // When enough are wounded, exactly rate move to reserves. Otherwise
        // FindChangedRate(wounded, rate) sets the smaller move.
        if (wounded >= rate)
        {
            wounded -= rate;
            reserves += rate;
        }
        else
        {
            short change = Common.FindChangedRate(wounded, rate);
            wounded -= change;
            reserves += change;
        }
    }

    private void TryRecruit()
    {
        // Throws if the Recruitment facility is not a CommodityProcessor. No more than the barracks
        // have room for are recruited.
        short rate = Common.FindChangedRate((short)(barracksCap - reserves), (short)(((CommodityProcessor)GetBuilding(Facility.FacilityType.Recruitment)).baseProduction));
        // When enough people are unemployed, exactly rate move to reserves. Otherwise
        // FindChangedRate(unemployed, rate) decides how many move.
        if (unemployed >= rate)
        {
            unemployed -= rate;
            reserves += rate;
        }
        else
        {
            short change = Common.FindChangedRate(unemployed, rate);
            unemployed -= change;
            reserves += change;
        }
    }

    private void TryAddBuilding(Facility buildingIn)
    {
        if (MayAddBuilding(buildingIn))
        {
            AddBuilding(buildingIn);
        }
    }

    /// <summary>
    /// Returns null when no facility matches, which is why callers check HasFacility first.
    /// </summary>
    private Facility GetBuilding(Facility.FacilityType buildingType)
    {
        foreach (Facility b in facilities)
        {
            if (b.facilityType == buildingType) return b;
        }
        return null;
    }

    private void GetHousingCaps()
    {
        // Caps are reset before summing. For example, military Housing of 10 and 5 plus civilian
        // Housing of 20 give barracksCap 15 and housingCap 20.
        barracksCap = 0; housingCap = 0;
        foreach (Facility building in facilities)
        {
            if (building is Housing housing) //failsafe if cast failure
            {
                if (housing.isMilitary)
                {
                    barracksCap += housing.maxCapacity;
                }
                else
                {
                    housingCap += housing.maxCapacity;
                }
            }
        }
    }

    /// <summary>
    /// The star rating is a one-based index into Facility.trainingBonus, so 1 star reads
    /// trainingBonus[0]. It expects a starRating of at least 1 and returns 0 when there is no
    /// Training facility.
    /// </summary>
    public byte GetTrainingBonus()
    {
        if (HasFacility(Facility.FacilityType.Training))
        {
            byte trainingStars = (byte)GetBuilding(Facility.FacilityType.Training).starRating;
            return Facility.trainingBonus[trainingStars - 1];
        }
        return 0;
    }

    public byte GetSquadCap()
    {
        if(HasFacility(Facility.FacilityType.TacCommand))
        {
            // The cap equals the TacCommand star rating, taken from the first such facility.
            return (byte)GetBuilding(Facility.FacilityType.TacCommand).starRating;
        }
        return 0; //each level increases squad cap by +1
    }
}
