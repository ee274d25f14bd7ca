/*
 * Builds and manages the planetside board and generates new star systems. BuildBoard reads the
 * active system from Master, lays each planet's tiles and settlements into its own box object
 * shifted along x, spawns every party of the Great Faction's subfactions, then settles the last
 * player fight. The boxes start with their renderers off, and ShowHideBoard or ToggleActive turns
 * one planet's box on or off by name. SystemGenesis, PlanetGenesis and PlanetMapGenesis form a
 * static chain that rolls a system, its planets and their noise-based elevation tiles, saving each
 * to slot 0. Address and Vector3 convert back and forth, with z dropped one way and set to 0 or a
 * token layer the other.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Diagnostics;
using System.Linq;

public class BoardControl : MonoBehaviour
{
    public static BoardControl staticBoardControl;
    public SolarSystem starSystem = new SolarSystem();
    public GameObject prototypeSettlement;
    public GameObject blankTile;
    public GameObject blankArmy;

    public List<Sprite> mapImages;

    /// <summary>
    /// A box's index in this list matches the planet's index in BuildBoard's loop, and
    /// ShowHideBoard relies on that to find a box by name.
    /// </summary>
    List<GameObject> planetBoxes = new List<GameObject>(); //Each planet in the system holds its info in an object with the name of the planet

    /// <summary>
    /// Width of a planet's tile map in world units: PlanetMapGenesis fills 0 up to this on each
    /// axis and BuildBoard spaces planet boxes by it.
    /// </summary>
    public static readonly byte regionSize = 25;
    /// <summary>
    /// Spacing between tile positions; 25 / 0.32 gives about 79 tiles per axis.
    /// </summary>
    public static readonly float pixelSteps = 0.32f;

    /// <summary>
    /// The first instance claims staticBoardControl; any later one destroys only this component,
    /// leaving its GameObject in place.
    /// </summary>
    private void Awake()
    {
        if(staticBoardControl == null)
        {
            staticBoardControl = this;
        }
        else
        {
            Destroy(this);
        }
    }

    public void BuildBoard()
    {
        // The planets are copied into a list so the for loop below can pair each one with the
        // index i it also uses for planetBoxes.
        List<Planet> planetList = new List<Planet>();

        //Fill the list
        foreach (Planet planetValue in Master.staticMaster.campaignMaster.activeSystem.planetsList.Values)
        {
            planetList.Add(planetValue);
        }

        //Create an individual box for each planet
        for (ushort i = 0; i < Master.staticMaster.campaignMaster.activeSystem.planetsList.Count; i++)
        {
            Planet theirPlanet = planetList[i];
            UnityEngine.Debug.Log("Creating planet box for " + theirPlanet.planetName);

            //Make the box, an empty GameObject holding everything for each planet
            GameObject theirBox = new GameObject(theirPlanet.planetName);
            theirBox.transform.SetParent(gameObject.transform);
            planetBoxes.Add(theirBox);

            //The location of the box is important, we place each of them to the right of each other so they don't overlap
            float tiersOfPlanets = (i + 1) * regionSize;

            //Populate the planet boxes with its tiles
            foreach (WorldTile newTile in theirPlanet.tileMap)
            {
                
                GameObject newPlanetTile = Instantiate(blankTile);
                newPlanetTile.transform.SetParent(planetBoxes[i].transform);
                newPlanetTile.GetComponent<TileScripting>().assignedTile = newTile;
                Reposition(newPlanetTile, newTile.address);
                // Each tile is shifted right by its box offset of (i + 1) × 25: planet 0 moves by
                // 25, planet 2 by 75, so the maps sit side by side.
                newPlanetTile.transform.position = new Vector3(newPlanetTile.transform.position.x + tiersOfPlanets, newPlanetTile.transform.position.y);
                // Tiles start hidden; ShowHideBoard enables their renderers for the planet being
                // shown.
                newPlanetTile.GetComponent<SpriteRenderer>().enabled = false;
                // The name records the tile's final world position, taken after the offset.
                newPlanetTile.name = newPlanetTile.transform.position.x.ToString() + ", " + newPlanetTile.transform.position.y.ToString();
                newPlanetTile.SetActive(true);
            }

            //Populate with settlements
            foreach (Settlement mostSettled in theirPlanet.settlements)
            {
                GameObject newSettlement = Instantiate(prototypeSettlement);
                newSettlement.GetComponent<SettlementMono>().assignedSettlement = mostSettled;
                newSettlement.GetComponent<SettlementBrain>().assignedSettlement = mostSettled;
                newSettlement.transform.SetParent(planetBoxes[i].transform);
                Reposition(newSettlement, newSettlement.SettlementControl().Settlement().location);
                // Settlements get the same x offset and sit at z -0.1, apart from the tiles at z
                // 0.
                newSettlement.transform.position = new Vector3(newSettlement.transform.position.x + tiersOfPlanets, newSettlement.transform.position.y, -0.1f);
                newSettlement.GetComponent<SpriteRenderer>().enabled = false;
                newSettlement.name = mostSettled.settlementName;
                newSettlement.SetActive(true);
                UnityEngine.Debug.Log("Finished setting up " + mostSettled.settlementName);
            }
        }

        //Start getting the campaign's parties prepared for the battlefield
        foreach (Subfaction theirSub in Master.staticMaster.campaignMaster.factionsDict["Great Faction"].subfactions.Values)
        {
            foreach(CampaignParty theirParty in theirSub.armies.Values)
            {
                // Only a party whose name equals the player party's name is built with true,
                // giving the planetside player token; any other party sharing that name would also
                // get true.
                if(theirParty.partyName != Master.staticMaster.campaignMaster.playerParty.partyName)
                {
                    theirParty.InstantiateSelf(false);
                }
                else
                {
                    theirParty.InstantiateSelf(true); //GENERATE PLANETSIDE PLAYER TOKEN
                }
            }
        }

        // CleanCombat reads the current player encounter, so it is called before
        // Encounter.ClearPlayerFight.
        CleanCombat();
        Encounter.ClearPlayerFight();
    }

    //Cleanly close out any deaths or retreats
    public void CleanCombat()
    {
        UnityEngine.Debug.Log("Calling prototype clean combat...");
        string partiesInvolved = string.Join(", ", SceneControl.playerEncounter.involvedArmies.Keys);
        UnityEngine.Debug.Log("Involved parties: " + partiesInvolved);

        UnityEngine.Debug.Log("Calculating casualties...");

        List<string> survivors = Encounter.CalcCasualties(); // Used to know when to conclude WithdrawFrom function
        UnityEngine.Debug.Log("Survivors: " + survivors.Count);
        // With two or more survivors the player token is moved aside; with fewer, nothing moves.
        if(survivors.Count >= 2)
        {
            // The defeated side is whatever GameObject.Find returns for this board's own name;
            // only its position is read.
            WithdrawFrom(Master.staticMaster.playerTokenTrue, GameObject.Find(gameObject.name));
        }

    }

    //Called by Campaign Controller to detonate or reactivate the board
    public void ShowHideBoard(string planetName, bool onOff)
    {
        UnityEngine.Debug.Log("Board control searching index for planet " + planetName);

        // planetName must match the name of a box made in BuildBoard, since the found object is
        // turned into its index in planetBoxes.
        GameObject planetObject = GameObject.Find(planetName); // Turns target planet name into its index in planet box list
        ushort indexValue = (ushort)planetBoxes.IndexOf(planetObject);

        UnityEngine.Debug.Log(string.Format("Planet resides at index {0}, setting rendering to {1}...", indexValue, onOff));

        // Only direct children are toggled, which covers the tiles and settlements BuildBoard
        // parented to the box; each child needs a SpriteRenderer.
        for (ushort i = 0; i < planetBoxes[indexValue].transform.childCount; i++)
        {
            planetBoxes[indexValue].transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().enabled = onOff;
        }
        UnityEngine.Debug.Log(string.Format("Renderers finished set to {0}", onOff));
    }

    public void ToggleActive(bool onOff)
    {
        // Acts on whichever planet is currently active in the campaign.
        ShowHideBoard(Master.staticMaster.campaignMaster.activePlanet.planetName, onOff);
    }

    //Nudges the aggressor token a short way aside after a fight
    static void WithdrawFrom(GameObject aggressor, GameObject defeated)
    {
        UnityEngine.Debug.Log("Calling WithdrawFrom...");

        Vector2 travelHeading;

        Vector2 aggressorVector = aggressor.transform.position;
        Vector2 defeatedVector = defeated.transform.position;

        // Aggressor minus defeated, then negated, gives the direction from the aggressor toward
        // the defeated: aggressor (2, 0) and defeated (5, 0) give (-3, 0), reversed to (3, 0).
        travelHeading = aggressorVector - defeatedVector;
        travelHeading = new Vector2(-travelHeading.x, -travelHeading.y); // reverses

        // The actual move is the fixed step below, whatever the heading.
        CrappyWithdrawFrom(aggressor);

        UnityEngine.Debug.Log("WithdrawFrom concluded");
    }

    static void CrappyWithdrawFrom(GameObject moving)
    {
        // Translate defaults to local space, so the token moves 1.5 units along its own up axis,
        // which depends on its rotation.
        moving.gameObject.transform.Translate(0, 1.5f, 0);
    }

    /// <param name="thingy">Object whom to place</param>
    /// <param name="serializedPos">serialized co-ordinate</param>
    static void Reposition(GameObject thingy, Address serializedPos)
    {
        // The resulting z is 0; NewReposition is the variant that uses the token rendering layer
        // instead.
        Vector3 converted = VectorFromAddress(serializedPos);

        thingy.transform.position = converted;
    }

    /// <summary>
    /// Static state written by SystemGenesis with the name of the system being built.
    /// </summary>
    static string buildingSystemName = "";
    static short planetMin = 1;
    static short planetMax = 4;
    public static SolarSystem SystemGenesis()
    {
        SolarSystem newSystem = new SolarSystem();

        newSystem.systemName = NameGenerator.GetName(NameGenerator.NameType.system);
        buildingSystemName = newSystem.systemName;

        // The planet count comes from Common.Roll between planetMin and planetMax.
        ushort howManyPlanets = (ushort)Common.Roll(planetMin, planetMax);
        string systemInstanceName = buildingSystemName;
        NameGenerator.LetterType letters = NameGenerator.LetterType.hebrew;
        // One letter set is picked per system, so all of its planets share Hebrew or Greek
        // modifiers.
        if (Common.CoinFlip())
        {
            letters = NameGenerator.LetterType.greek;
        }

        for (ushort i = 0; i < howManyPlanets; i++)
        {
            // The loop index picks each planet's letter modifier, and the resulting name is also
            // its key in planetsList.
            Planet newPlanet = PlanetGenesis(i, systemInstanceName, letters);

            newSystem.planetsList.Add(newPlanet.planetName, newPlanet);
        }

        // The system is saved after every planet is in planetsList; each planet has already been
        // saved on its own by PlanetGenesis.
        Master.staticMaster.dataStream.SaveSolar(0, newSystem); // 0 indicates saving slot
        return newSystem;
    }

    //planetNumber should begin at 0 and increment by 1 as subsequent planets are meant to be made
    public static Planet PlanetGenesis(ushort planetNumber, string name, NameGenerator.LetterType letterSet)
    {
        Planet newPlanet = new Planet();

        newPlanet.planetName = name + " " + NameGenerator.GetLetterModifier(planetNumber, letterSet);

        // Each axis is a roll from 1 to 100 divided by 4, so a roll of 60 places that axis at 15.
        newPlanet.planetLoc = new Address((Common.Roll(1, 100) / 4), (Common.Roll(1, 100) / 4));
        // Initialize runs before the tile map is attached, and the planet is saved only after both
        // are done.
        newPlanet.Initialize();

        newPlanet.tileMap = PlanetMapGenesis();
        Master.staticMaster.dataStream.SavePlanet(0, newPlanet);
        return newPlanet;
    }

    public static List<WorldTile> PlanetMapGenesis()
    {
        // Jaggedness start - this is something to be toyed with when building a map
        float seedTerrain = UnityEngine.Random.Range(0f, 1000f);
        float seedCover = UnityEngine.Random.Range(0f, 1000f);

        float terrainJaggedness = 10f;
        float coverJaggedness = 7f;

        List<WorldTile> tileMap = new List<WorldTile>();

        // x and y step up from 0 by 0.32 while below 25, giving roughly 79 by 79 tiles; the float
        // sums can drift slightly.
        for (float x = 0; x < regionSize; x += pixelSteps)
        {
            for (float y = 0; y < regionSize; y += pixelSteps)
            {
                // Adding the random seed moves the sample window across the noise field, and
                // dividing by jaggedness stretches it, so a larger divisor gives smoother terrain.
                float xCoordTerrain = (x + seedTerrain) / terrainJaggedness;
                float yCoordTerrain = (y + seedTerrain) / terrainJaggedness;

                float levelTerrain = Mathf.PerlinNoise(xCoordTerrain, yCoordTerrain);
                // seperate seed for cover to vary from terrain
                float xCoordCover = (x + seedCover) / coverJaggedness;
                float yCoordCover = (y + seedCover) / coverJaggedness;

                float levelCover = Mathf.PerlinNoise(xCoordCover, yCoordCover) * 100; // make the output a full ushort happen
                // Noise is scaled by 100 and truncated, so a level of 0.537 becomes elevation 53.
                ushort elevationNoted = (ushort)(levelTerrain * 100);

                WorldTile tile = new WorldTile();
                // Tile addresses are local to the planet; BuildBoard adds the box offset when it
                // places them.
                tile.address = new Address(x, y);
                tile.elevation = elevationNoted;

                tileMap.Add(tile);
            }
        }

        return tileMap;
    }

    /// <summary>
    /// Reads the object's world position; Address keeps x and y and drops z.
    /// </summary>
    public static Address AddressFromVector(GameObject hither)
    {
        Address address = new Address(hither.transform.position);
        return address;
    }

    public static Address AddressFromVector(Vector3 unityCoords)
    {
        Address address = new Address(unityCoords);
        return address;
    }

    /// <summary>
    /// The reverse of AddressFromVector, with z fixed at 0; used for tiles, settlements and planets
    /// in space.
    /// </summary>
    public static Vector3 VectorFromAddress(Address serializedPos)
    {
        Vector3 returnVector = new Vector3(serializedPos.x, serializedPos.y); // by default sets z to 0

        return returnVector;
    }

    /// <summary>
    /// Throws if spriteIndex is negative or past the end of mapImages.
    /// </summary>
    public Sprite GetImage(short spriteIndex)
    {
        return mapImages[spriteIndex];
    }

    static void NewReposition(GameObject thingy, Address serializedPos)
    {
        Vector3 converted = VectorFromAddress(serializedPos);
        // Tokens take Common.tokenRenderingLayer as z so they layer apart from the board at z 0.
        converted.z = Common.tokenRenderingLayer;

        thingy.transform.position = converted;
    }

    void BufferedReposition(GameObject thingy, Address serializedPos, ushort inputBuffer)
    {
        float rasterSpacing = pixelSteps; // Distance inbetween rasters of a tile
        // Separation is buffer × 25 × 0.32, or buffer × 8; with buffer 2, an address of (3, 4)
        // lands at (48, 64).
        float separation = inputBuffer * regionSize * rasterSpacing; // Planet width multiplied by how many tiles intended to be separated

        Vector2 converted = (Vector2)VectorFromAddress(serializedPos);

        // Assigning a Vector2 to the position sets z to 0.
        thingy.transform.position = converted * separation;
    }

    public static GameObject ReassemblePlayerToken()
    {
        // The new token is stored on Master as playerTokenTrue, which CleanCombat passes as the
        // aggressor.
        Master.staticMaster.playerTokenTrue = Instantiate(Master.staticMaster.playerTokenPrefab);
        GameObject playerToken = Master.staticMaster.playerTokenTrue;

        // The PartyMono is bound to the save file's player party, while the position below is read
        // from campaignMaster's player party.
        playerToken.AddComponent<PartyMono>().campaignParty = Master.staticMaster.saveFile.campaignMaster.playerParty;

        Vector3 converted = VectorFromAddress(Master.staticMaster.campaignMaster.playerParty.location);
        converted.z = Common.tokenRenderingLayer;
        playerToken.transform.position = converted;

        // MapBumpScript recognises the player by this exact name, so renaming it stops encounters
        // from starting.
        playerToken.name = "PlayerPlanetObject";
        playerToken.SetActive(true);

        return playerToken;
    }
}
