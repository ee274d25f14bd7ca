using System;
using System.Collections.Generic;

[Serializable]
public class Faction
{
    // Not much to it so far
    public string factionTrueName; // Internal, not for presentation
    public string factionDisplayName;
    public Dictionary<string, Subfaction> subfactions = new();

    public Dictionary<string, FactionOpinion> factionOpinionsDict = new();

    public Faction()//CONSTRUCTOR for new
    {
            
    }

    /// <summary>
    /// Opinion entries are copied by reference. The pairs line up because Keys and Values of one
    /// dictionary enumerate in the same order.
    /// </summary>
    public Faction(Faction factionIn)//CONSTRUCTOR for copy
    {
        factionTrueName = factionIn.factionTrueName;
        factionDisplayName = factionIn.factionDisplayName;
        
        // Making fresh opinion objects that contain all of the same previous output
        List<string> subfaction = new List<string>(factionIn.factionOpinionsDict.Keys);
        List<FactionOpinion> stat = new List<FactionOpinion>(factionIn.factionOpinionsDict.Values);
        for (byte i = 0; i < subfaction.Count; i++)
        {
            factionOpinionsDict.Add(subfaction[i], stat[i]);
        }

        // Runs the same DeepCopy once per subfaction, each time replacing the one before. An empty
        // source leaves subfactions as the new empty dictionary.
        for (byte i = 0; i < factionIn.subfactions.Count; i++)
        {
            subfactions = factionIn.subfactions.DeepCopy();
        }

    }

    public Faction Clone()//Necessary for cloning all the faction information, this should at least be ready to go for settlements, etc.
    {
        return new Faction(this);
    }
}
