/*
 * Serializable data for one planet: its tile map, settlements, armies, archetype, and the
 * environment flags and description that follow from that archetype. Initialize rolls the
 * archetype and then derives atmosphere, habitability and description from it. Those three fields
 * hold derived values only after Initialize has run. The copy constructor and Clone carry over the
 * name and a cloned tile map.
 */
using System.Collections.Generic;

[System.Serializable]
public class Planet
{
    public List<WorldTile> tileMap = new List<WorldTile>();
    public List<Settlement> settlements = new List<Settlement>();
    public Dictionary<string, CampaignParty> armies = new Dictionary<string, CampaignParty>();

    public enum PlanetArchetype { garden, barrenRock, toxic, radioactive, volcanic }

    public PlanetArchetype archetype;

    public string planetName;
    public string description;

    public Address planetLoc;
    public float planetSize;

    public bool atmosphere;
    public bool habitable;

    /// <summary>
    /// Only garden worlds come out habitable. Radioactive worlds get an atmosphere on a coin flip,
    /// and every other archetype has fixed values.
    /// </summary>
    private void CalcEnvironment()
    {
        switch (archetype)
        {
            case PlanetArchetype.garden:
                atmosphere = true;
                habitable = true;
                break;
            case PlanetArchetype.barrenRock:
                atmosphere = false;
                habitable = false;
                break;
            case PlanetArchetype.toxic:
            case PlanetArchetype.volcanic:
                atmosphere = true;
                habitable = false;
                break;
            case PlanetArchetype.radioactive:
                atmosphere = Common.CoinFlip();
                habitable = false;
                break;
            // Reached only when archetype holds a value outside the five named ones.
            default:
                atmosphere = true;
                habitable = false;
                break;
        }
    }

    private void WriteDesc()
    {
        switch (archetype)
        {
            case PlanetArchetype.garden:
                description = "This planet has life comparable to Terra of old legends, and suitable for human habitaiton.";
                break;
            case PlanetArchetype.barrenRock:
                description = "A rocky planet without an atmosphere. Pretty in its own way.";
                break;
            case PlanetArchetype.toxic:
                description = "Truly alien life is able to thrive here, despite being noxious to life forms from outside this planet.";
                break;
            case PlanetArchetype.radioactive:
                description = "This is a harsh, irradiated wasteland. Nothing can live here for long.";
                break;
            case PlanetArchetype.volcanic:
                description = "With lakes of lava and air of gasseous metals, nothing can live on this flaming rock of a planet.";
                break;
            // Like the default in CalcEnvironment, this branch is reached only for an unnamed
            // archetype value.
            default:
                description = "Without an atmosphere, this planet is just a barren rock and just as forgettable";
                break;
        }
    }

    public void Initialize()
    {
        // The rolled number is cast straight to the enum, so by declaration order 0 is garden and
        // 4 is volcanic.
        archetype = (PlanetArchetype)Common.Roll(0, 4); //pick a planet type
        // CalcEnvironment and WriteDesc both read archetype, so it must be set before they run.
        CalcEnvironment(); //set environmental traits
        WriteDesc(); //set flavor text
    }

    public Planet()
    {
        //default constructor
    }

    /// <summary>
    /// Copies planetName and a CloneList of tileMap; every other field keeps its default.
    /// </summary>
    public Planet(Planet planetIn)
    {
        planetName = planetIn.planetName;
        tileMap = planetIn.tileMap.CloneList<WorldTile>();
    }

    /// <summary>
    /// Builds a temporary planet with the name and a cloned tile map, then passes it to the copy
    /// constructor, which clones that tile map again.
    /// </summary>
    public Planet Clone()
    {
        return new Planet(new Planet
        {
            planetName = planetName,
            tileMap = tileMap.CloneList<WorldTile>()
        });
    }

}
