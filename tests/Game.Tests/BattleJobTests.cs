using System.Linq;
using UnityEngine;
using WelnoLia;
using Xunit;

/// <summary>Battle jobs (13-20) on the example's CombatScene, entered on its own or from an encounter on the map.</summary>
public class BattleJobTests : SceneTest
{
    static GameObject Hero => GameObject.Find("Player");
    static CombatEntity Actor(GameObject go) => go.Control().actor;
    static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    static string Text(string label) => Get<TMPro.TextMeshProUGUI>(label).text;
    /// <summary>
    /// Recomputed on each use, so a trooper that has been deactivated drops out; Single() on it
    /// below also needs the hero to carry no AI component.
    /// </summary>
    static GameObject[] Troopers => Engine.SceneObjects().Where(o => o.activeInHierarchy && o.GetComponent<AI>() != null).ToArray();
    static GameObject Token => Master.staticMaster.playerTokenTrue;

    /// <summary>The battle on its own: no hostile army, ZombieTesting adds one every 10 s.</summary>
    void Battle()
    {
        Start("CombatScene");
        Play("frames 3");
    }

    /// <summary>Plays the planet map until the first raiders (30 s) are clear of their settlement, then sets the
    /// player token beside them: their touch starts the encounter, which loads the battle.</summary>
    CampaignParty Encounter()
    {
        Start("PlanetMap");
        Play("frames 2000");
        // First throws if no active pillaging party exists after those frames, which fails the
        // test at this point.
        GameObject raiders = Engine.SceneObjects().First(o => o.activeInHierarchy
            && o.GetComponent<PartyMono>()?.campaignParty.purpose == CampaignParty.PartyObjective.Pillage);
        // Keeps the token on the side where it already lay and only shrinks the gap to 0.3 units:
        // a token at (5,0) and raiders at (1,0) give (1.3,0).
        Token.transform.position = raiders.transform.position + (Token.transform.position - raiders.transform.position).normalized * 0.3f;
        Play("frames 3");
        Assert.Equal("CombatScene", Engine.ActiveScene);
        return raiders.GetComponent<PartyMono>().campaignParty;
    }

    /// <summary>Runs frames until the battle has ended and the planet map is back.</summary>
    void UntilPlanetMap(string then = "")
    {
        // Stops as soon as the scene changes; a battle still running after 600 frames fails the
        // assert below.
        for (int i = 0; i < 600 && Engine.ActiveScene == "CombatScene"; i++) Play("frames 1");
        Assert.Equal("PlanetMap", Engine.ActiveScene);
        // The caller's lines run on the map, ahead of two settling frames, so key releases asked
        // for in a battle land after the return.
        Play(then + "\nframes 2");
    }

    [Fact]
    public void Job13_SetUp_TerrainCoverHeroMechAndTheArmysTroopersNamedByLevel()
    {
        CampaignParty raiders = Encounter();
        Play("frames 2");

        Transform tiles = GameObject.Find("Terrain Tiles").transform;
        // More than 6000 tiles means the whole terrain grid was built, not a partial one.
        Assert.True(tiles.childCount > 6000);
        Color[] shades = { Color.white, Color.grey, Color.black };
        Assert.All(tiles.Cast<Transform>(), t => Assert.Contains(t.GetComponent<Renderer>().material.color, shades));
        Assert.NotEqual(0, GameObject.Find("Cover Objects").transform.childCount);

        Squad squad = Master.staticMaster.campaignMaster.playerParty.armyRoster.squadsList[0];
        Loadout gear = squad.positions[0].trooperLoadout;
        Assert.Equal(squad.level, Actor(Hero).level);
        Assert.Equal(new Vector3(12.96f, 2f, -1f), Hero.transform.position);
        Assert.Equal(gear.equippedArmor.name, Actor(Hero).armor.name);
        Assert.Equal(new[] { gear.primaryWeapon.weaponName, gear.secondaryWeapon.weaponName }, Actor(Hero).weaponsList.Select(w => w.weaponName));
        Assert.True(gear.HasFlag("comms"));
        Assert.True(GameObject.Find("Radar").activeSelf);
        Assert.Equal(new Vector3(13.28f, 2f, -1f), GameObject.Find("Mech(Clone)").transform.position);

        // A slot named X gives "Rookie Pirate X" in a level 1 squad, "Elite Pirate X" in a level 3
        // squad and "Pirate X" at any other level; only Active slots get a trooper.
        var slots = raiders.armyRoster.squadsList.SelectMany(s => s.positions.Where(p => p.trooperStatus == SquadPosition.Status.Active)
            .Select(p => (s.level == 1 ? "Rookie " : s.level == 3 ? "Elite " : "") + "Pirate " + p.positionName));
        // Both sides are sorted, so the check passes only if names and counts match as multisets,
        // whatever order the troopers were spawned in.
        Assert.Equal(slots.OrderBy(n => n), Troopers.Select(t => t.name).OrderBy(n => n));
        Assert.All(Troopers, t => Assert.Equal("enemyFaction", Actor(t).factionOwnerName));
        // The raiders' two squads stand on rows of their own: no two troopers overlap
        Assert.All(Troopers, a => Assert.DoesNotContain(Troopers, b => b != a && Vector2.Distance(a.transform.position, b.transform.position) < 0.32f));
    }

