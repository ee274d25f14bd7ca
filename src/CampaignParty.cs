/*
 * Builds and manages an army token on the campaign map. The static factories take a GameObject
 * carrying a SettlementMono and find the owning subfaction in the "Great Faction" by the
 * settlement's ownerRef. They name the party after the settlement, then fill in roster, location
 * and target and register it through TryAddArmy only when MayAddArmy allows. InstantiateSelf turns
 * a party into a scene object, and Die removes it from its subfaction. Parties are found again by
 * partyName and factionRef, so both must match the keys used in the faction dictionaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Container for all data that a piece of the campaign map refers to
/// </summary>
[Serializable]
public class CampaignParty
{
    public enum PartyObjective
    {
        Trade,
        Reinforce,
        Wounded,
        Attack,
        Escort,
        Pillage,
        Player
    }

    public enum Planetside
    {
        space,
        planet
    }
    
    public PartyObjective purpose;
    public string targetRef; //Name of the target thing
    public Address location; //Binary coordinates of map
    public string hostPlanet; //Name of the planet they're on
    public Planetside onPlanet = Planetside.planet; //If they are on the planet, for most armies
    
    /// <summary>
    /// Used as the key in subfaction and planet army dictionaries and in Encounter's dictionaries,
    /// and as the GameObject name that casualty handling searches for; a duplicate name makes those
    /// dictionary Add calls throw.
    /// </summary>
    public string partyName;
    /// <summary>
    /// Key into the Great Faction's subfactions; Die and Encounter look up the owner with it.
    /// </summary>
    public string factionRef;
    public NamedCharacter partyLeader;
    public Roster armyRoster;

    public short reserves;
    public short reserveCap;

    public void NameParty() // Sets the party's name if it doesn't have one
    {
        // Both null and empty count as unnamed, and partyLeader must be set for the name to be
        // built.
        if (partyName == null | partyName == "")
        {
            partyName = partyLeader.name + "'s Party";
        }
    }

    public void GrantXP(short xp)
    {
        // Delegates entirely to the roster, so armyRoster must already exist.
        armyRoster.GrantXP(xp);
    }

    public void ExpendReserves(short count)
    {
        Debug.LogError("Expending reserves!");
        Debug.LogError($"{partyName} expending {count} reserves of {reserves} available");
        reserves -= count;
        Debug.LogError($"Party now has {reserves} remaining");
    }
    
    // STATIC MEMBER FUNCTIONS BEYOND HERE
    
    static public CampaignParty DefenseArmyGenesis(GameObject sponsor)
    {
        // Purpose is set before any check. When the sponsor has no SettlementMono or MayAddArmy
        // refuses, the party still comes back marked Escort, but only partly filled and not
        // registered anywhere.
        CampaignParty newParty = new();
        newParty.purpose = PartyObjective.Escort;

        // A Unity object converts to bool, so this is true only when the component is present.
        if (sponsor.GetComponent<SettlementMono>())
        {
            Settlement settlement = sponsor.GetComponent<SettlementMono>().assignedSettlement;
            Subfaction owner = Master.staticMaster.campaignMaster
                .factionsDict["Great Faction"].subfactions[settlement.ownerRef];
            newParty.partyName = settlement.settlementName + " Defense Force";
            newParty.factionRef = owner.subfactionTrueName;
            
            if (owner.MayAddArmy(newParty))
            {
                //For now, the armies are only set up for settlement defense, the targetRef here is tempoary
                newParty.targetRef = settlement.settlementName;
                newParty.hostPlanet = settlement.homePlanet;
                newParty.location = BoardControl.AddressFromVector(sponsor);
                newParty.armyRoster = new Roster();
                // The roster starts with a single squad cloned from a randomly chosen template,
                // and Initialize then runs on that list.
                newParty.armyRoster.squadsList.Add(Indexes.squadTemplates.RandomThing().Clone());
                newParty.armyRoster.Initialize();
                
                owner.TryAddArmy(newParty);
            }
        }
        return newParty;
    }

    /// <summary>
    /// Like DefenseArmyGenesis, but the caller supplies the squads and purpose; a settlement named
    /// Port with purpose Pillage gives the party "Port Raiders", and Escort gives "Port Defense
    /// Force".
    /// </summary>
    static public CampaignParty ArmyGenesis(GameObject spawningObject, List<Squad> squadsIn, PartyObjective purpose)
    {
        CampaignParty newParty = new();

        if (spawningObject.GetComponent<SettlementMono>())
        {
            Settlement settlement = spawningObject.GetComponent<SettlementMono>().assignedSettlement;
            Subfaction owner = Master.staticMaster.campaignMaster
                .factionsDict["Great Faction"].subfactions[settlement.ownerRef];
            
            string purposeString = "";
            if (purpose == PartyObjective.Escort)
            {
                purposeString = "Defense Force";
            }
            else{ purposeString = "Raiders"; }
            
            newParty.partyName = settlement.settlementName + " " + purposeString;
            newParty.factionRef = owner.subfactionTrueName;
            
            if (owner.MayAddArmy(newParty))
            {
                //For now, the armies are only set up for settlement defense, the targetRef here is tempoary
                newParty.targetRef = settlement.settlementName;
                newParty.hostPlanet = settlement.homePlanet;
                newParty.location = BoardControl.AddressFromVector(spawningObject);
                newParty.purpose = purpose;
                newParty.armyRoster = new Roster();
                newParty.armyRoster.ownerFactionRef = owner.subfactionTrueName;
                // The roster holds the caller's list object itself, so later changes to squadsIn
                // show up in this party.
                newParty.armyRoster.squadsList = squadsIn;
                newParty.armyRoster.Initialize();
                // Training XP from the spawning settlement is granted only after the roster is
                // initialized.
                newParty.GrantXP(settlement.GetTrainingBonus());
                owner.TryAddArmy(newParty);
            }
        }
        else if (spawningObject.GetComponent<SettlementMono>() == null)
            {
                Debug.LogError("Tried to build an army, but can't find the SettlementMono");
            }
        
        return newParty;
    }

    public void Die()
    {
        Debug.Log("Die function called, referring to subfaction function...");
        // Throws KeyNotFoundException if factionRef is not a subfaction of the Great Faction; the
        // removal itself is left to TryRemoveArmy.
        Master.staticMaster.campaignMaster.factionsDict["Great Faction"].subfactions[factionRef].TryRemoveArmy(this);
    }

    public GameObject InstantiateSelf(bool isPlayer = false)
    {
        GameObject armyLocale;
        //Making the party a gameObject
        if (isPlayer)
        {
            // The player branch binds the token to campaignMaster.playerParty rather than to this
            // instance and records the token as playerTokenTrue.
            armyLocale = GameObject.Instantiate(Master.staticMaster.playerTokenPrefab);
            armyLocale.GetComponent<PartyMono>().campaignParty= Master.staticMaster.campaignMaster.playerParty;
            armyLocale.name = "PlayerPlanetObject";
            Master.staticMaster.playerTokenTrue = armyLocale;
        }
        else
        {
            armyLocale = GameObject.Instantiate(BoardControl.staticBoardControl.blankArmy);
            armyLocale.name = partyName;
            armyLocale.GetComponent<PartyMono>().campaignParty = this;
            SpriteRenderer renderer = armyLocale.GetComponent<SpriteRenderer>();
                        
            // Armies on other planets get a token, but it is hidden, so only the active planet's
            // armies show.
            if (Master.staticMaster.campaignMaster.activePlanet.planetName == hostPlanet)
            {
                renderer.enabled = true; //Turn on the renderer for map icons
            }
            else
            {
                renderer.enabled = false; //Turned off the renderer for map icons
            }
        }
        
        Vector3 spawnPoint = BoardControl.VectorFromAddress(location);
        spawnPoint.z = Common.tokenRenderingLayer; //Now that it's been used for position, set move it forward
        armyLocale.transform.position = spawnPoint;
        
        // Only the player token is activated here; other tokens keep the active state of the
        // prefab they were instantiated from.
        if (isPlayer)
        {
            armyLocale.SetActive(true);
        }
            
        return armyLocale;
    }
    
    /// <summary>
    /// Registers the party under partyName in its subfaction's armies and in its host planet's
    /// armies; hostPlanet must be a key in planetsList, and Add throws if either dictionary already
    /// holds the name.
    /// </summary>
    private void AddToArmyRoster(string subfactionName)
    {
        Master.staticMaster.campaignMaster.factionsDict["Great Faction"].subfactions[subfactionName].armies.Add(partyName, this);
        Master.staticMaster.campaignMaster.activeSystem.planetsList[hostPlanet].armies.Add(partyName, this);
        Debug.Log("Added map party to armies list: " + subfactionName + ", " + partyName);
    }
}
