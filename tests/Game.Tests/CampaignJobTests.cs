using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Campaign jobs on the example's PlanetMap scene.</summary>
public class CampaignJobTests : SceneTest
{
    static CampaignMaster Campaign => Master.staticMaster.campaignMaster;

    [Fact]
    public void NewCampaign_BuildsTheSystemAndWritesItsFiles()
    {
        Start("PlanetMap", 3);
        Play("frames 5");

        Assert.InRange(Campaign.activeSystem.planetsList.Count, 1, 3);
        Assert.True(File.Exists(Path.Combine(SaveFolder, "debugcharactername.cmp")));
        Assert.Single(Directory.GetFiles(SaveFolder, "*.sol"));
        Assert.Equal(Campaign.activeSystem.planetsList.Keys.OrderBy(k => k),
            Directory.GetFiles(SaveFolder, "*.pln").Select(Path.GetFileNameWithoutExtension).OrderBy(k => k));
        Assert.Contains("Pirates", Campaign.factionsDict["Great Faction"].subfactions.Keys);
        Assert.All(Campaign.activePlanet.settlements, s => Assert.NotEmpty(s.facilities));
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

        Engine.Reset();
        Start("PlanetMap", 4);
        Play("frames 5");

        Assert.Equal(planets, Campaign.activeSystem.planetsList.Keys.ToArray());
        Assert.Equal(squad, Campaign.playerParty.armyRoster.squadsList[0].squadName);
        Assert.Equal(GameObject.Find("PlayerPlanetObject").transform.position.x, Campaign.playerParty.location.x);
    }

    [Fact]
    public void PlanetMap_ShowsTheActivePlanetOnly()
    {
        Start("PlanetMap", 3);
        string shown = Play("frames 5\nshow");
        string active = Campaign.activePlanet.planetName;

        foreach (Transform box in GameObject.Find("Board").transform)
        {
            foreach (Transform piece in box)
                Assert.Equal(box.name == active, piece.GetComponent<SpriteRenderer>().enabled);
        }
        foreach (Transform piece in GameObject.Find(active).transform)
        {
            TileScripting tile = piece.GetComponent<TileScripting>();
            if (tile == null) continue;
            float shade = tile.display.material.color.r;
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

        Play("down W\nframes 50\nup W\ndown D\nframes 25\nup D\nframes 5");

        Vector3 moved = GameObject.Find("PlayerPlanetObject").transform.position - start;
        Assert.Equal(1.5f, moved.y, 2);
        Assert.Equal(0.75f, moved.x, 2);
    }
}