    [Fact]
    public void Job14_HeroOnFoot_UsesAndCarriesTheCrate_WalksSprintsAimsFiresReloadsCycles()
    {
        Battle();
        GameObject hero = Hero, crate = GameObject.Find("Supply Crate");
        Play("down A");
        // Holds A for up to 100 frames until the crate becomes the thing to interact with; if it
        // never does, the E and G taps below act on something else and the asserts fail.
        for (int i = 0; i < 100 && hero.Control().interactObject != crate; i++) Play("frames 1");
        // E uses the crate, which is what brings the rifle's reserve to 120, and the first G picks
        // it up onto the hero's Object Anchor.
        Play("up A\ntap E\ntap G");
        Weapon rifle = Actor(hero).primaryWeapon;
        Assert.Equal(120, rifle.reserveRounds);
        Assert.Equal(crate, hero.Control().carriedObject);
        Assert.Equal("Object Anchor", crate.transform.parent.name);
        Play("tap G\nframes 1");
        Assert.Null(crate.transform.parent);
        Assert.Equal(crate, hero.Control().interactObject);

        float y = hero.transform.position.y;
        Play("down S\nframes 25\nup S");
        float walked = y - hero.transform.position.y;
        Play("down F\ndown S\nframes 25\nup S\nup F\nframes 2");
        Assert.InRange(walked, 0.5f, 1f);
        // y minus the final y is the walk plus the sprint, so the sprint leg alone must exceed
        // twice the walk: a walk of 0.7 needs a sprint over 1.4.
        Assert.True(y - hero.transform.position.y - walked > 2 * walked);

        // Rounds leave where the pointer turns the hero: to his right here
        Play(Point(hero.transform.position + Vector3.right * 3) + "\nframes 2\ndown Mouse0\nframes 1");
        Assert.True(GameObject.Find("Round(Clone)").transform.up.x > 0.95f);
        Assert.Equal(hero.transform.position.x + 1.5f, Get<CameraControl>("Combat Camera").midpoint.x, 2); // halfway to the pointer
        Play("frames 9\nup Mouse0\ndown Mouse1\nframes 1");
        Assert.True(Actor(hero).aiming);
        Assert.True(rifle.magazineRounds < 30);
        short reserve = rifle.reserveRounds;
        // The magazine reads 30 and the reserve has dropped at the very press, while isReloading
        // still holds: rounds move at once and the timer runs after.
        Play("up Mouse1\ntap R");
        Assert.Equal(30, rifle.magazineRounds);
        Assert.True(rifle.reserveRounds < reserve && rifle.isReloading);
        Play("tap Q");
        Weapon pistol = Actor(hero).primaryWeapon;
        Assert.Equal("Pistol", pistol.weaponName);
        // A pistol round, a rifle round, then R with the pistol in hand reloads the pistol alone.
        Play("frames 100\ntap Mouse0\ntap Q\nframes 50\ntap Mouse0\ntap Q");
        // The rifle reads 29 because it was full after the R above and fired once in this
        // sequence; the pistol fired once too.
        Assert.Equal(pistol.magazineCap - 1, pistol.magazineRounds);
        Assert.Equal(29, rifle.magazineRounds);
        Play("tap R");
        Assert.Equal(pistol.magazineCap, pistol.magazineRounds);
        Assert.Equal(29, rifle.magazineRounds);
        Assert.Equal("CombatScene", Engine.ActiveScene);
    }

