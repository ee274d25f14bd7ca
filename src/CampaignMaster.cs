using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds the whole campaign state. Many members read through Master.staticMaster.campaignMaster
/// rather than this, so they act on the live instance whatever instance is called.
/// </summary>
[Serializable]
public class CampaignMaster
{
    /// <summary>
    /// Counted by AddSecond; uint, so it wraps to zero after about 4.29 billion seconds.
    /// </summary>
    public uint masterTime;// Global timekeeping
    
    public NamedCharacter playerCharacter = new();
    public Faction playerFaction = new();
    public Subfaction playerSubfaction = new();
    public CampaignParty playerParty = new();
    public SolarSystem activeSystem = new();//Current system the player is in
    public Planet activePlanet = new();//Current planet the player is in 
    public Dictionary<string, Faction> factionsDict = new();
    public Diplomacy diplomacy = new();//Inter-faction relations
    public List<Encounter> activeFights = new();// List of all battles in the system, refreshed on load

    /// <summary>
    /// Bounds passed to Common.Roll for settlements per planet per subfaction.
    /// </summary>
    private short settlementMin = 1;
    private short settlementMax = 3;

    public CampaignMaster()//Constructor
    {
        
    }
    
    /// <summary>
    /// Order matters: the system and active planet must exist before Indexes.BuildMoreStuff,
    /// settlements and the player, since SetSpawnPoint and the settlement loop read them.
    /// </summary>
    public void CampaignGenesis()//Only use for generating a NEW GAME, not recreating a save state, call BEFORE you activate your new GameScene
    {
        //Set active planet and system... literally everything else flows from it
        activeSystem = BoardControl.SystemGenesis();
        activePlanet = activeSystem.planetsList.RandomThing();
        
        // Runs after the system is built and before any Indexes lookups in the settlement and
        // squad setup.
        Indexes.BuildMoreStuff(); //Darn post-creation asset modifications

        //Settlements aren't async for the time being
        SettlementGenesis();
        PlayerGenesis();
    }

    /// <summary>
    /// Needs factionsDict to already hold "Great Faction" with a "Player" subfaction, or the
    /// lookups throw KeyNotFoundException.
    /// </summary>
    private void PlayerGenesis()
    {
        CampaignMaster staticCM = Master.staticMaster.campaignMaster;
        playerFaction = staticCM.factionsDict["Great Faction"];
        playerSubfaction = staticCM.factionsDict["Great Faction"].subfactions["Player"];
        //Player Character
        playerCharacter.name = "debugcharactername";
        
        //Player Party
        playerParty.partyLeader = playerCharacter;
        playerParty.partyName = "Your Party";
        playerParty.factionRef = playerSubfaction.subfactionTrueName;
        // The spawn point depends on activePlanet, so CampaignGenesis must set it first.
        playerParty.location = SetSpawnPoint();
        playerParty.hostPlanet = staticCM.activePlanet.planetName;
        playerParty.purpose = CampaignParty.PartyObjective.Player;
        playerParty.onPlanet = CampaignParty.Planetside.planet;
        // Must run before armyRoster.Initialize so the player squad is in the list being
        // initialized.
        SquadGenesis();
        playerParty.armyRoster.Initialize();

        //Adding to playerSubfaction's armies list
        staticCM.playerSubfaction.armies.Add(playerParty.partyName, playerParty);
    }

