// The scenes as the editor would hold them, built in code: each builder makes the objects and prefabs
// that the scripts' serialized fields point at (shared/SCENES.md), with the game's real components and blank art.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// RegisterScene stores by name and replaces any earlier builder, so Host.Start can register
    /// again on every restart.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("PlanetMap", PlanetMap);
        Engine.RegisterScene("CombatScene", CombatScene);
        Engine.RegisterScene("WaveCombatScene", WaveCombatScene);
    }

    /// <summary>
    /// SetParent is called with worldPositionStays false, so a child keeps a zero local pose under
    /// its parent. The active flag is set every time; during a build it sends no Awake, OnEnable or
    /// OnDisable.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>A prefab asset: kept out of the scene, cloned by Instantiate.</summary>
    static GameObject Prefab(string name, bool active) => Engine.Prefab(Make(name, null, active));

    static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    /// <summary>
    /// The box is square, size by size, and a solid collider unless trigger is set.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float size, bool trigger = false)
    {
        var box = Add<BoxCollider2D>(go);
        box.size = new Vector2(size, size);
        box.isTrigger = trigger;
        return box;
    }

    static Rigidbody2D Body(GameObject go, bool kinematic)
    {
        var body = Add<Rigidbody2D>(go);
        body.isKinematic = kinematic;
        return body;
    }

    /// <summary>
    /// Each call makes its own Sprite named "blank", so no two renderers share one.
    /// </summary>
    static SpriteRenderer Art(GameObject go)
    {
        var r = Add<SpriteRenderer>(go);
        r.sprite = new Sprite { name = "blank" };
        return r;
    }

    /// <summary>
    /// The label goes on a new child object named after it and starts with empty text unless text
    /// is given.
    /// </summary>
    static TextMeshProUGUI Label(string name, Transform parent, string text = "")
    {
        var label = Add<TextMeshProUGUI>(Make(name, parent));
        label.text = text;
        return label;
    }

    /// <summary>
    /// The camera sits at z -10, in front of sprites at z 0. The orthographic size is half the view
    /// height, so 8 gives a map view 16 units tall.
    /// </summary>
    static Camera MakeCamera(string name, float size)
    {
        GameObject go = Make(name);
        go.transform.position = new Vector3(0, 0, -10);
        var cam = Add<Camera>(go);
        cam.orthographicSize = size;
        return cam;
    }

    /// <summary>
    /// The same plan as the combat scene: Master's scope is set, then the prefabs it and the board
    /// hand out are built as assets.
    /// </summary>
    static void PlanetMap()
    {
        GameObject masterObject = Make("Master");
        var master = Add<Master>(masterObject);
        master.currentScope = Master.GameScale.Planet;
        Add<SceneControl>(Make("SceneControl"));

        // Prefabs of the board
        var board = Add<BoardControl>(Make("Board"));
        // The tile prefab is inactive, so clones of it stay inactive until activated; the army
        // prefab below is active.
        GameObject tile = Prefab("Tile", false);
        Add<TileScripting>(tile).display = Art(tile);
        board.blankTile = tile;

        GameObject settlement = Prefab("Settlement", false);
        Add<SettlementMono>(settlement);
        Add<SettlementBrain>(settlement);
        Art(settlement);
        Box(settlement, 0.64f, true);
        board.prototypeSettlement = settlement;

        GameObject army = Prefab("Army", true);
        Add<PartyMono>(army);
        Add<MapPartyBrain>(army);
        Add<MapBumpScript>(army);
        Add<LocalRendering>(army);
        Art(army);
        Box(army, 0.5f, true);
        Body(army, true);
        board.blankArmy = army;
        // The board gets a single blank map image.
        board.mapImages = new System.Collections.Generic.List<Sprite> { new Sprite { name = "blank" } };

        // Space view
        var solar = Add<SolarHandler>(Make("SolarHandler"));
        // Five planet sprites, "planet 0" to "planet 4".
        for (int i = 0; i < 5; i++) solar.planetSprites.Add(new Sprite { name = "planet " + i });
        GameObject planet = Prefab("Planet", false);
        Add<PlanetMono>(planet);
        Art(planet);
        Box(planet, 1f, true);
        solar.planetPrefab = planet;
        GameObject ship = Prefab("PlayerShip", true);
        Add<CampaignControls>(ship);
        Art(ship);
        Box(ship, 0.5f);
        Body(ship, true);
        GameObject flare = Make("shipFlare", ship.transform);
        Art(flare);
        Add<ShipSpriteManager>(ship).shipFlare = flare;
        solar.playerShipPrefab = ship;

        // The player's token
        GameObject token = Prefab("PlayerToken", false);
        Add<PartyMono>(token);
        Add<CampaignControls>(token);
        Add<LocalRendering>(token);
        Art(token);
        Box(token, 0.5f);
        Body(token, true);
        var tag = Add<CampaignDisplayTag>(token);
        GameObject anchor = Make("Label Anchor", token.transform);
        tag.hostObject = token;
        tag.anchor = anchor.transform;
        tag.labelText = Label("Token Label", anchor.transform);
        master.playerTokenPrefab = token;

        // GUI
        GameObject gui = Make("GUI");
        var guiMaster = Add<GUIMasterScript>(gui);
        var time = Add<TimeControl>(gui);
        time.slider = Add<Slider>(Make("TimeSlider", gui.transform));
        time.slider.maxValue = 5;
        // Setting the value here calls nothing, so TimeControl first meets the slider at 2 out of
        // a maximum of 5.
        time.slider.value = 2;
        // Host.Start clears ValueChanged before Load runs this builder, so each start holds
        // exactly this one handler, which Host's "slider TimeSlider" command then calls.
        Host.ValueChanged[time.slider] = time.SetTime;
        time.caption = Label("TimeCaption", gui.transform);
        var orientation = Add<OrientationDisplay>(gui);
        orientation.nameText = Label("NameText", gui.transform);
        orientation.locationText = Label("LocationText", gui.transform);
        Add<DebugCampaignTimer>(gui);

        GameObject menuPanel = Make("InGameMenu", gui.transform, false);
        // InGameMenu lives on the inactive panel itself, so it does not wake until the menu is
        // shown.
        var menu = Add<InGameMenu>(menuPanel);
        GameObject saveButton = Make("SaveButton", menuPanel.transform);
        menu.saveButtonRendering = Add<Image>(saveButton);
        menu.saveLabel = Label("SaveLabel", saveButton.transform, "Save Game");
        guiMaster.mainMenu = menuPanel;

        GameObject formationPanel = Make("FormationPanel", gui.transform, false);
        var formation = Add<FormationGUI>(formationPanel);
        formation.debugSquadButton = Make("SquadButton", formationPanel.transform);
        Label("SquadButtonText", formation.debugSquadButton.transform);
        formation.debugPositionButton = Make("PositionButton", formationPanel.transform);
        Label("PositionButtonText", formation.debugPositionButton.transform);
        guiMaster.formationScreen = formationPanel;

        // The equipment panel is itself active, but it is inactive in the hierarchy under the
        // hidden formation panel until that panel is shown.
        GameObject equipmentPanel = Make("EquipmentPanel", formationPanel.transform);
        var equipment = Add<EquipmentSelection>(equipmentPanel);
        // Host's "dropdown" command finds each of these six by its object name, such as
        // ArmorDropdown.
        equipment.armorDropdown = Add<TMP_Dropdown>(Make("ArmorDropdown", equipmentPanel.transform));
        equipment.primaryWeaponDropdown = Add<TMP_Dropdown>(Make("PrimaryWeaponDropdown", equipmentPanel.transform));
        equipment.secondaryWeaponDropdown = Add<TMP_Dropdown>(Make("SecondaryWeaponDropdown", equipmentPanel.transform));
        equipment.primarySupportGearDropdown = Add<TMP_Dropdown>(Make("PrimarySupportDropdown", equipmentPanel.transform));
        equipment.auxSupportGearOneDropdown = Add<TMP_Dropdown>(Make("AuxSupportOneDropdown", equipmentPanel.transform));
        equipment.auxSupportGearTwoDropdown = Add<TMP_Dropdown>(Make("AuxSupportTwoDropdown", equipmentPanel.transform));
        var displays = Add<EquipmentSelectionDisplays>(Make("EquipmentStats", equipmentPanel.transform));
        Transform stats = displays.transform;
        displays.optionsSet = equipment;
        displays.weaponName = Label("WeaponName", stats);
        displays.weaponDamage = Label("WeaponDamage", stats);
        displays.weaponRange = Label("WeaponRange", stats);
        displays.secondaryWeaponName = Label("SecondaryWeaponName", stats);
        displays.secondaryDamage = Label("SecondaryDamage", stats);
        displays.secondaryRange = Label("SecondaryRange", stats);
        displays.armorNameDisplay = Label("ArmorName", stats);
        displays.armorReductionDisplay = Label("ArmorReduction", stats);
        displays.armorDurabilityDisplay = Label("ArmorDurability", stats);
        displays.primaryEquipName = Label("PrimaryEquipName", stats);
        displays.primaryEquipDescription = Label("PrimaryEquipDescription", stats);
        displays.auxEquipOneName = Label("AuxEquipOneName", stats);
        displays.auxEquipOneDescription = Label("AuxEquipOneDescription", stats);
        displays.auxEquipTwoName = Label("AuxEquipTwoName", stats);
        displays.auxEquipTwoDescription = Label("AuxEquipTwoDescription", stats);
        equipment.statBlocks = displays;

        master.gui = gui;
        master.menu = menuPanel;
        Camera cam = MakeCamera("Map Camera", 8f);
        // The map camera starts at (37.5, 12.5), with a view 16 units tall.
        cam.transform.position = new Vector3(37.5f, 12.5f, -10);
        master.mapCamera = cam.gameObject;
    }
}
