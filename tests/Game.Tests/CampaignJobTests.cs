/*
 * Drives the PlanetMap scene through scripted input and checks the campaign it builds, saves,
 * loads and runs. Each test calls Start, then Play with newline-separated commands such as frames,
 * down, up and tap of a key, click, slider, dropdown and show. The text Play returns lists labels,
 * and assertions read state through the Campaign shorthand, objects found by name, and files in
 * SaveFolder. Engine.Reset between two starts lets a test check that the second start loads what
 * the first wrote. Walk turns a distance into a key hold, and Armies finds party objects by name
 * suffix.
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>Campaign jobs on the example's PlanetMap scene.</summary>
public class CampaignJobTests : SceneTest
{
    /// <summary>
    /// Read through the master on every access, so after Engine.Reset and a new Start it returns
    /// the new campaign rather than the old one.
    /// </summary>
    static CampaignMaster Campaign => Master.staticMaster.campaignMaster;

    [Fact]
    public void NewCampaign_BuildsTheSystemAndWritesItsFiles()
    {
        Start("PlanetMap", 3);
        Play("frames 5");

        Assert.InRange(Campaign.activeSystem.planetsList.Count, 1, 3);
        Assert.True(File.Exists(Path.Combine(SaveFolder, "debugcharactername.cmp")));
        Assert.Single(Directory.GetFiles(SaveFolder, "*.sol"));
        // Exactly one .pln file per planet, named after its key in planetsList; sorting both sides
        // makes the check ignore dictionary and directory order.
        Assert.Equal(Campaign.activeSystem.planetsList.Keys.OrderBy(k => k),
            Directory.GetFiles(SaveFolder, "*.pln").Select(Path.GetFileNameWithoutExtension).OrderBy(k => k));
        Assert.Contains("Pirates", Campaign.factionsDict["Great Faction"].subfactions.Keys);
        Assert.All(Campaign.activeSystem.planetsList.Values.SelectMany(p => p.settlements), s => Assert.NotEmpty(s.facilities));
        // Without this, the Assert.All above would pass vacuously on a system with no settlements
        // at all.
        Assert.NotEmpty(Campaign.activeSystem.planetsList.Values.SelectMany(p => p.settlements));
        // One to two settlements per subfaction and planet, as rolled.
        Assert.All(Campaign.activeSystem.planetsList.Values.SelectMany(p => p.settlements.GroupBy(s => s.ownerRef)), g => Assert.InRange(g.Count(), 1, 2));
        Assert.Equal("Your Party", Campaign.playerParty.partyName);
        Assert.NotEmpty(Campaign.playerParty.armyRoster.squadsList[0].positions);
        Assert.NotNull(Campaign.playerCharacter.combatGear.primaryWeapon);
    }

    [Fact]
    public void LoadCampaign_TheSameStartLoadsTheSave()
    {
        Start("PlanetMap", 3);
        Play("frames 5");
        string[] planets = Campaign.activeSystem.planetsList.Keys.ToArray();
        string squad = Campaign.playerParty.armyRoster.squadsList[0].squadName;

        // Engine.Reset clears the running scene but SaveFolder keeps its files, so matching planet
        // keys and squad name show the second start loaded the save instead of rolling a new
        // campaign.
        Engine.Reset();
        Start("PlanetMap", 4);
        Play("frames 5");

        Assert.Equal(planets, Campaign.activeSystem.planetsList.Keys.ToArray());
        Assert.Equal(squad, Campaign.playerParty.armyRoster.squadsList[0].squadName);
        // The token's x must come from the loaded party location.
        Assert.Equal(GameObject.Find("PlayerPlanetObject").transform.position.x, Campaign.playerParty.location.x);
    }

    [Fact]
    public void LoadCampaign_ASecondMasterLeavesTheRunningCampaign()
    {
        Start("PlanetMap", 3);
        Play("frames 5");
        CampaignMaster running = Campaign;

        // A copy of the Master object is spawned while a campaign runs; the original campaign
        // object must stay in use and the game must not be left paused or slowed.
        GameObject.Instantiate(GameObject.Find("Master"));
        Play("frames 5");

        Assert.Same(running, Campaign);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LoadCampaign_ASaveHoldingOtherTypesIsRefused()
    {
        // Writes a correctly formatted binary save that holds a list of Version values instead of
        // campaign data, before the scene starts and reads it.
        using (FileStream file = File.Create(Path.Combine(SaveFolder, "debugcharactername.cmp")))
            new BinaryFormatter().Serialize(file, new System.Collections.Generic.List<System.Version> { new System.Version(1, 2) });

        Start("PlanetMap", 3);

        // A SerializationException and no InvalidCastException means the foreign types are
        // rejected while deserializing, not at a later cast.
        Assert.Contains("SerializationException", Log);
        Assert.DoesNotContain("InvalidCastException", Log);
    }

    [Fact]
    public void PlanetMap_ShowsTheActivePlanetOnly()
    {
        Start("PlanetMap", 3);
        string shown = Play("frames 5\nshow");
        string active = Campaign.activePlanet.planetName;

        // Only pieces under the Board child named after the active planet may have visible
        // sprites; every other planet's pieces stay hidden.
        foreach (Transform box in GameObject.Find("Board").transform)
        {
            foreach (Transform piece in box)
                Assert.Equal(box.name == active, piece.GetComponent<SpriteRenderer>().enabled);
        }
        foreach (Transform piece in GameObject.Find(active).transform)
        {
            TileScripting tile = piece.GetComponent<TileScripting>();
            // Children without a TileScripting are skipped.
            if (tile == null) continue;
            float shade = tile.display.material.color.r;
            // The red channel follows elevation bands: at least 80 gives 1, at least 60 gives 0.8,
            // at least 40 gives 0.5, at least 20 gives 0.2, anything lower gives 0; an elevation
            // of 65 must show 0.8.
            Assert.Equal(tile.assignedTile.elevation >= 80 ? 1f : tile.assignedTile.elevation >= 60 ? 0.8f
                : tile.assignedTile.elevation >= 40 ? 0.5f : tile.assignedTile.elevation >= 20 ? 0.2f : 0f, shade);
        }
        Assert.Contains("label LocationText: " + active, shown);
        Assert.Contains("label Token Label: Your Party", shown);
        Assert.True(GameObject.Find("PlayerPlanetObject").GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void PlayerToken_MovesWithWASD()
    {
        Start("PlanetMap", 3);
        Play("frames 5");
        Vector3 start = GameObject.Find("PlayerPlanetObject").transform.position;

        // Fifty frames of W then twenty-five of D; at the rate Walk assumes, 50 frames per 1.5
        // units, that is 1.5 units up and 0.75 to the right.
        Play("down W\nframes 50\nup W\ndown D\nframes 25\nup D\nframes 5");

        Vector3 moved = GameObject.Find("PlayerPlanetObject").transform.position - start;
        Assert.Equal(1.5f, moved.y, 2);
        Assert.Equal(0.75f, moved.x, 2);
    }

    /// <summary>Holds a key long enough to travel d units at the token's 1.5 units a second.</summary>
    string Walk(float d, string positive, string negative) =>
        $"down {(d > 0 ? positive : negative)}\nframes {(int)(System.Math.Abs(d) / 1.5f * 50)}\nup {(d > 0 ? positive : negative)}";

    /// <summary>
    /// The PartyMono check keeps out other scene objects whose names happen to end with the same
    /// suffix.
    /// </summary>
    GameObject[] Armies(string suffix) => Engine.SceneObjects()
        .Where(o => o.name.EndsWith(suffix) && o.GetComponent<PartyMono>() != null).ToArray();

    [Fact]
    public void CampaignClock_SettlementsTakeATurnAndRaiseArmies()
    {
        Start("PlanetMap", 3);
        Play("frames 5");
        uint clock = Campaign.masterTime;
        Planet planet = Campaign.activeSystem.planetsList[Campaign.activePlanet.planetName];
        Settlement town = planet.settlements.First(s => s.ownerRef != "Pirates");
        // The town's head count before the turn, compared with the total after it.
        int people = town.unemployed + town.reserves + town.wounded;

        // Enough frames for the campaign clock to pass one settlement turn, as the timer counter
        // then confirms.
        Play("frames 1510");

        Assert.InRange(Campaign.masterTime - clock, 29u, 31u);
        Assert.Equal(1, DebugCampaignTimer.counter);
        GameObject guard = GameObject.Find(town.guardArmyName);
        // One turn adds 21 people, the same growth SettlementRulesTests expects; adding the guard
        // army's reserves counts the people moved out of the town into its guard.
        Assert.Equal(people + 21, town.unemployed + town.reserves + town.wounded + guard.GetComponent<PartyMono>().campaignParty.reserves);
        foreach (Settlement pirate in planet.settlements.Where(s => s.ownerRef == "Pirates"))
            Assert.NotNull(GameObject.Find(pirate.settlementName + " Raiders"));
        Assert.All(planet.settlements.Where(s => s.ownerRef != "Pirates"), s => Assert.NotNull(GameObject.Find(s.guardArmyName)));
        Assert.All(Armies(" Defense Force"), g => Assert.NotEmpty(g.GetComponent<PartyMono>().campaignParty.armyRoster.squadsList));
    }

    [Fact]
    public void CampaignClock_APirateTownWithFourReservesRaisesRaiders()
    {
        Start("PlanetMap", 3);
        Play("frames 5");
        Settlement pirate = Campaign.activeSystem.planetsList.Values.SelectMany(p => p.settlements).First(s => s.ownerRef == "Pirates");
        pirate.reserves = 3;     // one more is recruited in the turn

        Play("frames 1510");

        // The raiders army must have been given squads, not only spawned.
        Assert.NotEmpty(GameObject.Find(pirate.settlementName + " Raiders").GetComponent<PartyMono>().campaignParty.armyRoster.squadsList);
    }

    [Fact]
    public void MapArmies_RaidersChaseThePlayer_GuardsBindToTheirSettlement()
    {
        Start("PlanetMap", 3);
        Play("frames 1505");
        GameObject player = GameObject.Find("PlayerPlanetObject");
        // The first raiders army whose sprite is enabled.
        GameObject raider = Armies(" Raiders").First(r => r.GetComponent<SpriteRenderer>().enabled);
        float before = Vector2.Distance(raider.transform.position, player.transform.position);

        Play("frames 250");

        // Over 250 frames the raider must close exactly 0.5 units, to two decimals, on the
        // standing player.
        Assert.Equal(before - 0.5f, Vector2.Distance(raider.transform.position, player.transform.position), 2);
        foreach (GameObject guard in Armies(" Defense Force").Where(g => g.GetComponent<SpriteRenderer>().enabled))
        {
            // A guard's targetRef names its home settlement object; the link runs both ways,
            // guardParty and objectiveObject pointing at each other.
            GameObject home = GameObject.Find(guard.GetComponent<PartyMono>().campaignParty.targetRef);
            Assert.Same(guard, home.GetComponent<SettlementBrain>().guardParty);
            Assert.Same(home, guard.GetComponent<MapPartyBrain>().objectiveObject);
        }
    }

    [Fact]
    public void Encounter_HostileArmyTouchingThePlayerStartsABattle()
    {
        Start("PlanetMap", 3);
        Play("frames 1505");
        Vector3 player = GameObject.Find("PlayerPlanetObject").transform.position;
        GameObject raider = Armies(" Raiders").First(r => r.GetComponent<SpriteRenderer>().enabled);
        string raiders = raider.name;
        Vector3 gap = raider.transform.position - player;
        // With the campaign save removed, the file found after the battle starts must have been
        // written by the encounter.
        File.Delete(Path.Combine(SaveFolder, "debugcharactername.cmp"));

        // Walks along x then y onto the raider; the extra frames give the contact time to switch
        // to the combat scene.
        Play(Walk(gap.x, "D", "A") + "\n" + Walk(gap.y, "W", "S") + "\nframes 20");

        Assert.Equal("CombatScene", Engine.ActiveScene);
        Encounter fight = SceneControl.playerEncounter;
        // The raiding army is listed before the player party, and the encounter name joins them in
        // that order.
        Assert.Equal(new[] { raiders, "Your Party" }, fight.involvedArmies.Keys.ToArray());
        Assert.Equal(raiders + " against Your Party", fight.encounterName);
        Assert.Contains(Campaign.activeFights, f => f.encounterName == fight.encounterName);
        Assert.True(File.Exists(Path.Combine(SaveFolder, "debugcharactername.cmp")));
    }

    [Fact]
    public void SpaceView_ZTogglesAndELandsOnAnotherPlanet()
    {
        Start("PlanetMap", 3);
        Play("frames 1505");
        Assert.NotEmpty(Armies(" Defense Force"));
        Vector3 home = GameObject.Find("PlayerPlanetObject").transform.position;
        // Two Z taps go to space and back, leaving the token where it was and visible.
        Play("tap Z\nframes 2\ntap Z\nframes 2");
        Assert.Equal(home, GameObject.Find("PlayerPlanetObject").transform.position);
        Assert.True(GameObject.Find("PlayerPlanetObject").GetComponent<SpriteRenderer>().enabled);
        Play("tap Z\nframes 2");
        Assert.Equal(Master.GameScale.Space, Master.GetScale());
        // GameObject.Find returns only active objects, so in space view the token is inactive or
        // gone.
        Assert.False(GameObject.Find("PlayerPlanetObject") != null);
        GameObject ship = SolarHandler.playerShipTrue;
        Assert.True(ship.activeSelf);
        Planet target = Campaign.activeSystem.planetsList.Values.First(p => p != Campaign.activePlanet);
        // Offset from the ship to the target planet's board position, walked with the same keys
        // before E lands.
        Vector3 gap = BoardControl.VectorFromAddress(target.planetLoc) - ship.transform.position;

        string shown = Play(Walk(gap.x, "D", "A") + "\n" + Walk(gap.y, "W", "S") + "\nframes 2\ntap E\nframes 2\nshow");

        Assert.Equal(Master.GameScale.Planet, Master.GetScale());
        // Landing must look the target planet up by key without a KeyNotFoundException.
        Assert.DoesNotContain("KeyNotFoundException", Log);
        Assert.Same(target, Campaign.activePlanet);
        Assert.False(ship.activeSelf);
        Assert.True(GameObject.Find("PlayerPlanetObject").activeSelf);
        Assert.Contains("label LocationText: " + target.planetName, shown);
        // After landing only the target planet's board box shows its first piece.
        foreach (Transform box in GameObject.Find("Board").transform)
            Assert.Equal(box.name == target.planetName, box.GetChild(0).GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void BackQuote_SwitchesToTheBattleAndBack()
    {
        Start("PlanetMap", 3);
        // One BackQuote tap switches to CombatScene at combat scale; a second returns to PlanetMap
        // with the token present.
        Play("frames 5\ntap BackQuote\nframes 5");
        Assert.Equal("CombatScene", Engine.ActiveScene);
        Assert.Equal(Master.GameScale.Combat, Master.GetScale());

        Play("tap BackQuote\nframes 5");
        Assert.Equal("PlanetMap", Engine.ActiveScene);
        Assert.NotNull(GameObject.Find("PlayerPlanetObject"));
    }

    [Fact]
    public void InGameMenu_PausesSavesMakesNewGamesLoadsAndCloses()
    {
        Start("PlanetMap", 1);
        Play("frames 5\nclick GUIMasterScript.MainMenuButton\nframes 2");
        // Opening the menu pauses time fully.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("label SaveLabel: Saved!", Play("click InGameMenu.SaveGameButton\nshow"));

        string first = Campaign.activeSystem.systemName;
        // Two New Game clicks build two more systems, so with the first start's system there are
        // three .sol files and the name has changed.
        Assert.DoesNotContain("Exception", Play("click InGameMenu.NewGameButton\nclick InGameMenu.NewGameButton"));
        string third = Campaign.activeSystem.systemName;
        Assert.Equal(3, Directory.GetFiles(SaveFolder, "*.sol").Length);
        Assert.NotEqual(first, third);

        // Resume restores normal speed and removes the menu object.
        Play("click InGameMenu.ResumeButton\nframes 2");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GameObject.Find("InGameMenu") != null);

        // Loading brings back the third system, not the first that the earlier Save click stored.
        Play("click GUIMasterScript.MainMenuButton\nframes 2\nclick InGameMenu.LoadGameButton\nframes 3");
        Assert.Equal(third, Campaign.activeSystem.systemName);
        Assert.True(GameObject.Find("Board").transform.Find(Campaign.activePlanet.planetName) != null);
        // Slider position 5 still shows a 3x caption after a load.
        Assert.Contains("label TimeCaption: 3x", Play("slider TimeSlider 5\nshow"));

        Play("click GUIMasterScript.MainMenuButton\nclick InGameMenu.CloseButton");
        // Close quits the application through Host.
        Assert.True(Host.Quit);
    }

    [Fact]
    public void TimeSlider_SetsTheGameSpeedAndCaption()
    {
        Start("PlanetMap", 3);
        string shown = Play("frames 5\nslider TimeSlider 5\nshow");
        // Slider position 5 sets a time scale of 3.
        Assert.Equal(3f, Time.timeScale);
        Assert.Contains("label TimeCaption: 3x", shown);

        Play("click GUIMasterScript.FormationButton");
        Assert.Equal(0f, Time.timeScale);
        // While the formation screen pauses the game, the caption reads Pause even after the
        // slider moves.
        Assert.Contains("label TimeCaption: Pause", Play("slider TimeSlider 1\nshow"));
        Play("click GUIMasterScript.FormationButton");
        // Leaving the formation screen restores 3, the speed from before it opened, not the
        // slider's last value of 1.
        Assert.Equal(3f, Time.timeScale);
    }

    [Fact]
    public void FormationScreen_NamesThePlayersSquadAndPosition()
    {
        Start("PlanetMap", 3);
        string shown = Play("frames 5\nclick GUIMasterScript.FormationButton\nframes 2\nshow");
        Assert.Contains("label SquadButtonText: Your Squad", shown);
        // The position button shows the player character's name.
        Assert.Contains("label PositionButtonText: debugcharactername", shown);
    }

    [Fact]
    public void EquipmentScreen_ShowsAppliesAndResetsTheLoadout()
    {
        Start("PlanetMap", 3);
        Play("frames 5\nclick GUIMasterScript.FormationButton\nframes 2");
        var armor = GameObject.Find("ArmorDropdown").GetComponent<TMPro.TMP_Dropdown>();
        // One option per entry in Indexes.armors, starting on the equipped heavy suit.
        Assert.Equal(Indexes.armors.Count, armor.options.Count);
        Assert.Equal("Heavy Assault Suit", armor.options[armor.value].text);
        int light = armor.options.FindIndex(o => o.text == "Light Recon Suit");

        string shown = Play($"dropdown ArmorDropdown {light}\nclick EquipmentSelection.ApplyButton\nshow");
        Assert.Equal("Light Recon Suit", Campaign.playerCharacter.combatGear.equippedArmor.name);
        // Apply changes the player's combatGear, which is the very loadout object held by the
        // squad's first position.
        Assert.Same(Campaign.playerCharacter.combatGear, Campaign.playerParty.armyRoster.squadsList[0].positions[0].trooperLoadout);
        Assert.Contains("label ArmorName: Light Recon Suit", shown);
        // The light suit has no auxiliary slots: the heavy suit's auxiliary items are shown no more.
        Assert.DoesNotContain("label AuxEquipOneName: Extended Ammunition Reserves", shown);
        Assert.DoesNotContain("label AuxEquipTwoName: Empty Auxilliary Slot", shown);

        // Reset returns the dropdown to the applied light suit, not to option 0 or to the original
        // heavy suit.
        Play("dropdown ArmorDropdown 0\nclick EquipmentSelection.ResetButton");
        Assert.Equal(light, armor.value);

        int heavy = armor.options.FindIndex(o => o.text == "Heavy Assault Suit");
        var aux = GameObject.Find("AuxSupportOneDropdown").GetComponent<TMPro.TMP_Dropdown>();
        int nanites = aux.options.FindIndex(o => o.text == "Auto-Repair Nanites");
        Play($"dropdown ArmorDropdown {heavy}\ndropdown AuxSupportOneDropdown {nanites}\nclick EquipmentSelection.ApplyButton");
        // Closing, reopening and applying again must keep the nanites, so the reopened dropdowns
        // are filled from the applied loadout, which stores this slot at index 1.
        Play("click GUIMasterScript.FormationButton\nclick GUIMasterScript.FormationButton\nframes 2\nclick EquipmentSelection.ApplyButton");
        Assert.Equal("Auto-Repair Nanites", Campaign.playerCharacter.combatGear.supportEquip[1].equipName);
    }
}
