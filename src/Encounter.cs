/*
 * Collects the armies and subfactions in one battle and settles what follows it. Muster is called
 * once for each army token and fills dictionaries keyed by party and subfaction name; SetName then
 * needs at least two armies. The static helpers keep campaignMaster.activeFights in step and work
 * on SceneControl.playerEncounter. CalcCasualties reinforces non-player parties, removes destroyed
 * ones from the scene and from their subfaction, and returns the names of the rest.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Encounter
{
    public Dictionary<string, Subfaction> involvedFactions = new();
    public Dictionary<string, CampaignParty> involvedArmies = new();
    public Master.GameScale location; // Location for battles is always planet, fleets engaging in fleet battles
    public string planetName;
    public Address address;
    public string encounterName;
    /// <summary>
    /// Outcome for each party, keyed by partyName; Muster starts each one at Unresolved.
    /// </summary>
    public Dictionary<string, EncounterOutcome> postBattle = new();

    public EncounterOutcome outcome;

    public enum EncounterOutcome
    {
        Unresolved,
        TotalVictory,
        Withdraw,
        TotalDefeat
    }

    public void Muster(GameObject armyIn)
    {
        CampaignParty party = armyIn.GetComponent<PartyMono>().campaignParty;
        Subfaction owner = Master.staticMaster.campaignMaster.factionsDict["Great Faction"]
            .subfactions[party.factionRef];
        
        // Dictionary.Add throws if a party with the same name is mustered twice.
        postBattle.Add(party.partyName, EncounterOutcome.Unresolved);
        
        involvedFactions.CheckAdd(owner.subfactionTrueName, owner);
        involvedArmies.CheckAdd(party.partyName, party);
    }

    public void SetName()
    {
        string connector = "against";
        List<string> partyNames = new List<string>();
        foreach (var party in involvedArmies.Values)
        {
            partyNames.Add(party.partyName);
        }
        // Uses the first two armies in dictionary order and ignores the rest; parties Alpha and
        // Beta give "Alpha against Beta".
        encounterName = partyNames[0] +" " + connector + " " +partyNames[1];
    }

    public static void RecordEncounter(Encounter fight) // Adds a battle to the active fights list
    {
        Master.staticMaster.campaignMaster.activeFights.Add(fight);
    }

    public static void StrikeEncounter(Encounter fight) //Remove a battle from active fights list
    {
        // List.Remove takes out the first matching entry and does nothing if the fight is not
        // listed.
        Master.staticMaster.campaignMaster.activeFights.Remove(fight);
    }

    public static void ClearPlayerFight() //Clears the playerEncounter object to (optionally) start a new scene
    {
        Debug.Log("Clearing the player encounter");
        // The playerEncounter object is struck from activeFights first, then emptied in place so
        // it can be reused.
        StrikeEncounter(SceneControl.playerEncounter);
        SceneControl.playerEncounter.involvedFactions.Clear();
        SceneControl.playerEncounter.involvedArmies.Clear();
        SceneControl.playerEncounter.postBattle.Clear();
        SceneControl.playerEncounter.planetName = null;
        SceneControl.playerEncounter.encounterName = null;
        SceneControl.playerEncounter.outcome = EncounterOutcome.Unresolved;
    }

    public static List<string> CalcCasualties()
    {
        List<string> survivors = SimpleCalcCasualties();
        return survivors;
    }

    private static List<string> SimpleCalcCasualties()
    {
        List<string> survivors = new();
        foreach (CampaignParty currentParty in SceneControl.playerEncounter.involvedArmies.Values)
        {
            Debug.LogWarning("Examining " + currentParty.partyName);
            
            string playerPartyName = Master.staticMaster.campaignMaster.playerParty.partyName;
            if (currentParty.partyName != playerPartyName)
            {
                currentParty.armyRoster.CalcReinforce(currentParty);
                // The reinforced party is written back under its name, which replaces or adds the
                // subfaction's entry.
                Master.staticMaster.campaignMaster.factionsDict["Great Faction"]
                    .subfactions[currentParty.factionRef].armies[currentParty.partyName] =
                    currentParty;
            }

            currentParty.armyRoster.CheckFightingStatus(); //This removes people with no reserves

            if (currentParty.armyRoster.armyStatus == Roster.ArmyStatus.Destroyed)
            {
                Debug.LogWarning(currentParty.partyName + " has neither troops nor reserves");
                // The token is found by partyName, and Die then removes the party through its
                // subfaction.
                GameObject.Destroy(GameObject.Find(currentParty.partyName));
                Master.staticMaster.campaignMaster.factionsDict["Great Faction"]
                    .subfactions[currentParty.factionRef].armies[currentParty.partyName]
                    .Die();
            }
            else
            {
                // Only parties that are not destroyed are returned.
                survivors.Add(currentParty.partyName);
                Debug.LogWarning(currentParty.partyName + " still alive, disable for debugging and testing");
            }
        }

        return survivors;
    }

    public static void GrantXP(CampaignParty fightingForce)
    {
        
    }
}
