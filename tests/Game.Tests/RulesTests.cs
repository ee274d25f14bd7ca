/*
 * Tests the game's rule classes on objects built in memory: armor damage and repair, squad head
 * counts and reinforcement from party reserves, roster fighting status, squad experience levels, a
 * settlement's turn of growth, healing and recruiting, clock-face bearings between two objects,
 * and the name generator's pools. MakeSquad is shared with the roster tests, which split one army
 * over two squads. The bearing tests create objects through Engine.Prefab, and the name tests swap
 * the static pools and restore them afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ArmorRulesTests
{
    /// <summary>
    /// Current durability at index 0, a maximum of 30 at index 1.
    /// </summary>
    static Armor Make(float current, float reduction) =>
        new Armor { durability = new float[] { current, 30 }, reduction = reduction };

    [Theory]
    [InlineData(10f, 2f, 1f, 0f, 10f)]   // reduction swallows the whole hit
    [InlineData(2f, 2f, 10f, 0f, -6f)]   // durability absorbs all the rest, even past 0
    [InlineData(0f, 2f, 10f, 10f, 0f)]   // broken: the full hit passes through, unreduced
    public void TakeDamage(float current, float reduction, float hit, float passed, float left)
    {
        // With 2 durability and a hit of 10, reduction takes 2 and durability the other 8,
        // reaching -6 with nothing passed; at 0 durability the hit goes through whole and
        // durability stays 0.
        Armor armor = Make(current, reduction);
        Assert.Equal(passed, armor.TakeDamage(hit));
        Assert.Equal(left, armor.durability[0]);
    }

    [Theory]
    [InlineData(10f, 5f, 15f)]
    [InlineData(28f, 5f, 30f)]   // capped at max
    public void Repair_AddsUpToMax_AndReturnsRequested(float current, float fix, float after)
    {
        Armor armor = Make(current, 0);
        // Returns the amount asked for even when the cap cuts it: 28 plus 5 stops at 30, yet 5 is
        // returned.
        Assert.Equal(fix, armor.Repair(fix));
        Assert.Equal(after, armor.durability[0]);
    }
}

public class SquadRulesTests
{
    // One letter per position: A active, W wounded, D dead. Statuses are set after Initialize.
    internal static Squad MakeSquad(string statuses)
    {
        Squad squad = new Squad { squadName = "Test" };
        foreach (char _ in statuses) squad.positions.Add(new SquadPosition());
        squad.Initialize();
        for (int i = 0; i < statuses.Length; i++)
            squad.positions[i].trooperStatus = statuses[i] == 'W' ? SquadPosition.Status.Wounded
                : statuses[i] == 'D' ? SquadPosition.Status.Dead : SquadPosition.Status.Active;
        return squad;
    }

    /// <summary>
    /// Counts Active positions directly, independent of the squad's own totals.
    /// </summary>
    static int ActiveCount(Squad s) => s.positions.Count(p => p.trooperStatus == SquadPosition.Status.Active);

    [Fact]
    public void CalcTotals_CountsFromPositions_WithoutDoubleCounting()
    {
        Squad squad = MakeSquad("AAAWDD");
        // Called twice: totals must be recounted from the positions each time, not added to.
        squad.CalcTotals();
        squad.CalcTotals();
        // For AAAWDD that is 3 active, 6 in all, 1 wounded; the 3 missing are the wounded trooper
        // and the two dead, 6 minus 3.
        Assert.Equal(new short[] { 3, 6, 1 }, squad.troops);
        Assert.Equal(3, squad.FindMissing());
    }

    [Theory]
    [InlineData("AAAA", 5, true, 5, 4, Squad.SquadStatus.Active)]      // nothing missing: reserves untouched
    [InlineData("ADWA", 5, true, 3, 4, Squad.SquadStatus.Active)]      // enough reserves: everyone restored
    [InlineData("ADAA", 0, false, 0, 3, Squad.SquadStatus.SquadWipe)]  // missing and no reserves: wiped
    public void TryReinforce(string statuses, short reserves, bool ok, short reservesAfter, int active, Squad.SquadStatus status)
    {
        // ADWA with 5 reserves: the dead and the wounded positions cost 2, leaving 3, and all 4
        // become active.
        Squad squad = MakeSquad(statuses);
        CampaignParty party = new CampaignParty { reserves = reserves };
        Assert.Equal(ok, squad.TryReinforce(party));
        Assert.Equal(reservesAfter, party.reserves);
        Assert.Equal(active, ActiveCount(squad));
        Assert.Equal(status, squad.status);
        // A full reinforcement brings the active count up to the total.
        if (ok) Assert.Equal(squad.troops[1], squad.troops[0]);
    }

    [Theory]
    [InlineData("DDDA", 0, 2)]
    [InlineData("AADD", 2, 3)]   // the first downed trooper, after active ones
    public void TryReinforce_WithTooFewReserves_SpendsOnlyWhatIsLeft(string statuses, int restored, int active)
    {
        // With one reserve only the first non-active position is restored, index 0 of DDDA and
        // index 2 of AADD; the call still reports success and reserves reach 0.
        Squad squad = MakeSquad(statuses);
        CampaignParty party = new CampaignParty { reserves = 1 };
        Assert.True(squad.TryReinforce(party));
        Assert.Equal(0, party.reserves);
        Assert.Equal(SquadPosition.Status.Active, squad.positions[restored].trooperStatus);
        Assert.Equal(active, ActiveCount(squad));
    }
}

public class RosterRulesTests
{
    [Theory]
    [InlineData(4, 4, Roster.ArmyStatus.Active, Roster.ArmyStatus.Destroyed)]
    [InlineData(4, 2, Roster.ArmyStatus.Active, Roster.ArmyStatus.Losses)]     // exactly half
    [InlineData(4, 1, Roster.ArmyStatus.Losses, Roster.ArmyStatus.Active)]
    [InlineData(200, 99, Roster.ArmyStatus.Losses, Roster.ArmyStatus.Losses)]  // 0.505: in the gap, status kept
    public void CheckFightingStatus(int size, int dead, Roster.ArmyStatus before, Roster.ArmyStatus expected)
    {
        // Two squads, so the counts are summed over the roster.
        int half = size / 2;
        Roster roster = new Roster { armyStatus = before };
        // Dead troopers fill the first squad before the second: size 4 with 2 dead gives DD and
        // AA; size 200 with 99 dead gives 99 dead and 1 active, then 100 active.
        roster.squadsList.Add(SquadRulesTests.MakeSquad(new string('D', System.Math.Min(dead, half)).PadRight(half, 'A')));
        roster.squadsList.Add(SquadRulesTests.MakeSquad(new string('D', System.Math.Max(dead - half, 0)).PadRight(size - half, 'A')));
        roster.CheckFightingStatus();
        // Half dead moves an Active army to Losses, one quarter dead brings a Losses army back to
        // Active, all dead destroys it; 99 of 200 dead leaves Losses as it was.
        Assert.Equal(expected, roster.armyStatus);
    }
}

public class SquadXPRulesTests
{
    [Fact]
    public void AddXP_GainsSeveralLevels_AndCarriesLeftover()
    {
        SquadXP xp = new SquadXP();
        // The numbers imply a requirement of 10 times the level: 10 at level 1, 20 at 2, 30 at 3,
        // 50 at 5.
        xp.AddXP(9);
        Assert.Equal(1, xp.level);
        xp.AddXP(26);             // 35 total: level 2 at 25/20, then level 3 at 5/30
        Assert.Equal(3, xp.level);
        xp.AddXP(24);             // 29/30
        Assert.Equal(3, xp.level);
        xp.AddXP(1);
        Assert.Equal(4, xp.level);
    }

    [Fact]
    public void SetLevel_ClearsProgress_AndRaisesRequirement()
    {
        SquadXP xp = new SquadXP();
        xp.AddXP(9);
        xp.SetLevel(5);           // 0/50; the 9 earlier points are gone
        // 49 of the 50 needed at level 5 keeps the level; one more crosses it.
        xp.AddXP(49);
        Assert.Equal(5, xp.level);
        xp.AddXP(1);
        Assert.Equal(6, xp.level);
    }
}

public class SettlementRulesTests
{
    /// <summary>
    /// Military housing counts toward the barracks cap, other housing toward the civilian cap.
    /// </summary>
    static Housing House(short cap, bool military) =>
        new Housing { facilityType = military ? Facility.FacilityType.Barracks : Facility.FacilityType.Housing, isMilitary = military, maxCapacity = cap, buildLimit = -1 };

    static T Producer<T>(Facility.FacilityType type, float rate) where T : CommodityProcessor, new()
    {
        T f = new T { facilityType = type, buildLimit = -1 };
        // The rate under test goes in the first production slot.
        f.production[0] = rate;
        return f;
    }

    [Fact]
    public void CalcTurn_RecountsHousingCaps_AndGrowsPopulation()
    {
        // Civilian caps 50 and 30 give 80, the one barracks gives 10, and the market adds to
        // neither.
        Settlement town = new Settlement();
        town.facilities.Add(House(50, false));
        town.facilities.Add(House(30, false));
        town.facilities.Add(House(10, true));
        town.facilities.Add(new Facility { facilityType = Facility.FacilityType.Market });
        town.CalcTurn();
        town.CalcTurn();          // caps are rebuilt, not added to
        Assert.Equal(80, town.housingCap);
        Assert.Equal(10, town.barracksCap);
        Assert.Equal(42, town.unemployed);   // 21 a turn; no recruitment facility, so nobody joins
        Assert.Equal(0, town.reserves);
    }

    [Theory]
    [InlineData(true, 0, 2, 5)]     // heal a full rate of 5 from 7 wounded
    [InlineData(false, 0, 7, 0)]    // no hospital: nobody healed
    [InlineData(true, 10, 7, 10)]   // reserves already fill the barracks: nobody healed
    public void CalcTurn_HealsWounded(bool hospital, short reserves, short woundedAfter, short reservesAfter)
    {
        // Seven wounded and a barracks of 10: a hospital heals up to its rate, but only into free
        // barracks room.
        Settlement town = new Settlement { reserves = reserves, wounded = 7 };
        town.facilities.Add(House(10, true));
        if (hospital) town.facilities.Add(Producer<Hospital>(Facility.FacilityType.MilitaryHospital, 5));
        town.CalcTurn();
        Assert.Equal(woundedAfter, town.wounded);
        Assert.Equal(reservesAfter, town.reserves);
    }

    [Theory]
    [InlineData(0, 16, 5)]      // 21 grown this turn, 5 recruited
    [InlineData(10, 21, 10)]    // barracks full: no recruiting
    public void CalcTurn_RecruitsFromUnemployed(short reserves, short unemployedAfter, short reservesAfter)
    {
        // The 21 grown this turn land in unemployed, then recruitment takes up to its rate of 5
        // while barracks room remains.
        Settlement town = new Settlement { reserves = reserves };
        town.facilities.Add(House(10, true));
        town.facilities.Add(Producer<CommodityProcessor>(Facility.FacilityType.Recruitment, 5));
        town.CalcTurn();
        Assert.Equal(unemployedAfter, town.unemployed);
        Assert.Equal(reservesAfter, town.reserves);
    }

    [Fact]
    public void CalcTurn_FewerThanRate_MovesAllThatRemain()
    {
        Settlement town = new Settlement { wounded = 3 };
        town.facilities.Add(House(100, true));
        town.facilities.Add(Producer<Hospital>(Facility.FacilityType.CivilianHospital, 5));
        town.facilities.Add(Producer<CommodityProcessor>(Facility.FacilityType.Recruitment, 30));
        // 3 wounded is under the hospital rate of 5, so all 3 move; 21 unemployed is under the
        // recruiting rate of 30, so all 21 move; 24 fits in a barracks of 100.
        town.CalcTurn();
        Assert.Equal(0, town.wounded);
        Assert.Equal(0, town.unemployed);
        Assert.Equal(24, town.reserves);     // 3 healed + 21 recruited
    }
}

public class BearingRulesTests
{
    [Theory]
    [InlineData(0f, 1f, 0f, 3)]
    [InlineData(0f, 1f, 1f, 1)]
    [InlineData(0f, 0f, 1f, 12)]
    [InlineData(0f, -1f, 1f, 11)]
    [InlineData(0f, -1f, 0f, 9)]
    [InlineData(0f, -1f, -1f, 7)]
    [InlineData(0f, 0f, -1f, 6)]
    [InlineData(0f, 1f, -1f, 5)]
    [InlineData(90f, -1f, 0f, 12)]   // origin turned 90°: world -x is its local up
    public void GetRelativeBearing(float originTurn, float dx, float dy, byte expected)
    {
        // Prefabs stay out of the stand-in's scene, so nothing leaks into other tests.
        GameObject origin = Engine.Prefab(new GameObject("origin"));
        GameObject target = Engine.Prefab(new GameObject("target"));
        // Origin at (5,5), so the bearing must depend on the offset, not on absolute position.
        origin.transform.position = new Vector3(5, 5, 0);
        origin.transform.rotation = Quaternion.Euler(0, 0, originTurn);
        target.transform.position = new Vector3(5 + dx, 5 + dy, 0);
        // Bearings are clock hours from the origin's local up: straight up 12, right 3, down 6,
        // left 9, diagonals 1, 5, 7 and 11.
        Assert.Equal(expected, Common.GetRelativeBearing(origin, target));
    }
}

public class NameGeneratorRulesTests
{
    /// <summary>
    /// Reads the private static pool field by name through reflection.
    /// </summary>
    static List<string> Pool(string field) => (List<string>)typeof(NameGenerator)
        .GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

    // The free pools are static: start from a fresh fill and put the old contents back afterwards.
    static void WithFreshPools(System.Action body)
    {
        List<string> systems = Pool("freeSystemsNames"), towns = Pool("freeSettlementNames");
        // Copies are taken before clearing, because Clear empties the same list object the
        // generator keeps.
        List<string> savedSystems = new List<string>(systems), savedTowns = new List<string>(towns);
        try
        {
            systems.Clear(); towns.Clear();
            // SetNameLists refills the cleared pools from scratch.
            NameGenerator.SetNameLists();
            body();
        }
        finally
        {
            // The finally block puts the old contents back even when an assertion inside body
            // throws.
            systems.Clear(); systems.AddRange(savedSystems);
            towns.Clear(); towns.AddRange(savedTowns);
        }
    }

    static List<string> Draw(NameGenerator.NameType type, int count) =>
        Enumerable.Range(0, count).Select(_ => NameGenerator.GetName(type)).ToList();

    [Fact]
    public void Settlements_NoRepeats_ThenNewPrefixedNames() => WithFreshPools(() =>
    {
        List<string> first = Draw(NameGenerator.NameType.settlement, 20);
        // A fresh pool yields 20 distinct names; the next 20 are still distinct, and each is New
        // plus one of the first 20, Substring(4) cutting off that four-character prefix.
        Assert.Equal(20, first.Distinct().Count());
        List<string> next = Draw(NameGenerator.NameType.settlement, 20);
        Assert.Equal(20, next.Distinct().Count());
        Assert.All(next, n => Assert.Contains(n.Substring(4), first));
        Assert.All(next, n => Assert.StartsWith("New ", n));
    });

    [Fact]
    public void Systems_NoRepeats_ThenNumberedNames() => WithFreshPools(() =>
    {
        List<string> first = Draw(NameGenerator.NameType.system, 38);
        // Once 38 distinct system names are drawn, the next is one of them followed by a space and
        // a number from 0 to 998.
        Assert.Equal(38, first.Distinct().Count());
        string more = NameGenerator.GetName(NameGenerator.NameType.system);
        // LastIndexOf splits at the final space, so base names that contain spaces still match.
        int space = more.LastIndexOf(' ');
        Assert.Contains(more.Substring(0, space), first);
        Assert.InRange(int.Parse(more.Substring(space + 1)), 0, 998);
    });
}
