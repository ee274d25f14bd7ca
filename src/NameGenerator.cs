/*
 * Hands out random names for star systems, settlements and people, plus Greek or Hebrew letter
 * words for use as modifiers. System and settlement names come from free pools that SetNameLists
 * fills from the base arrays. GetName draws a name from a pool, then removes it with UpdateList so
 * it is not handed out again until the pool is refilled. When a pool is empty, GetName first tops
 * it up with variants: each system base name plus a space and a Common.Roll number, or each
 * settlement base name prefixed with "New ". Personal names are not pooled; they join a
 * coin-flipped first name list with a random last name.
 */
using System.Collections.Generic;

public static class NameGenerator
{
    private static readonly string[] startingNamesSystem = { 
        "Arcadia", "Helios", "Xerion", "Zenithara", "Nebulon", "Aeloria", "Pyxis", "Hyperion", 
        "Astralara", "Elysium", "Zephyrion", "Celestria", "Aetherius", "Thalassia", "Ignis", 
        "Valyria", "Seraphis", "Nocturna", "Luminara", "Cygnus", "Kepler", "Galilei", "Newton", 
        "Einstein", "Tesla", "Hawking", "Faraday", "Fermmi", "Curie", "Turing", "Mendel", 
        "Heisenberg", "Sagan", "Oppenheimer", "Lovelace", "Hubble", "Maxwell", "Planck" 
    };

    private static readonly string[] startingNamesSettlements = {
        "Nova Haven", "Astroplex", "Nebula Outpost", "Terra Vista", "Starlight Enclave", "Cosmo Haven", "Horizon Station",
        "Astral Outpost", "Nexus", "Celestial Citadel", "Orion Outpost", "Eden", "Lunar Base Alpha", "Nebula Nexus",
        "Galaxy Glade", "Infinity Outpost", "Skyreach Settlement", "Solaris City", "Zenith Haven", "Aurora Metropolis"
    };

    private static List<string> personalMascNames = new();
    private static List<string> personalFemNames = new();
    private static List<string> personalLastNames = new();

    /// <summary>
    /// Names not yet handed out. GetName removes each name it returns, and refills a pool only when
    /// it is empty.
    /// </summary>
    private static List<string> freeSystemsNames = new();
    private static List<string> freeSettlementNames = new();

    public static string GetName(NameType nameType)
    {
        string newName = "";
        switch (nameType)
        {
            case NameType.system:
                if (freeSystemsNames.Count >= 1) //if we have names left
                {
                    
                    newName = freeSystemsNames.RandomThing(); //choose a random free name
                }
                else
                {
                    // The refill adds one numbered variant per base name, so "Kepler" with a roll
                    // of 42 becomes "Kepler 42". List.Remove drops only the first match, so if two
                    // variants roll the same number, that name stays in the pool and can be drawn
                    // again.
                    GenerateMorePlanetNames(); //regenerate the names list
                    newName = freeSystemsNames.RandomThing(); //choose a random free name
                }
                UpdateList(newName, NameType.system); //clear that name from the free list and pass to the taken list
                break;
            case NameType.settlement:
                if (freeSettlementNames.Count >= 1)
                {
                    
                    newName = freeSettlementNames.RandomThing();
                }
                else
                {
                    // Every refill adds the same "New" names, for example "New Eden", because the
                    // base array never changes. After the first refill is used up, settlement
                    // names start to repeat.
                    GenerateMoreSettlementNames();
                    newName = freeSettlementNames.RandomThing();
                }
                UpdateList(newName, NameType.settlement);
                break;
            case NameType.personal:
                if (Common.CoinFlip()) //choose between an M or F name
                {
                    newName = personalFemNames.RandomThing();
                }
                else
                {
                    newName = personalMascNames.RandomThing();
                }
                // The result has the form "First Last", joined by a single space.
                newName += " " + personalLastNames.RandomThing(); //add a random last name
                break;

        }

        return newName;
    }

    /// <summary>
    /// This has to run before the first GetName call, because an empty pool is only refilled with
    /// the suffixed or prefixed variants. Each call refills the pools with the base names alone.
    /// </summary>
    public static void SetNameLists()
    {
        freeSystemsNames.Clear();
        freeSettlementNames.Clear();
        foreach(string name in startingNamesSystem) freeSystemsNames.Add(name);
        foreach(string name in startingNamesSettlements) freeSettlementNames.Add(name);
    }

    /// <summary>
    /// Each call adds startingNamesSystem.Length names and rerolls the number for every base name.
    /// </summary>
    private static void GenerateMorePlanetNames()
    {
        short rand = 0;
        for (ushort baseName = 0; baseName < startingNamesSystem.Length; baseName++)
        {
            rand = Common.Roll(0, 999);
            freeSystemsNames.Add(startingNamesSystem[baseName] + " " + rand.ToString());
        }
    }

    private static void GenerateMoreSettlementNames()
    {
        foreach (string baseName in startingNamesSettlements)
        {
            string randomName = "New " + baseName;
            freeSettlementNames.Add(randomName);
        }
    }

    /// <summary>
    /// Personal names are never pooled, so the default branch leaves every list alone.
    /// </summary>
    private static void UpdateList(string scratchedName, NameType nameType) //removes from the free list
    {
        switch (nameType)
        {
            case NameType.system:
                freeSystemsNames.Remove(scratchedName);
                break;
            case NameType.settlement:
                freeSettlementNames.Remove(scratchedName);
                break;
            default:
                break;
        }
    }

    private static readonly string[] greekLetters =
    {
        "Alpha", "Beta", "Gamma", "Delta", "Epsilon", "Zeta", "Eta",
        "Theta", "Iota", "Kappa", "Lambda", "Mu", "Nu", "Xi", "Omicron",
        "Pi", "Rho", "Sigma", "Tau", "Upsilon", "Phi", "Chi", "Psi", "Omega"
    };

    private static readonly string[] hebrewLetters =
    {
        "Aleph", "Bet", "Gimel", "Dalet", "Hey", "Vav", "Zayin", "Het", "Tet",
        "Yud", "Kaf", "Lamed", "Mem", "Nun", "Samekh", "Ayin", "Pe", "Tsadi",
        "Qof", "Resh", "Shin", "Tav"
    };

    /// <summary>
    /// The number is a zero-based index, so 0 gives "Alpha" or "Aleph" and 23 gives "Omega". An
    /// index past the end of the chosen array returns the empty string; Greek has 24 entries and
    /// Hebrew 22. "Prime" is returned only for a LetterType value outside the two named ones.
    /// </summary>
    public static string GetLetterModifier(ushort number, LetterType letter)
    {
        string letterMod = "";
        switch (letter)
        {
            case LetterType.greek:
                if (number < greekLetters.Length) letterMod = greekLetters[number];
                break;
            case LetterType.hebrew:
                if (number < hebrewLetters.Length) letterMod = hebrewLetters[number];
                break;
            default:
                letterMod = "Prime";
                break;
        }
        return letterMod;
    }

    public enum NameType { system, personal, settlement }
    public enum LetterType { greek, hebrew }
}
