/*
 * Plain data for a tactical objective: a kill count and whether the player was defeated.
 */
using UnityEngine;

public class TactObjective
{
    public ushort kills;
    public bool playerDefeated;
}
