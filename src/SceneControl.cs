/*
 * Persistent controller that moves the game between the planet map, the combat scene and the space
 * view. Awake keeps the first instance alive across scene loads and destroys later copies. Each
 * scene change also sets Master's scale. Going into combat first fires the serialize broadcast and
 * saves, so scene objects write their state before the save. Planet-to-space switching stays in
 * the current scene and toggles the board, the player token and the player ship instead. Update
 * handles debug keys and a countdown that refreshes armiesRef from the player encounter every
 * countdownTimer seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneControl : MonoBehaviour
{
    public static SceneControl sceneShifting;

    public List<string> armiesRef = new();
    public Encounter playerFightRef;
    public static Encounter playerEncounter = new();
    public static Vector3 playerPosition = new(16f, 16f, -0.01f);

    /// <summary>
    /// Because time starts at 0, the first Update already refreshes armiesRef and resets the
    /// countdown to 5 seconds.
    /// </summary>
    public float time = 0f;
    public readonly float countdownTimer = 5;

    void Awake()
    {
        if (sceneShifting == null)
        {
            sceneShifting = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            // Destroys the whole duplicate GameObject, not just this component.
            Destroy(gameObject);
        }
    }

    void Update()
    {
        ScanDebugKeys();
        DebugCountdown();
    }

    private void DebugCountdown()
    {
        time -= Time.deltaTime;
        if (time <= 0f)
        {
            time = countdownTimer;
            playerFightRef = playerEncounter;
            armiesRef.Clear();
            // Only each involved party's name is copied, and the list is cleared first so names
            // from earlier passes do not pile up.
            foreach (CampaignParty party in playerFightRef.involvedArmies.Values)
            {
                armiesRef.Add(party.partyName);
            }
        }
    }

    void ScanDebugKeys()
    {
        // From Planet scale, the back-quote key saves and enters CombatScene. From any other
        // scale, Space included, it loads PlanetMap.
        if (Input.GetKeyDown(KeyCode.BackQuote))
        {
            if (Master.GetScale() == Master.GameScale.Planet)
            {
                TempSave(); //save the game
                SceneManager.LoadScene("CombatScene"); //debug-switch the scene
                // SceneManager.LoadScene finishes in the next frame, so setting the scale right
                // after the call still comes before the new scene starts.
                Master.SetScale(Master.GameScale.Combat); //tell other scripts that the gamescale has changed
            }
            else
            {
                SceneManager.LoadScene("PlanetMap");
                Master.SetScale(Master.GameScale.Planet);
            }
        }
        if (Input.GetKeyDown(KeyCode.Z))
        {
            SceneControlLogic();
        }
    }

    public static void LoadGameRequest() //on load from main menu
    {
        // The time scale is 0 while the campaign is read and goes back to 1 once the scene load
        // has been requested.
        Time.timeScale = 0f;
        SceneFadeEffect();
        Master.staticMaster.dataStream.LoadCampaign();
        GUIMasterScript.menuState = GUIMasterScript.ActiveGUIElement.RunGame; //the loaded game comes back running
        SceneManager.LoadScene("PlanetMap");
        Time.timeScale = 1f;
    }

    private static void SceneFadeEffect() //not implemented
    {
        
    }

    /// <summary>
    /// Accepts only "PlanetMap" or "CombatScene". Any other name logs an error and loads nothing,
    /// and only the combat path saves first.
    /// </summary>
    public static void PrepareEnterCombat(string sceneName)
    {
        bool choosen = false; //if this isn't true after checks, sound error
        Debug.Log("Scene preparing to shift: " + sceneName);
        if(sceneName == "PlanetMap")
        {
            Master.SetScale(Master.GameScale.Planet);
            choosen = true;
        }
        else
        {
            if(sceneName == "CombatScene")
            {
                TempSave();
                Debug.Log("Transitioning to combat scene");
                Master.SetScale(Master.GameScale.Combat);
                choosen = true;
            }
            else
            {
                Debug.LogError("SceneHandler::Request load: No such scene! " + sceneName);
            }
        }
        if(choosen) SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Loads the planet map without changing Master's scale.
    /// </summary>
    public static void PrepareExitCombat()
    {
        SceneManager.LoadScene("PlanetMap");
    }

    /// <summary>
    /// The flare goes first, so that subscribers such as PartyMono write their positions into the
    /// data before Save stores it.
    /// </summary>
    static void TempSave()
    {
        Common.FireSerializeFlare();
        Master.staticMaster.dataStream.Save(0, Master.staticMaster.saveFile);
    }

    /// <summary>
    /// Toggles between Planet and Space scale and does nothing at any other scale.
    /// </summary>
    public static void SceneControlLogic()
    {
        if(Master.GetScale() == Master.GameScale.Planet)
        {
            // The planet's board position is read here; the ship is placed there and then moved
            // one unit back along z.
            Vector3 planetPosition = BoardControl.VectorFromAddress(Master.staticMaster.campaignMaster.activePlanet.planetLoc);
            Master.SetScale(Master.GameScale.Space);
            SceneFadeEffect();
            SolarHandler.ShowHideSolar(true); //space-y stuff - show it
            Common.FireRenderingPlanetFlare("Space");
            BoardControl.staticBoardControl.ToggleActive(false); //the map is off
            Master.staticMaster.playerTokenTrue.SetActive(false); //the player on the map is off
            Master.staticMaster.campaignMaster.playerParty.hostPlanet = "space"; //the player is 'in' space
            SolarHandler.playerShipTrue.transform.position = planetPosition;
            SolarHandler.playerShipTrue.transform.Translate(0f, 0f, -1f); //push the player forward out of the planet
            SolarHandler.playerShipTrue.SetActive(true); //and show it!
        }
        else
        {
            if(Master.GetScale() == Master.GameScale.Space)
            {
                Master.SetScale(Master.GameScale.Planet);
                SceneFadeEffect();
                SolarHandler.ShowHideSolar(false);
                BoardControl.staticBoardControl.ToggleActive(true);
                Master.staticMaster.playerTokenTrue.SetActive(true);
                Master.staticMaster.campaignMaster.playerParty.hostPlanet = Master.staticMaster.campaignMaster.activePlanet.planetName;
                Common.FireRenderingPlanetFlare(Master.staticMaster.campaignMaster.activePlanet.planetName);
                SolarHandler.playerShipTrue.SetActive(false);

                // The token goes to the centre of the active planet's region. With regionSize 32
                // and the planet as the second key (index 1), x = 16 + (1 + 1) * 32 = 80 and y =
                // 16. If the name is not a key, IndexOf gives -1 and the offset is 0.
                Vector3 zeroVector = new Vector3(BoardControl.regionSize / 2, BoardControl.regionSize / 2, Common.tokenRenderingLayer);
                // IndexOf depends on the dictionary's order of keys. The planet is found by name,
                // since LoadPlanet makes activePlanet a copy read from its .pln file.
                float planetOffset = (new List<string>(Master.staticMaster.campaignMaster.activeSystem.planetsList.Keys).IndexOf(Master.staticMaster.campaignMaster.activePlanet.planetName) + 1) * BoardControl.regionSize;
                zeroVector.x += planetOffset;
                Master.staticMaster.playerTokenTrue.gameObject.transform.position = zeroVector;
            }
        }
    }
}
