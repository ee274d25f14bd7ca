using UnityEngine;

//Map Bump Script also handles individual armies actually coming together in confrontation
public class MapBumpScript : MonoBehaviour
{
    // Should be attached to anything that detects bumping into a planet or army prefab
    private void OnTriggerEnter2D(Collider2D collision)
    {
        CollisionLogic(collision);
    }

    void CollisionLogic(Collider2D collision)
    {
        if (CalculateHostile(collision.gameObject)) // player contained within
        {
            // Combat starts only when the other collider is the player token itself, not one of
            // its children.
            if (collision.gameObject.gameObject.name == "PlayerPlanetObject")
            {
                // This party is mustered before the player token.
                SceneControl.playerEncounter.Muster(gameObject);
                SceneControl.playerEncounter.Muster(Master.staticMaster.playerTokenTrue);
                SceneControl.playerEncounter.SetName(); // flair for this is local, we only record the name, the object is what actually gets named
                Encounter.RecordEncounter(SceneControl.playerEncounter);
                SceneControl.PrepareEnterCombat("CombatScene");
            }
        }
    }

    /// <summary>
    /// Determines whether either the bumped party or this party is hostile, works for child'ed parties
    /// </summary>
    bool CalculateHostile(GameObject bumpedObject)
    {
        bool output = false;
        bool isChild = false;

        // A collider that is a child of the player token uses the parent's party for its faction.
        if (bumpedObject.gameObject.transform.parent != null)
        {
            if (bumpedObject.gameObject.transform.parent.name == "PlayerPlanetObject")
            {
                isChild = true;
            }
        }

        string factionRef;

        if (isChild)
        {
            factionRef = bumpedObject.gameObject.transform.parent.GetComponent<PartyMono>().campaignParty.factionRef;

        }
        else
        {
            factionRef = bumpedObject.gameObject.GetComponent<PartyMono>().campaignParty.factionRef;
        }

        // Both faction references must exist as keys in the subfaction dictionary, or the lookup
        // throws.
        Subfaction mean = Master.staticMaster.campaignMaster.factionsDict["Great Faction"].subfactions[factionRef];
        Subfaction mine = Master.staticMaster.campaignMaster.factionsDict["Great Faction"].subfactions[gameObject.GetComponent<PartyMono>().campaignParty.factionRef];

        // Hostility holds whenever either side is flagged, so one flagged side is enough.
        if (mean.isCrazyPirate || mine.isCrazyPirate)
        {
            output = true;
        }
        else
        {
            output = false;
        }

        return output;
    }
}