    /// <summary>
    /// Builds the player's loadout and one-position squad. Assumes playerParty.armyRoster is not
    /// null and its squadsList is empty, since the XP grant hits index 0.
    /// </summary>
    private void SquadGenesis()
    {
        Loadout debugLoadout = new Loadout();
        debugLoadout.loadoutName = "Player Loadout";
        debugLoadout.equippedArmor = Indexes.armors["Heavy Assault Suit"].Clone();
        debugLoadout.primaryWeapon = Indexes.weapons["Assault Rifle"].Clone();
        debugLoadout.secondaryWeapon = Indexes.weapons["Pistol"].Clone();
        debugLoadout.supportEquip.Add(Indexes.auxSupportGear["Comms Pack"]);
        debugLoadout.supportEquip.Add(Indexes.auxSupportGear["Extended Ammunition Reserves"]);
        // Support gear is added by reference to the index entries; armor and weapons are cloned.
        debugLoadout.supportEquip.Add(Indexes.auxSupportGear["Empty Auxilliary Slot"]);
        
        playerCharacter.combatGear = debugLoadout;
            
        
        //Creating a squad
        Squad playerSquad = new Squad();
        playerSquad.leader = playerParty.partyLeader;
        playerSquad.squadName = "Your Squad";
        playerSquad.primaryObjective = Squad.StandardObjective.Player;
        playerSquad.positions.Add(new SquadPosition());
        playerSquad.positions[0].positionName = playerSquad.leader.name;
        // The same Loadout object is shared by the character and the squad position, so changes
        // through one show in the other.
        playerSquad.positions[0].trooperLoadout = debugLoadout;
        
        Master.staticMaster.campaignMaster.playerParty.armyRoster.squadsList.Add(playerSquad);
        DebugLevelPlayer();

        void DebugLevelPlayer()
        {
            // Index 0 is only the player squad if SquadGenesis added the first squad.
            Master.staticMaster.campaignMaster.playerParty.armyRoster.squadsList[0].experience.AddXP(150);
        }
    }
    
    /// <summary>
    /// For every non-player subfaction on every non-volcanic planet, adds a rolled number of
    /// settlements to both the planet and the subfaction.
    /// </summary>
    private void SettlementGenesis() // Creates settlements and puts them on their maps
    {
        //The important bit: creates settlements and puts them at a location
        
        Debug.Log("Setting up settlements...");
                
        List<Subfaction> subfactionsByRef = new (Master.staticMaster.campaignMaster.factionsDict["Great Faction"].subfactions.Values);
        //Create some towns, place them in the binary space map and the solar system map
        for(short i = 0; i < subfactionsByRef.Count; i++) // Cycles through Great Faction subfactions
        {
            Debug.Log("Building settlements for faction " + subfactionsByRef[i].subfactionTrueName);
            
            // The planet list is copied so it can be walked by index; the loop bound reads the
            // live count, which must match the copy.
            List<Planet> systemPlanetsRef = new(Master.staticMaster.campaignMaster.activeSystem.planetsList.Values);
            for (short j = 0; j < Master.staticMaster.campaignMaster.activeSystem.planetsList.Count; j++)
            //Cycles through every planet in the system
            //Put every settlement on this planet
            {
                Planet targetPlanet = systemPlanetsRef[j];
                Debug.Log("Putting settlements on the planet " + systemPlanetsRef[j].planetName);
                
                //generate and populate town(s)
                short tempRoll = Common.Roll(settlementMin, settlementMax);
                Debug.Log("Building " + tempRoll + " settlements");
                // A roll of n makes n settlements: with min 1 and max 3 that is 1 or 2, since
                // Roll's max is exclusive.
                for (short roll = 0; roll < tempRoll; roll++)
                {
                    Debug.Log("Building settlement " + roll + " of " + tempRoll);
                    //Condition buildings based on percentages and for now certain enviro conditions:
                    if (targetPlanet.archetype != Planet.PlanetArchetype.volcanic &&
                        !subfactionsByRef[i].isPlayerSub)
                    {
                        //Create the subfaction's settlement from its template
                        Settlement newTown = new Settlement();
                        Subfaction owner = subfactionsByRef[i];
                        newTown.ownerRef = owner.subfactionTrueName;
                        newTown.guardArmyName = "";
                        newTown.settlementName = NameGenerator.GetName(NameGenerator.NameType.settlement);
                        // Both coordinates come from Common.Roll(5, 20), so settlements are not
                        // kept apart and can land on the same spot.
                        newTown.location = new Address(Common.Roll(5, 20), Common.Roll(5, 20));
                        newTown.homePlanet = targetPlanet.planetName;
                        newTown.environment = targetPlanet.archetype;

                        List<Facility> buildingsList = new List<Facility>();
                        buildingsList.AddMany(Indexes.facilitiesIndex["Basic Housing"],
                            Indexes.facilitiesIndex["Basic Barracks"],
                            Indexes.facilitiesIndex["Basic Military Hospital"],
                            Indexes.facilitiesIndex["Basic Recruitment Office"],
                            Indexes.facilitiesIndex["Basic Training Facility"]);
                        buildingsList.Add(Indexes.facilitiesIndex["Basic Tactical Command"]);
                        newTown.Initialize(buildingsList);
                        newTown.unemployed += Common.Roll(5, 40);
                        newTown.reserves += Common.Roll(5, 40);

                        //Adding the settlement to a planet's list 
                        targetPlanet.settlements.Add(newTown); // Put it in the planet's list
                        // Keyed by the generated name; a repeated name throws ArgumentException
                        // from Dictionary.Add.
                        owner
                            .ownedSettlements.Add(newTown.settlementName, newTown); //Adding settlement to the faction
                        Debug.Log($"Created the town " + newTown.settlementName);
                    }
                }
            }
        }

        Debug.Log("Finished with settlement creation");
    }

