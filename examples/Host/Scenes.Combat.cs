// The tactical battle scene (shared/SCENES.md, CombatScene).
using UnityEngine;
using UnityEngine.UI;
using WelnoLia;

public static partial class Scenes
{
    /// <summary>
    /// Everything is built while Engine.building is true, so no Awake or OnEnable runs until Load
    /// has serialized the whole scene and activated the root objects that are active.
    /// </summary>
    static void CombatScene()
    {
        GameObject masterObject = Make("Master");
        var master = Add<Master>(masterObject);
        // The scope is set on the component before load-time serialization, which copies it
        // unchanged, so Master's Awake already sees Combat.
        master.currentScope = Master.GameScale.Combat;
        Add<SceneControl>(Make("SceneControl"));

        // BattleMaster is built inactive and only reached through master.battleMaster, so its
        // scripts do not wake at load.
        GameObject battleObject = Make("BattleMaster", null, false);
        var battle = Add<BattleMaster>(battleObject);
        Add<LineRenderer>(battleObject);
        master.battleMaster = battleObject;

        // The hero: child 0 is the sprite that the pointer turns
        GameObject hero = Prefab("Hero", false);
        var heroControl = Add<MonoControl>(hero);
        var foot = Add<oFootControls>(hero);
        var heroFire = Add<oFireControl>(hero);
        var heroControls = Add<WelnoLia.PrimaryControls>(hero);
        foot.fiziksHost = Body(hero, false);
        Box(hero, 0.32f);
        // The sprite is the hero's first child, created before the cover sensor, which keeps it at
        // index 0 as the comment above requires.
        GameObject heroSprite = Make("Player Sprite", hero.transform);
        Box(heroSprite, 0.32f);
        var heroLook = Add<CombatRendering>(heroSprite);
        heroLook.armoredHost = Art(heroSprite);
        heroLook.actorHost = hero;
        // The scoot anchor sits 1.5 units above the sprite; the object anchor below sits 0.32 up,
        // the height of the hero's box.
        Make("Camera Scoot Anchor", heroSprite.transform).transform.localPosition = new Vector3(0, 1.5f, 0);
        GameObject objectAnchor = Make("Object Anchor", heroSprite.transform);
        objectAnchor.transform.localPosition = new Vector3(0, 0.32f, 0);
        heroLook.weaponAnchor = Art(objectAnchor);
        heroControl.sprite = heroSprite;
        foot.footGO = heroSprite;
        foot.controlMaster = heroControls;
        foot.fireControl = heroFire;
        GameObject coverSensor = Make("Cover Sensor", hero.transform);
        var sensor = Add<ObjectSensor>(coverSensor);
        sensor.host = hero;
        sensor.control = heroControl;
        // A trigger box the same 0.32 size as the hero's body box, so the sensor reports overlaps
        // without blocking anything.
        Box(coverSensor, 0.32f, true);
        // On Instantiate, references inside the prefab's own tree, such as foot.footGO, are
        // remapped to the clone's parts, while references outside it stay shared.
        battle.playerPrefab = hero;

        // A hostile trooper (also ZombieTesting's prefab)
        GameObject hostile = Prefab("Hostile", true);
        var hostileControl = Add<MonoControl>(hostile);
        Add<AI>(hostile);
        Add<oFireControl>(hostile);
        Body(hostile, false);
        Box(hostile, 0.32f);
        GameObject hostileSprite = Make("Sprite", hostile.transform);
        Box(hostileSprite, 0.32f);
        Art(hostileSprite);
        hostileControl.sprite = hostileSprite;
        var mouseOver = Add<EntityMouseOver>(hostile);
        // The status bars and info panel are inactive children that EntityMouseOver holds, so they
        // stay hidden until shown.
        mouseOver.statusBars = Make("Status Bars", hostile.transform, false);
        var bars = Add<HealthBar>(mouseOver.statusBars);
        bars.master = hostile;
        bars.armorBar = Add<Slider>(Make("ArmorBar", bars.transform));
        bars.healthBar = Add<Slider>(Make("HealthBar", bars.transform));
        mouseOver.infoPanels = Make("Info Panel", hostile.transform, false);
        var data = Add<FightingDataPanel>(mouseOver.infoPanels);
        Transform info = data.transform;
        data.hostObject = hostile;
        data.weaponLabel = Label("WeaponLabel", info);
        data.weaponDamageLabel = Label("WeaponDamage", info);
        data.armorLabel = Label("ArmorLabel", info);
        data.armorMitigationLabel = Label("ArmorMitigation", info);
        // The same prefab also feeds ZombieTesting below.
        battle.debugHostilePrefab = hostile;

        // Rounds: 0 a bullet, 1 a grenade
        GameObject round = Prefab("Round", false);
        // The bullet is element 0 and the grenade element 1 of battle.bullets, in the order of the
        // two Add calls at the end of this block.
        Add<oUnguided>(round).rendering = Art(round);
        Box(round, 0.08f, true);
        // Rounds and grenades get kinematic bodies with trigger boxes, so physics moves nothing
        // and they only report overlaps.
        Body(round, true);
        GameObject grenade = Prefab("Grenade", false);
        Add<oUnguided>(grenade).rendering = Art(grenade);
        Box(grenade, 0.12f, true);
        Body(grenade, true);
        var explosion = Add<Explosion>(grenade);
        explosion.hostObject = grenade;
        // The explosion sprite is an inactive child of the grenade, copied into every clone.
        explosion.explosionSprite = Make("Explosion Sprite", grenade.transform, false);
        Art(explosion.explosionSprite);
        battle.bullets.Add(round);
        battle.bullets.Add(grenade);

        GameObject casing = Prefab("Casing", false);
        Add<BulletCasing>(casing);
        Art(casing);
        Body(casing, false);
        battle.casings.Add(casing);
        GameObject beamEffect = Prefab("Beam Effect", true);
        // The beam is a LineRenderer on the effect's own object.
        Add<BeamWeapon>(beamEffect).beam = Add<LineRenderer>(beamEffect);
        battle.beamEffects.Add(beamEffect);

        // Vehicles: 0 the truck, 1 the mech
        GameObject truck = Prefab("Truck", false);
        Add<MonoControl>(truck);
        Art(truck);
        battle.vehicles.Add(truck);
        GameObject mech = Prefab("Mech", true);
        var mechControl = Add<MonoControl>(mech);
        var mechMono = Add<VehicleMono>(mech);
        // actor is already usable right after AddComponent, before any Awake, so these values are
        // set on it directly. They last through load-time serialization only as far as actor's
        // type and fields are serializable.
        mechControl.actor.archetype = CombatEntity.EntityArchetype.Vehicle;
        mechControl.actor.vehicleStuff = mechMono;
        Add<GenVehicleControl>(mech).vehicleMono = mechMono;
        Body(mech, false);
        Box(mech, 0.64f);
        Art(Make("Mech Body", mech.transform));
        mechMono.chassis = mech;
        mechMono.primaryDoor = Make("Door", mech.transform);
        // The interact point is a child with its own MonoControl that shares the mech's
        // VehicleMono. Its 0.96 trigger box is 1.5 times the mech's 0.64 box, so it reaches past
        // the hull.
        GameObject interactPoint = Make("Interact Point", mech.transform);
        var pointControl = Add<MonoControl>(interactPoint);
        pointControl.actor.archetype = CombatEntity.EntityArchetype.VehicleInteractPoint;
        pointControl.actor.vehicleStuff = mechMono;
        Add<PhysicsTriggerSensor>(interactPoint).host = interactPoint;
        Box(interactPoint, 0.96f, true);
        battle.vehicles.Add(mech);

        // The battlefield: tiles and cover
        var field = Add<Battlefield>(Make("Battlefield"));
        GameObject tile = Prefab("Battlefield Tile", false);
        Art(tile);
        // The tile and cover arrays each hold a single prefab.
        field.battlefieldTiles = new[] { tile };
        GameObject cover = Prefab("Cover", false);
        var coverControl = Add<MonoControl>(cover);
        coverControl.actor.archetype = CombatEntity.EntityArchetype.CoverObject;
        // The cover's armor has a durability of 300 in both entries and a reduction of 1.
        coverControl.actor.armor = new Armor { name = "debug aegis", durability = new float[] { 300, 300 }, reduction = 1 };
        coverControl.sprite = cover;
        var coverLook = Add<Cover>(cover);
        coverLook.hostObject = cover;
        coverLook.rendering = Art(cover);
        Box(cover, 0.32f);
        field.battlefieldCover = new[] { cover };
        battle.coverObjects.Add(cover);
        battle.battleField = field.gameObject;

        // Battle HUD
        GameObject ui = Make("Combat UI", null, false);
        var life = Add<HealthBar>(Make("LifeDisplay", ui.transform));
        life.armorBar = Add<Slider>(Make("ArmorBar", life.transform));
        life.healthBar = Add<Slider>(Make("HealthBar", life.transform));
        battle.lifeDisplay = life;
        var readouts = Add<ArmorHPDisplay>(Make("ArmorHPDisplay", ui.transform));
        readouts.armorReadout = Label("ArmorReadout", readouts.transform);
        readouts.hpReadout = Label("HPReadout", readouts.transform);
        var weaponPanel = Add<WeaponPanelDisplay>(Make("WeaponPanel", ui.transform));
        weaponPanel.panel = Add<Image>(weaponPanel.gameObject);
        weaponPanel.weaponLabel = Label("WeaponLabel", weaponPanel.transform);
        weaponPanel.ammoCount = Label("AmmoCount", weaponPanel.transform);
        weaponPanel.reserveReadout = Label("ReserveReadout", weaponPanel.transform);
        var prompt = Add<ContextPromptUI>(Make("ContextPrompt", ui.transform));
        prompt.captionText = Label("PromptCaption", prompt.transform);
        // textLabel is the caption label's own GameObject, not a separate object.
        prompt.textLabel = prompt.captionText.gameObject;
        var timeDebugger = Add<TimeDebugger>(Make("TimeDebugger", ui.transform));
        timeDebugger.timeDisplay = Label("TimeDisplay", timeDebugger.transform);
        timeDebugger.weaponReload = Label("WeaponReload", timeDebugger.transform);
        battle.radar = Make("Radar", ui.transform);
        battle.combatUI = ui;

        GameObject reticle = Make("Reticle");
        Add<WelnoLia.Reticle>(reticle);
        Art(reticle);
        Camera cam = MakeCamera("Combat Camera", 5f);
        // The combat camera is built inactive at (12.96, 2, -1.5), near the crate at (11.68, 2,
        // -1), and is handed to BattleMaster.
        cam.gameObject.SetActive(false);
        cam.transform.position = new Vector3(12.96f, 2f, -1.5f);
        Add<CameraControl>(cam.gameObject).reticleToken = reticle;
        battle.combatCamera = cam.gameObject;

        var sprites = Add<SpriteCan>(Make("SpriteCan"));
        // Four armor sprites and four weapon sprites, named "armor 0" to "armor 3" and "weapon 0"
        // to "weapon 3".
        for (int i = 0; i < 4; i++)
        {
            sprites.armorSprites.Add(new Sprite { name = "armor " + i });
            sprites.weaponSprites.Add(new Sprite { name = "weapon " + i });
        }

        var tactical = Add<TacticalMode>(Make("TacticalMode"));
        tactical.pauseLabel = Label("PauseLabel", tactical.transform, "PAUSED").gameObject;
        // SetActive(false) during the build sends no OnDisable, because Deactivate collects no
        // objects while building is true.
        tactical.pauseLabel.SetActive(false);
        var pauseScreen = Add<TacticalPauseScreenPanel>(Make("TacticalPauseScreen"));
        pauseScreen.hidingPanel = Make("PausePanel", pauseScreen.transform, false);
        Add<TroopCommand>(Make("TroopCommand"));
        Add<ZombieTesting>(Make("ZombieTesting")).zombiePrefab = hostile;

        // The crate is a live scene object rather than a prefab. Its sensor child is a 0.64
        // trigger, twice the crate's 0.32 box, and its host is the crate itself.
        GameObject crate = Make("Supply Crate");
        crate.transform.position = new Vector3(11.68f, 2f, -1f);
        Add<MonoControl>(crate).actor.archetype = CombatEntity.EntityArchetype.Equipment;
        var supply = Add<SupplyBox>(crate);
        Box(crate, 0.32f);
        Body(crate, false);
        Art(crate);
        supply.sensor = Make("Crate Sensor", crate.transform);
        Add<PhysicsTriggerSensor>(supply.sensor).host = crate;
        Box(supply.sensor, 0.64f, true);
    }
}
