/*
 * Names a combat side and flags the player; PlayerFriendly always returns false.
 */
using System;

[Serializable]
public class CombatFaction
{
    public string name = "FactionName";
    public bool isPlayer;
    
    public static bool PlayerFriendly(CombatFaction testedFaction)
    {
        return false;
    }
}