    /// <summary>
    /// Called once per game second; every 100th second, when masterTime is 100, 200 and so on, the
    /// count flare fires.
    /// </summary>
    public void AddSecond()
    {
        masterTime += 1;
        if (masterTime % 100 == 0)
        {
            Common.FireCountTimeFlare(); 
        }
    }

    public string GetPlanetName() //Getter for player token 
    {
        return activePlanet.planetName;
    }

    public string GetSystemName()
    {
        return activeSystem.systemName;
    }

    /// <summary>
    /// Each planet gets its own regionSize-wide strip along x, after one strip left free. Example:
    /// regionSize 100, active planet at index 1 gives (50 + 200, 50). An active planet not in the
    /// list gets IndexOf -1, so an offset of 0.
    /// </summary>
    public static Address SetSpawnPoint() //To set the player's spawn point
    {
        Address spawnSpot = new Address(BoardControl.regionSize/2, BoardControl.regionSize/2);
        float planetOffset = ((new List<Planet>(Master.staticMaster.campaignMaster.activeSystem.planetsList.Values).IndexOf(Master.staticMaster.campaignMaster.activePlanet)+1) * BoardControl.regionSize);
        spawnSpot.x += planetOffset;
        return spawnSpot;
    }

    /// <summary>
    /// Must run before CampaignGenesis, since settlement and player setup read the "Great Faction"
    /// entry. Calling it twice throws on the duplicate key.
    /// </summary>
    private void BuildDynamicFactions()//Creates the various factions
    {
        Debug.Log("Setting up factions and subfactions...");

        Common.RollTen();
        
        Faction greatFaction = new Faction();
        greatFaction.factionTrueName = "Great Faction";
        
        // Only the "Player" subfaction is flagged isPlayerSub, which keeps settlement generation
        // from giving it towns.
        Subfaction playerFaction = new Subfaction();
        playerFaction.subfactionTrueName = "Player";
        playerFaction.isPlayerSub = true;
        greatFaction.subfactions.Add(playerFaction.subfactionTrueName, playerFaction);
        
        Subfaction medics = new Subfaction();
        medics.subfactionTrueName = "Medics";
        greatFaction.subfactions.Add(medics.subfactionTrueName, medics);
        
        Subfaction pirates = new Subfaction();
        pirates.subfactionTrueName = "Pirates";
        pirates.isCrazyPirate = true;
        greatFaction.subfactions.Add(pirates.subfactionTrueName, pirates);
        
        Subfaction miners = new Subfaction();
        miners.subfactionTrueName = "Miners";
        greatFaction.subfactions.Add(miners.subfactionTrueName, miners);
        
        Subfaction factoryGuys = new Subfaction();
        factoryGuys.subfactionTrueName = "Factory Guys";
        greatFaction.subfactions.Add(factoryGuys.subfactionTrueName, factoryGuys);
        
        Master.staticMaster.campaignMaster.factionsDict.Add(greatFaction.factionTrueName, greatFaction);
        
        Debug.Log("Finished with faction creation");
        
    }
}