    [Fact]
    public void Job14_FiringTheReserveDry_TheLastReloadMovesOnlyTheRoundsLeft()
    {
        Battle();
        Weapon rifle = Actor(Hero).primaryWeapon;
        // One round out and R: 179 in reserve, so the last reload finds 29 of the 30 it wants
        Play("tap Mouse0\ntap R\ndown Mouse0");
        // The loop stops the moment the reserve reaches 0, before that last magazine of 29 is
        // fired.
        for (int i = 0; i < 2000 && rifle.reserveRounds > 0; i++) Play("frames 1");
        Assert.Equal(0, rifle.reserveRounds);
        Assert.Equal(29, rifle.magazineRounds);
    }

    [Fact]
    public void Job15_EnemyAI_TheArmedZombieAcquiresTurnsChasesFires_AndNOrdersItToThePointer()
    {
        Battle();
        Play("frames 520");
        // Single throws unless exactly one AI trooper is active at this point.
        GameObject zombie = Troopers.Single();
        Assert.Equal(new[] { "Assault Rifle", "Pistol" }, Actor(zombie).weaponsList.Select(w => w.weaponName));
        Assert.Equal("Medium Combat Suit", Actor(zombie).armor.name);
        Vector3 start = zombie.transform.position;
        Play("frames 150");

        AI ai = zombie.GetComponent<AI>();
        Assert.Equal(Hero, ai.mainObjective.hostileFocus);
        Vector3 toHero = (Hero.transform.position - zombie.transform.position).normalized;
        // A dot product above 0.95 means the zombie faces within about 18 degrees of the hero.
        Assert.True(Vector3.Dot(zombie.transform.up, toHero) > 0.95f);
        // The zombie must have closed more than 2 units on the hero during those 150 frames.
        Assert.True(Vector3.Distance(zombie.transform.position, Hero.transform.position) < Vector3.Distance(start, Hero.transform.position) - 2);
        Assert.True(Actor(zombie).primaryWeapon.magazineRounds < 30);

        Vector3 order = Hero.transform.position + new Vector3(-4, 5, 0);
        Play(Point(order) + "\ntap N");
        Assert.Equal(order.x, ai.targetLocation.x, 2);
        Assert.Equal(order.y, ai.targetLocation.y, 2);
        // The order keeps the hero's z instead of the pointer's.
        Assert.Equal(Hero.transform.position.z, ai.targetLocation.z);
        Play("frames 50");
        Assert.True(Vector2.Distance(zombie.transform.position, order) < Actor(zombie).primaryWeapon.range * 0.25f);
        // Only the log text added after this point is searched, so messages from the chase before
        // the order don't count.
        int seen = Log.Length;
        Play("frames 10");
        Assert.DoesNotContain("AI character on the move", Log.Substring(seen));
    }

    [Fact]
    public void Job16_Damage_HeroRoundsWearTheZombiesArmourBeforeItsHP_AndItsDeathIsAKill()
    {
        Battle();
        Play("frames 520");
        GameObject zombie = Troopers.Single();
        CombatEntity target = Actor(zombie);
        Play("down Mouse0");
        bool hpBeforeArmour = false;
        // Re-aims at the zombie every frame and reloads whenever the magazine empties, for at most
        // 1500 frames or until the zombie is deactivated.
        for (int i = 0; i < 1500 && zombie.activeSelf; i++)
        {
            Play(Point(zombie.transform.position) + "\nframes 1");
            // Set on any frame where HP is below its maximum while the armour still holds at least
            // 1, which would mean a round passed the armour.
            hpBeforeArmour |= target.hp[0] < target.hp[1] && target.armor.durability[0] >= 1;
            if (Actor(Hero).primaryWeapon.magazineRounds == 0) Play("tap R");
        }
        Assert.False(zombie.activeSelf);
        Assert.False(hpBeforeArmour);
        Assert.True(target.armor.durability[0] < 1);
        Assert.Equal(1, BattleMaster.staticBattleMaster.objectives[0].kills);
        Assert.Equal(SquadPosition.Status.Dead, zombie.Control().squadPositionReference.trooperStatus);
        // Some rounds hit cover on the way, which shows cover stops fire.
        Assert.Contains("Hit: Cover(Clone)", Log);
    }

