/*
 * Turn-by-turn AI for one settlement, run on each time broadcast as an observe-orient-decide-act
 * cycle in which only Act does work. Act advances the settlement's turn, lets pirate-owned
 * settlements send out a pillage party, and keeps one guard party. New parties are built from
 * squad templates chosen by reserve count. The troops a party needs move from the settlement's
 * reserves into the party's own. It also records the guard party's name on save and forgets it
 * when a defeat broadcast names that army.
 */
using UnityEngine;
using System.Collections.Generic;

public class SettlementBrain : MonoBehaviour
{
    public Settlement assignedSettlement;
    public SettlementMono settlementMono;
    public GameObject guardParty;

    void Awake()
    {
        // Awake runs before OnEnable, so references are set before the broadcasts can reach this
        // object.
        Assign();
    }

    private void OnEnable()
    {
        Common.SerializeMonoBroadcast += RecordSettlementBrainData;
        Common.ArmyDefeatedBroadcast += ArmyDied;
        Common.CountTimeBroadcast += SettlementOODA;
    }

    private void OnDisable()
    {
        Common.SerializeMonoBroadcast -= RecordSettlementBrainData;
        Common.ArmyDefeatedBroadcast -= ArmyDied;
        Common.CountTimeBroadcast -= SettlementOODA;
    }

    void TrySpawnOffensiveArmy()
    {
        // Only settlements owned by "Pirates" raid. This is tried every turn while reserves are at
        // least 3, but only one raid party per settlement is out at a time.
        if (assignedSettlement.ownerRef == "Pirates" && assignedSettlement.reserves >= 3)
        {
            // The whole reserve count is the budget; with 6 reserves, for example, the party gets
            // a single Fire Team.
            List<Squad> newPartySquads = new(PrototypeChooseSquads(assignedSettlement.reserves, 0, CampaignParty.PartyObjective.Pillage));
            CampaignParty newParty = CampaignParty.ArmyGenesis(this.gameObject, newPartySquads, CampaignParty.PartyObjective.Pillage);
            // The owner refuses a party whose name is taken, by this settlement's raiders still out.
            if (newParty.armyRoster == null) return;
            newParty.InstantiateSelf(false);
            // The settlement loses exactly what the roster needs and the party gains the same
            // amount, so the troop total is unchanged.
            assignedSettlement.reserves -= newParty.armyRoster.CalcNeededForceCount();
            newParty.reserves += newParty.armyRoster.CalcNeededForceCount();
        }
    }

    void SettlementOODA()
    {
        Observe();
        Orient();
        Decide();
        Act();
    }

    void Observe()
    {
    }

    void Orient()
    {
    }

    void Decide()
    {
    }

    void Act()
    {
        // The turn is calculated first, so the raid and the guard draw on reserves after this
        // turn's healing and recruiting. The raid comes before the guard, so it can take reserves
        // the guard would have used.
        assignedSettlement.CalcTurn();
        TrySpawnOffensiveArmy();
        MaySpawnGuardArmy();
    }

    void Assign()
    {
        // Fills whichever reference is unset from SettlementMono on the same object. Since
        // SettlementMono.Assign fills its settlement from this component, at least one of the two
        // must already have assignedSettlement set.
        if(settlementMono == null)
        {
            settlementMono = gameObject.GetComponent<SettlementMono>();
        }
        if(assignedSettlement == null)
        {
            assignedSettlement = gameObject.GetComponent<SettlementMono>().assignedSettlement;
        }
    }

    void RecordSettlementBrainData()
    {
        // The name saved is the guard GameObject's name.
        if (guardParty != null)
            assignedSettlement.guardArmyName = guardParty.name;
    }

    void MaySpawnGuardArmy()
    {
        bool hasParty = false;
        bool hasArmyDataStored = assignedSettlement.hasGuardArmy;
        hasParty = guardParty == null ? false : true;
        // With no live object but a stored guard, the guard is looked up by name. GameObject.Find
        // returns null if no such object is active, and the lookup then runs again on the next
        // turn.
        if (!hasParty && hasArmyDataStored)
        {
            guardParty = GameObject.Find(assignedSettlement.guardArmyName);
            hasParty = true;
            return;
        }
        if (!hasParty && !hasArmyDataStored)
        {
            TrySpawnGuardArmy();
        }
    }

