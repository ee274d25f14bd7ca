/*
 * Builds the space view of the active star system. On Start it reads the system from Master,
 * creates one planet object for each planet with a sprite chosen by archetype, spawns the player
 * ship, then hides everything through ShowHideSolar. Later calls to the static ShowHideSolar
 * switch the planet renderers and the ship on or off together, working through staticSolarHandler,
 * which Awake sets.
 */
using System.Collections.Generic;
using UnityEngine;

public class SolarHandler : MonoBehaviour
{
    public List<Sprite> planetSprites = new List<Sprite>();
    public static GameObject playerShipTrue;
    public List<GameObject> spacePlanets = new List<GameObject>();
    public static SolarHandler staticSolarHandler;
    SolarSystem localSystem;

    public GameObject planetPrefab;
    public GameObject playerShipPrefab;

    /// <summary>
    /// The first instance claims staticSolarHandler; a later one destroys only its own component.
    /// </summary>
    private void Awake()
    {
        if(staticSolarHandler == null)
        {
            staticSolarHandler = this;
        }
        else
        {
            Destroy(this);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // LoadSolar must run first because InstantiateSolar reads localSystem, and the ship must
        // exist before ShowHideSolar toggles it.
        LoadSolar();
        InstantiateSolar();
        SpawnPlayerToken();
        ShowHideSolar(false);
    }

    public void InstantiateSolar()
    {
        UnityEngine.Debug.Log("Setting up planets...");
        foreach (Planet theirPlanet in localSystem.planetsList.Values)
        {
            //Set up planet
            GameObject newPlanet = Instantiate(planetPrefab);
            newPlanet.transform.position = BoardControl.VectorFromAddress(theirPlanet.planetLoc);
            newPlanet.GetComponent<PlanetMono>().assignedPlanet = theirPlanet;
            AssignSprite(newPlanet.GetComponent<PlanetMono>());
            // The object is named after the planet, and CampaignInteractThing.ScanEntry uses that
            // name as the key into planetsList.
            newPlanet.name = theirPlanet.planetName;
            spacePlanets.Add(newPlanet);
            newPlanet.Activate();
        }
    }

    void LoadSolar()
    {
        UnityEngine.Debug.Log("Solar handler loading solar system...");
        localSystem = Master.staticMaster.campaignMaster.activeSystem;
        UnityEngine.Debug.Log("Loaded " + localSystem.systemName);
    }

    void AssignSprite(PlanetMono planetIn)
    {
        Planet.PlanetArchetype planetType = planetIn.assignedPlanet.archetype;
        SpriteRenderer sRender = planetIn.gameObject.GetComponent<SpriteRenderer>();

        // Archetypes map to sprite slots 0 to 4, and any other value falls back to slot 1, the
        // same as barrenRock, so planetSprites needs at least five entries.
        switch (planetType)
        {
            case Planet.PlanetArchetype.garden:
                sRender.sprite = planetSprites[0];
                break;
            case Planet.PlanetArchetype.barrenRock:
                sRender.sprite = planetSprites[1];
                break;
            case Planet.PlanetArchetype.toxic:
                sRender.sprite = planetSprites[2];
                break;
            case Planet.PlanetArchetype.radioactive:
                sRender.sprite = planetSprites[3];
                break;
            case Planet.PlanetArchetype.volcanic:
                sRender.sprite = planetSprites[4];
                break;
            default:
                sRender.sprite = planetSprites[1];
                break;
        }
    }

    void SpawnPlayerToken()
    {
        playerShipTrue = Instantiate(playerShipPrefab);
    }

    public static void ShowHideSolar(bool onOff)
    {
        UnityEngine.Debug.Log(string.Format("Setting solar sprite renderers to {0}", onOff));

        for (ushort i = 0; i < staticSolarHandler.spacePlanets.Count; i++)
        {
            staticSolarHandler.spacePlanets[i].GetComponent<SpriteRenderer>().enabled = onOff;
        }

        // Planets stay active and only their renderers switch, while the ship is activated or
        // deactivated outright.
        if (!onOff)
        {
            playerShipTrue.SetActive(false);
        }
        else
        {
            playerShipTrue.SetActive(true);
        }

        UnityEngine.Debug.Log(string.Format("Planet scene renderers finished set to {0}", onOff));
    }
}
