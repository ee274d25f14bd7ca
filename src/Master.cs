/*
 * Acts as the scene-wide controller, reached through the static staticMaster. Awake builds the
 * shared indexes and name lists, then loads the saved campaign or generates a new one. Start sets
 * up the current scale's world before letting time run, and Update advances the campaign clock.
 * Other scripts call SetScale and GetScale or read its campaign and save data directly.
 */
using UnityEngine;

public class Master : MonoBehaviour
{
    public GameObject battleMaster;
    public GameObject playerTokenPrefab;
    public GameObject playerTokenTrue; //player token that persists regardless of scale
    public GameObject mapCamera;
    public GameObject gui;
    public GameObject menu;
    public IO dataStream;
    public SaveData saveFile;
    public static Master staticMaster;
    public CampaignMaster campaignMaster = new CampaignMaster();
    public CombatEntity playerCharacter = new CombatEntity();
    public GameScale currentScope;
    public bool saveData = true;
    private readonly byte timeReset = 1;
    private float currentTime = 1f;
    private bool pauseMenuRunning;
    private bool debugLogging = true;
    private static ushort debugSaveSlot = 0;
    private ushort saveSlot = debugSaveSlot;
    private string debugSaveName = "debugcharactername";
    public float debugTimeScale;

    public enum GameScale
    {
        Space,
        Planet,
        Combat
    }

    private void Awake()
    {
        // The first Master becomes the shared instance, and later ones remove their own component.
        if (staticMaster == null)
        {
            staticMaster = this;
        }
        else
        {
            Destroy(this);
            return; //Destroy waits for the end of the frame, so the copy must not load or build a campaign
        }

        dataStream = new IO();
        Time.timeScale = 0; //shutoff time for setup
        Indexes.FixedBuild();
        NameGenerator.SetNameLists();
        // Looks only for the debugcharactername save. Without it a fresh campaign is generated
        // and, when saveData is true, written to disk.
        if (dataStream.CampaignExists(debugSaveName))
        {
            dataStream.LoadCampaign();
        }
        else
        {
            FileGenesis();
        }
    }

    void Start()
    {
        // Runs while Awake's zero time scale still holds, so world setup happens with time
        // stopped; only afterwards is time set to 1.
        LocationLogic();
        Scale = staticMaster.currentScope;
        Time.timeScale = 1f;
    }

    void Update()
    {
        CountTime();
        DebugDisplayTimeScale();
    }

    private void DebugDisplayTimeScale()
    {
        debugTimeScale = Time.timeScale;
    }

    private void LocationLogic()
    {
        if (currentScope == GameScale.Space)
        {
            // The system is instantiated either way. When a saved file exists it is first loaded
            // over campaignMaster.activeSystem, so the saved name must already be on the active
            // system.
            if (!dataStream.SystemExists(staticMaster.campaignMaster.GetSystemName())) //if not, instantiate a new system (or you're in planet or battle)
            {
                SolarHandler.staticSolarHandler.InstantiateSolar();   
            }
            else
            {
                dataStream.LoadSystem(debugSaveSlot, campaignMaster.activeSystem.systemName);
                SolarHandler.staticSolarHandler.InstantiateSolar();
            }
            gui.SetActive(true);
        }
        if (currentScope == GameScale.Planet)
        {
            // As in space, a saved planet is loaded over activePlanet before the board is built.
            if (!dataStream.PlanetExists(campaignMaster.GetPlanetName())) //if not, instantiate a new planet (or you're in battle)
            {
                DebugBuildAllPlanetMaps();
            }
            else
            {
                dataStream.LoadPlanet(debugSaveSlot, staticMaster.campaignMaster.activePlanet.planetName);
                DebugBuildAllPlanetMaps();
            }
            gui.SetActive(true);
        }
        // Combat only turns on the battle controller and leaves the gui as it was.
        if (staticMaster.currentScope == GameScale.Combat)
        {
            staticMaster.battleMaster.SetActive(true);
        }
    }

    public void RequestFileGenesis()
    {
        FileGenesis();
    }

    private void FileGenesis()
    {
        SaveData genesis = new SaveData();
        NameGenerator.SetNameLists();
        campaignMaster = new CampaignMaster();
        // The roster is replaced with a new Roster before CampaignGenesis runs.
        campaignMaster.playerParty.armyRoster = new Roster();
        campaignMaster.CampaignGenesis();
        genesis.fileName = campaignMaster.playerCharacter.name;
        genesis.campaignMaster = campaignMaster;
        saveFile = genesis;
        if (saveData == true)
        {
            dataStream.Save(saveSlot, saveFile);
        }
    }

    private void DebugBuildAllPlanetMaps()  //builds the tilemaps for the current planet
    {
        BoardControl.staticBoardControl.BuildBoard();
        BoardControl.staticBoardControl.ShowHideBoard(campaignMaster.activePlanet.planetName, true);
    }

    private void CountTime()
    {
        // Time.deltaTime is scaled, so at 2x a campaign second passes every half real second, and
        // paused time adds none.
        currentTime -= Time.deltaTime;
        // Outside combat, once the countdown reaches zero one second is added and the countdown
        // restarts at 1. In combat it keeps falling, so the first frame after combat adds one
        // second.
        if (currentScope != GameScale.Combat && currentTime <= 0)
        {
            staticMaster.campaignMaster.AddSecond();
            currentTime = timeReset;
        }
    }

    public static void SetScale(GameScale scale)
    {
        staticMaster.currentScope = scale;
    }

    public static GameScale GetScale()
    {
        return staticMaster.currentScope;
    }

    public static GameScale Scale
    {
        get
        {
            return Master.staticMaster.currentScope;
        }
        set
        {
        }
    }
}