    void TrySpawnGuardArmy()
    {
        // Needs at least 3 reserves, the lowest escort bracket.
        if (assignedSettlement.reserves >= 3)
        {
            // For example, 9 reserves give a Fire Team and a Heavy Assault Team, and 50 or more
            // give five Task Forces.
            List<Squad> newPartySquads = new(PrototypeChooseSquads(assignedSettlement.reserves, assignedSettlement.GetSquadCap(), CampaignParty.PartyObjective.Escort));
            CampaignParty newParty = CampaignParty.ArmyGenesis(this.gameObject, newPartySquads, CampaignParty.PartyObjective.Escort);
            guardParty = newParty.InstantiateSelf(false);
            assignedSettlement.guardArmyName = newParty.partyName;
            assignedSettlement.hasGuardArmy = true;
            assignedSettlement.reserves -= newParty.armyRoster.CalcNeededForceCount();
            newParty.reserves += newParty.armyRoster.CalcNeededForceCount();
        }
    }
    
    /// <summary>
    /// Budgets that fall outside every bracket return an empty list: below 3 for both purposes.
    /// </summary>
    List<Squad> PrototypeChooseSquads(short troopBudget, byte squadCap, CampaignParty.PartyObjective purpose) //simple picker for prototyping AI
    {
        // Brackets are tried from the top. Pillage: 8 or more gives Fire Team and Recon Team, 5 to
        // 7 gives Fire Team, 3 to 4 gives Recon Team. Escort: 10 to 49 gives two Fire Teams, 8 to
        // 9 gives Fire Team and Heavy Assault Team, 5 to 7 gives Fire Team, 3 to 4 gives Heavy
        // Assault Team.
        List<Squad> chosenSquads = new();
        if(purpose == CampaignParty.PartyObjective.Pillage)
        {
            if(troopBudget >= 8)
            {
                chosenSquads.Add(Indexes.squadTemplates["Fire Team"].Clone());
                chosenSquads.Add(Indexes.squadTemplates["Recon Team"].Clone());
                
            }
            else if(troopBudget >= 5 && troopBudget <= 7)
            {
                chosenSquads.Add(Indexes.squadTemplates["Fire Team"].Clone());
            }
            else if(troopBudget >= 3 && troopBudget < 5)
            {
                chosenSquads.Add(Indexes.squadTemplates["Recon Team"].Clone());
            }            
        }
        if(purpose == CampaignParty.PartyObjective.Escort)
        {
            if (troopBudget >= 50)
            {
                for (byte i = 0; i < 5; i++) //should never be called in current conditions anyway
                {
                    chosenSquads.Add(Indexes.squadTemplates["Task Force"].Clone());
                }
            }
            else if (troopBudget >= 10 && troopBudget < 50)
            {
                chosenSquads.AddMany(Indexes.squadTemplates["Fire Team"].Clone(), Indexes.squadTemplates["Fire Team"].Clone());
            }
            else if (troopBudget >= 8 && troopBudget < 10)
            {
                chosenSquads.Add(Indexes.squadTemplates["Fire Team"].Clone());
                chosenSquads.Add(Indexes.squadTemplates["Heavy Assault Team"].Clone());
            }
            else if (troopBudget >= 5 && troopBudget <= 7)
            {
                chosenSquads.Add(Indexes.squadTemplates["Fire Team"].Clone());
            }
            else if (troopBudget >= 3 && troopBudget < 5)
            {
                chosenSquads.Add(Indexes.squadTemplates["Heavy Assault Team"].Clone());
            }
        }
        return chosenSquads;
    }

    void ArmyDied(string passedString)
    {
        if (passedString == assignedSettlement.guardArmyName) //passed string is army name - if defense army is defeated..
        {
            Debug.Log("Defense army defeated, removing from settlement: " + passedString);
            // Clearing both fields sends the next MaySpawnGuardArmy down the spawn branch once
            // guardParty no longer refers to a live object.
            assignedSettlement.guardArmyName = null;
            assignedSettlement.hasGuardArmy = false;
        }
    }
}