    [Fact]
    public void Job16_GrenadesHurtAllWithinHalfAUnit_AndNanitesRepairArmour()
    {
        // The loadout is chosen on the map's equipment screen and carried into the battle
        Start("PlanetMap");
        Play("frames 3\nclick GUIMasterScript.FormationButton");
        int launcher = Get<TMPro.TMP_Dropdown>("PrimaryWeaponDropdown").options.FindIndex(o => o.text == "Grenade Launcher");
        int nanites = Get<TMPro.TMP_Dropdown>("AuxSupportOneDropdown").options.FindIndex(o => o.text == "Auto-Repair Nanites");
        // Applies the choice, closes the formation screen, and BackQuote is what leads to the
        // battle checked below.
        Play($"dropdown PrimaryWeaponDropdown {launcher}\ndropdown AuxSupportOneDropdown {nanites}\n"
            + "click EquipmentSelection.ApplyButton\nclick GUIMasterScript.FormationButton\ntap BackQuote\nframes 3");
        Assert.Equal("CombatScene", Engine.ActiveScene);

        // Fired beside the mech, the grenade bursts at once on the hero's spot
        CombatEntity hero = Actor(Hero), mech = Actor(GameObject.Find("Mech(Clone)")), crate = Actor(GameObject.Find("Supply Crate"));
        Play(Point(Hero.transform.position + Vector3.up * 3) + "\nframes 2\ntap Mouse0\nframes 2");
        Assert.Contains("Explosion triggered", Log);
        // The hero's armour takes the blast while his HP stays whole; the mech inside half a unit
        // is hurt and the crate outside it is not.
        Assert.True(hero.armor.durability[0] < hero.armor.durability[1]);
        Assert.Equal(hero.hp[1], hero.hp[0]);
        Assert.True(mech.hp[0] < mech.hp[1]);
        Assert.Equal(crate.hp[1], crate.hp[0]);

        float worn = hero.armor.durability[0];
        Play("frames 52");
        // After 52 frames the nanites have put back exactly one point of durability.
        Assert.Equal(worn + 1, hero.armor.durability[0]);
    }

    [Fact]
    public void Job17_Outcome_WalkingOffTheMapWithdraws_AndThePlanetMapSettlesTheFight()
    {
        CampaignParty raiders = Encounter();
        // Sprinting south until the hero walks off the map edge, which ends the battle as a
        // withdrawal.
        Play("down F\ndown S");
        UntilPlanetMap("up S\nup F");

        Assert.Contains("Exiting combat with Withdraw", Log);
        Assert.Empty(SceneControl.playerEncounter.involvedArmies);
        Assert.Contains(raiders.partyName, Master.staticMaster.campaignMaster.factionsDict["Great Faction"].subfactions[raiders.factionRef].armies.Keys);
        Assert.NotNull(GameObject.Find(raiders.partyName));
        Address saved = Master.staticMaster.campaignMaster.playerParty.location;
        // The player object stands 1.5 above the saved location at z -1: a location of (4, 7) puts
        // it at (4, 8.5, -1).
        Assert.Equal(new Vector3(saved.x, saved.y + 1.5f, -1), GameObject.Find("PlayerPlanetObject").transform.position);
    }

    [Fact]
    public void Job18_TacticalPause_SpacePauses_WASDPansTheCamera_HoverShowsBarsAndInfo()
    {
        Battle();
        Play("frames 560\ntap Space");
        Assert.True(TacticalMode.tacticalPause);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GameObject.Find("PauseLabel").activeSelf);
        Assert.True(GameObject.Find("PausePanel").activeSelf);

        Vector3 hero = Hero.transform.position, camera = Camera.main.transform.position;
        Play("down W\nframes 10\nup W");
        Assert.Equal(hero, Hero.transform.position);
        // During the pause W moves the camera 7.5 units over 10 frames while the hero stays put.
        Assert.Equal(7.5f, Vector3.Distance(camera, Camera.main.transform.position), 3);

