/*
 * Spawns an armed hostile from zombiePrefab each time more than 10 seconds of scaled time pass, so
 * none appear while time is paused.
 */
using UnityEngine;

public class ZombieTesting : MonoBehaviour
{
    public GameObject zombiePrefab;
    float time;

    private void Update()  {
        time += Time.deltaTime;
        if (time> 10f)
        {
            SpawnHostile();
            time = 0f;
        }
    }

    private void SpawnHostile() {
        GameObject zombie = Instantiate(zombiePrefab);
        // Clones give each spawn its own weapons and armor instead of sharing the Indexes
        // templates.
        zombie.Control().actor.weaponsList.Add(Indexes.weapons["Assault Rifle"].Clone());
        zombie.Control().actor.weaponsList.Add(Indexes.weapons["Pistol"].Clone());
        zombie.Control().actor.armor = Indexes.armors["Medium Combat Suit"].Clone();
        // enemyFaction is the name that LocalRendering colors red in combat.
        zombie.Control().actor.factionOwnerName = "enemyFaction";
        zombie.Control().actor.Initialize();
        zombie.Control().actor.primaryWeapon = zombie.Control().actor.weaponsList[0];
        zombie.Activate();
    }
}
