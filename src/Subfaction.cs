/*
 * Holds a subfaction's identity, leader, armies, settlements, population arrays and experience,
 * along with plain data types for diplomacy and opinions. Armies are kept in a dictionary keyed by
 * party name. TryAddArmy refuses a party whose name is already present, and TryRemoveArmy removes
 * by name. GainXP adds to both the spendable pool and the running total.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class Subfaction
{
    public string factionTrueRef;
    public string factionDisplayRef;

    public string subfactionTrueName;
    public string subfactionDisplayName;

    public NamedCharacter factionLeader;
    public bool isPlayerSub;
    public bool isCrazyPirate;

    public List<NamedCharacter> factionHeroes;
    
    /// <summary>
    /// Keyed by CampaignParty.partyName. A party whose name changes after it is added stays stored
    /// under its old key.
    /// </summary>
    public Dictionary<string, CampaignParty> armies = new Dictionary<string, CampaignParty>();
    public Dictionary<string, Settlement> ownedSettlements = new Dictionary<string, Settlement>();

    public int[] reserves = new int[3];
    public int[] civilians = new int[3];
    public int[] military = new int[3];
    public int[] wounded = new int[3];
    
    public short[] xpPool = new short[2];
    public readonly short heroXPThreshold = 100;
    private short _xpTotal;


    public bool MayAddArmy(CampaignParty army)
    {
        if (armies.ContainsKey(army.partyName)) { return false; }

        else { return true; }

    }

    /// <summary>
    /// On a duplicate name this logs a warning and returns false, so Dictionary.Add is never
    /// reached and does not throw.
    /// </summary>
    public bool TryAddArmy(CampaignParty army)
    {
        bool success = false;
        

        if (MayAddArmy(army))
        {
            armies.Add(army.partyName, army);
            success = true;
        }
        else
        {
            Debug.LogWarning("Tried to add duplicate army to dictionary");
            success = false;
        }

        return success;
    }

    private bool MayRemoveArmy(CampaignParty army)
    {
        if (armies.ContainsKey(army.partyName)) { return true; }
        else { return false; }
    }
    /// <summary>
    /// Removes by name, so any party with the same partyName as a stored one removes that stored
    /// entry. Logs an error and returns false when the name is absent.
    /// </summary>
    public bool TryRemoveArmy(CampaignParty army)
    {
        Debug.Log($"Trying to remove army from list: {army.partyName}");
        bool success = false;

        if (MayRemoveArmy(army))
        {
            armies.Remove(army.partyName);
            success = true;
            Debug.Log("Army removed");
            
        }
        else
        {
            Debug.LogError($"Could not remove requested army: {army.partyName}");
            success = false;
        }
        
        return success;

    }

    public short xpTotal
    {
        get { return _xpTotal; }
    }

    /// <summary>
    /// Both xpPool[0] and the private total grow by the same amount. xpTotal has only a getter,
    /// while xpPool is a public array.
    /// </summary>
    public void GainXP(short xpIn)
    {
        xpPool[0] += xpIn;
        _xpTotal += xpIn;
    }
}

[System.Serializable]
public class Diplomacy
{
    public Dictionary<string, DiplomaticBond> diplomaticTie = new Dictionary<string, DiplomaticBond>();

    public enum DiplomaticStance { war, peace, alliance, truce, struggle }
}

[System.Serializable]
public struct FactionOpinion
{
    Faction faction;
    short opinion;

    public FactionOpinion(Faction factionIn, short opinionIn)
    {
        faction = factionIn;
        opinion = opinionIn;
    }
}

[System.Serializable]
public struct SubfactOpinion
{
    Subfaction subfact;
    short opinion;

    public SubfactOpinion(Subfaction subfactIn, short opinionIn)
    {
        subfact = subfactIn;
        opinion = opinionIn;
    }

}

public struct DiplomaticBond
{
    string subfactionOne;
    string subfactionTwo;
    short value;

    Diplomacy.DiplomaticStance stance;

    /// <summary>
    /// This constructor has no access modifier, so only DiplomaticBond's own code can call it.
    /// </summary>
    DiplomaticBond(string subA, string subB, short valueIn, Diplomacy.DiplomaticStance stanceIn)
    {
        subfactionOne = subA;
        subfactionTwo = subB;
        value = valueIn;
        stance = stanceIn;
    }




}