        GameObject zombie = Troopers.Single();
        // Searches a 7 by 7 grid of points 0.05 apart around the zombie, from offset (-0.15,
        // -0.15) at i 0 to (0.15, 0.15) at i 48, for a point whose raycast hits the zombie's own
        // collider.
        Vector2 spot = Enumerable.Range(0, 49).Select(i => (Vector2)zombie.transform.position + new Vector2(i % 7 - 3, i / 7 - 3) * 0.05f)
            .First(p => Physics2D.Raycast(p, Vector2.zero).collider.gameObject == zombie);
        Play(Point(spot) + "\nframes 1");
        Assert.True(zombie.transform.Find("Status Bars").gameObject.activeSelf);
        Assert.True(zombie.transform.Find("Info Panel").gameObject.activeSelf);
        Assert.Equal("Assault Rifle", zombie.transform.Find("Info Panel/WeaponLabel").GetComponent<TMPro.TextMeshProUGUI>().text);
        // Straight from the zombie onto the hero: the zombie's panel goes
        Play(Point(Hero.transform.position) + "\nframes 1");
        Assert.False(zombie.transform.Find("Info Panel").gameObject.activeSelf);
        // Back on the zombie before unpausing, so the check below shows that unpausing hides its
        // panel even under the pointer.
        Play(Point(spot) + "\nframes 1");

