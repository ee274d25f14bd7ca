/*
 * Holds a list of CombatEntity objects and has no behaviour.
 */
using System.Collections.Generic;

public class DeploymentRoster
{
    public List<CombatEntity> deployedTroops = new List<CombatEntity>();
}