        Play("tap Space\nframes 1");
        Assert.False(TacticalMode.tacticalPause);
        Assert.Equal(1f, Time.timeScale);
        // GameObject.Find is expected to give null, the pause panel having been deactivated.
        Assert.Null(GameObject.Find("PausePanel"));
        Assert.False(zombie.transform.Find("Info Panel").gameObject.activeSelf);
    }

    [Fact]
    public void Job19_BattleHud_BarsReadoutsWeaponPanelPromptReticleCoverTintAndTime()
    {
        Battle();
        CombatEntity hero = Actor(Hero);
        Assert.Equal($"Armor: {hero.armor.durability[0]}/{hero.armor.durability[1]}", Text("ArmorReadout"));
        Assert.Equal($"HP: {hero.hp[0]}/{hero.hp[1]}", Text("HPReadout"));
        Assert.Equal(1f, Get<UnityEngine.UI.Slider>("ArmorBar").value);
        Assert.Equal("Assault Rifle", Text("WeaponLabel"));
        Assert.Equal("[ 30 of 30 ]", Text("AmmoCount"));
        Assert.Equal("180", Text("ReserveReadout"));
        Assert.Equal("[e] to use", Text("PromptCaption"));
        // The time display shows 0.02 just after the battle has started.
        Assert.Equal("0.02", Text("TimeDisplay"));

        Play(Point(Hero.transform.position + Vector3.up * 3) + "\nframes 2\ndown Mouse0\nframes 6\nup Mouse0");
        Assert.Equal($"[ {hero.primaryWeapon.magazineRounds} of 30 ]", Text("AmmoCount"));
        // The reticle grows while the hero fires.
        Assert.True(GameObject.Find("Reticle").transform.localScale.x > 1f);
        // The reload readout shows the firing timer, compared to one decimal place.
        Assert.Equal(Get<oFireControl>("Player").firingTimer, float.Parse(Text("WeaponReload")), 1);
        Play("tap R\nframes 1");
        Assert.Equal("--Reload--", Text("AmmoCount"));

        // Walking into cover tints it by its armour and fades it; leaving restores it
        Play("down S");
        // If the hero never reaches cover within 200 frames, coverObjects[0] below throws.
        for (int i = 0; i < 200 && Hero.Control().coverObjects.Count == 0; i++) Play("frames 1");
        Play("up S\nframes 1");
        Cover cover = Hero.Control().coverObjects[0].GetComponent<Cover>();
        // Green at a quarter alpha is the tint this cover gets for its armour.
        Assert.Equal(new Color(0, 1, 0, 0.25f), cover.rendering.material.color);
        Play("down D");
        for (int i = 0; i < 200 && Hero.Control().coverObjects.Contains(cover.gameObject); i++) Play("frames 1");
        Play("up D\nframes 1");
        Assert.Equal(cover.naturalColor, cover.rendering.material.color);
    }

    [Fact]
    public void Job20_Mech_BoardedWithE_DrivesWithTheAxes()
    {
        Battle();
        GameObject mech = GameObject.Find("Mech(Clone)");
        // At the start the hero stands by the mech, so its Interact Point is what E acts on.
        Assert.Equal("Interact Point", Hero.Control().interactObject.name);
        Play("tap E");
        Assert.Equal("Door", Hero.transform.parent.name);
        Assert.False(Hero.transform.Find("Player Sprite").gameObject.activeSelf);

        float y = mech.transform.position.y;
        Play("down W\nframes 50\nup W");
        // Fifty frames with W move the mech 2 units up, to one decimal place, with the hero
        // carried along as its child.
        Assert.Equal(y + 2f, mech.transform.position.y, 1);
        Assert.True(Hero.transform.IsChildOf(mech.transform));
        Assert.DoesNotContain("Verticle", Log);
    }

    // ---- the rules the jobs rest on ----

    [Fact]
    public void GetHit_ArmourTakesTheHitWhileItHoldsOne_ThenHPTakesItWhole()
    {
        // Durability is read as {current, maximum}; HP starts at {10, 10}, as the assert below
        // shows it untouched.
        var trooper = new CombatEntity { armor = new Armor { durability = new float[] { 3, 10 }, reduction = 1 } };
        var gun = new Weapon { damage = 5 };
        trooper.GetHit(gun, null);
        Assert.Equal(new float[] { 10, 10 }, trooper.hp);
        // The numbers fit the armour losing the damage less its reduction, 3 - (5 - 1) = -1; the
        // overflow goes nowhere, HP takes none of it.
        Assert.Equal(-1f, trooper.armor.durability[0]);
        trooper.GetHit(gun, null);
        // With durability below 1 the whole 5 goes to HP: 10 - 5 = 5.
        Assert.Equal(5f, trooper.hp[0]);
    }

    [Fact]
    public void Victory_AllTroopersDown_MarksTheirSlotsDead_CountsKills_AndAnArmyWithNoReservesIsRemoved()
    {
        CampaignParty raiders = Encounter();
        // No reserves, so losing every trooper destroys the army rather than refilling it.
        raiders.reserves = 0;
        GameObject[] troopers = Troopers;
        foreach (GameObject t in troopers) Actor(t).hp[0] = 0;
        // One frame is enough for the battle to register all the deaths.
        Play("frames 1");
        Assert.All(troopers, t => Assert.False(t.activeSelf));
        Assert.Equal(troopers.Length, BattleMaster.staticBattleMaster.objectives[0].kills);
        // Every slot is checked, not only those that had troopers on the field.
        Assert.All(raiders.armyRoster.squadsList.SelectMany(s => s.positions), p => Assert.Equal(SquadPosition.Status.Dead, p.trooperStatus));
        UntilPlanetMap();

        Assert.Contains("Exiting combat with TotalVictory", Log);
        Assert.Equal(Roster.ArmyStatus.Destroyed, raiders.armyRoster.armyStatus);
        Assert.DoesNotContain(raiders.partyName, Master.staticMaster.campaignMaster.factionsDict["Great Faction"].subfactions[raiders.factionRef].armies.Keys);
        Assert.Null(GameObject.Find(raiders.partyName));
    }

    [Fact]
    public void Defeat_TheHerosDeathEndsTheBattle_TheRaidersLossesAreReinforcedFromReserves()
    {
        CampaignParty raiders = Encounter();
        short reserves = raiders.reserves;
        GameObject fallen = Troopers[0];
        Actor(fallen).hp[0] = 0;
        // The hero and one trooper die in the same frame, so the defeat must still record that
        // trooper's death.
        Actor(Hero).hp[0] = 0;
        Play("frames 1");
        Assert.True(BattleMaster.staticBattleMaster.objectives[0].playerDefeated);
        Assert.Equal(SquadPosition.Status.Dead, fallen.Control().squadPositionReference.trooperStatus);
        UntilPlanetMap();

        Assert.Contains("Exiting combat with TotalDefeat", Log);
        // Each dead slot is refilled from the reserves, so one death costs exactly one reserve and
        // every slot is Active again.
        Assert.Equal(reserves - 1, raiders.reserves);
        Assert.All(raiders.armyRoster.squadsList.SelectMany(s => s.positions), p => Assert.Equal(SquadPosition.Status.Active, p.trooperStatus));
        Assert.NotNull(GameObject.Find(raiders.partyName));
    }
}
