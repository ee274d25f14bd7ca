// The wave-survival scene (shared/SCENES.md, WaveCombatScene).
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Unlike the combat scene, the player's ship here is a scene object, not a prefab.
    /// </summary>
    static void WaveCombatScene()
    {
        // The player's ship
        GameObject player = Make("PlayerShip");
        var playerStats = Add<StatBlock>(player);
        playerStats.playerThing = true;
        // Like the enemies' hp arrays, this one holds the same value twice.
        playerStats.hp = new float[] { 10, 10 };
        playerStats.speedModifier = 4;
        playerStats.steerModifier = 120;
        var controls = Add<PrimaryControls>(player);
        var movement = Add<PhysicsMovement>(player);
        movement.sprite = player;
        Art(player);
        Box(player, 1f);
        movement.rigidbody = Body(player, false);
        Add<HitRendering>(player);
        // The flare is an inactive child, unlike the active flare on the planet map's ship.
        GameObject flare = Make("shipFlare", player.transform, false);
        Art(flare);
        Add<ShipSpriteManager>(player).shipFlare = flare;

        // The camera is made before the turret so its TurretMovement can be given it. An
        // orthographic size of 6 gives a view 12 units tall.
        Camera cam = MakeCamera("Main Camera", 6f);
        GameObject turret = Make("Turret", player.transform);
        var turretMovement = Add<TurretMovement>(turret);
        turretMovement.masterCamera = cam;
        turretMovement.autoTurret = false;
        var gun = Add<FireControl>(turret);
        gun.fireRate = 0.25f;
        // The player's round pool hangs under the turret, and the ship's StatBlock points at that
        // pool's object.
        gun.objectPool = RoundPool("PlayerRounds", turret.transform, true);
        playerStats.originPool = gun.objectPool.gameObject;
        controls.stats = playerStats;
        controls.trueMovement = movement;
        controls.turret = turretMovement;
        controls.primaryWeapon = gun;

        // The camera follows the ship; the reticle follows the pointer
        var follow = Add<GeneralCamera>(cam.gameObject);
        follow.anchor = player;
        // Three follow rings, at radii 1, 3 and 6, paired with speeds 1, 2 and 4.
        follow.innerCircle = 1; follow.middleCircle = 3; follow.outerCircle = 6;
        follow.speedInner = 1; follow.speedMiddle = 2; follow.speedOuter = 4;
        Add<Reticle>(Make("Reticle")).mainCamera = cam;

        // Enemy pools and the spawners
        var spawner = Add<Spawner>(Make("Spawner"));
        spawner.playerRef = player;
        // A basic enemy has hp 2, speed 2 and weapon range 6; a swift enemy has hp 1, speed 4 and
        // range 4.
        spawner.basicPools = new[] { EnemyPool("BasicPool", "BasicEnemy", player, MovementAI.MovePattern.LazyScootShoot, 2, 2, 6) };
        spawner.swiftPools = new[] { EnemyPool("SwiftPool", "SwiftEnemy", player, MovementAI.MovePattern.Joust, 1, 4, 4) };
        // The Director gets the basic pool's ship prefab, not the pool object.
        Add<Director>(Make("Director")).enemySpawns = new[] { spawner.basicPools[0].baseObject };

        // GUI: the labels and the reset menu
        GameObject gui = Make("GUI");
        var debug = Add<DebugUI>(gui);
        debug.hpText = Label("HPText", gui.transform);
        debug.hitsText = Label("HitsText", gui.transform);
        debug.timeText = Label("TimeText", gui.transform);
        debug.playerStats = playerStats;
        GameObject menuPanel = Make("ResetMenu", gui.transform, false);
        // The reset menu starts inactive, and ResetMenu and WaveMaster both hold the same panel.
        Add<ResetMenu>(gui).inGameMenu = menuPanel;
        Add<WaveMaster>(Make("WaveMaster")).resetMenu = menuPanel;
    }

    /// <summary>A bullet pool on its own object under the gun; the round it clones is an inactive child, so a
    /// cloned ship's pool clones its own round and the rounds leave from that ship.</summary>
    static ObjectPool RoundPool(string name, Transform gun, bool playerRounds)
    {
        // The pool object is a live child of the gun, while the round under it is marked as a
        // prefab asset.
        GameObject poolObject = Make(name, gun);
        var pool = Add<ObjectPool>(poolObject);
        pool.buildToCount = 5;
        // The round is both an asset and inactive, so it is left out of the scene lists and never
        // wakes. Each clone of it made by the pool gets the pool as its originPool.
        GameObject round = Engine.Prefab(Make("Round", poolObject.transform, false));
        var stats = Add<StatBlock>(round);
        stats.playerThing = playerRounds;
        stats.originPool = poolObject;
        stats.speedModifier = 10;
        stats.points = 0;   // a round shot down is no kill
        var bullet = Add<StandardBullet>(round);
        bullet.originPool = poolObject;
        bullet.stats = stats;
        bullet.range = 10;
        bullet.rendering = Art(round);
        Box(round, 0.2f, true);
        Body(round, true);
        pool.baseObject = round;
        return pool;
    }

    /// <summary>
    /// Each enemy pool is a root scene object with five entries to build. Its ship prefab is
    /// inactive, carries its own enemy round pool under its gun, and scores 1 point.
    /// </summary>
    static ObjectPool EnemyPool(string name, string shipName, GameObject player, MovementAI.MovePattern pattern, float hp, float speed, float range)
    {
        var pool = Add<ObjectPool>(Make(name));
        pool.buildToCount = 5;
        GameObject ship = Prefab(shipName, false);
        var stats = Add<StatBlock>(ship);
        stats.originPool = pool.gameObject;
        stats.preferredMovement = pattern;
        stats.hp = new float[] { hp, hp };
        stats.speedModifier = speed;
        stats.steerModifier = 90;
        stats.weaponRange = range;
        stats.targetSize = 1;
        stats.points = 1;
        var brain = Add<Brain>(ship);
        var ai = Add<MovementAI>(ship);
        var movement = Add<PhysicsMovement>(ship);
        movement.sprite = ship;
        ai.trueMovement = movement;
        ai.joustBreakPoint = 2;
        Body(ship, false);
        Box(ship, 1f);
        GameObject gunObject = Make("Gun", ship.transform);
        var gun = Add<FireControl>(gunObject);
        gun.fireRate = 0.5f;
        // The false flag marks these rounds as not the player's.
        gun.objectPool = RoundPool("EnemyRounds", gunObject.transform, false);
        // The player lies outside the ship's prefab tree, so every cloned ship keeps this same
        // target.
        brain.target = player;
        brain.movement = ai;
        brain.fireControl = gun;
        pool.baseObject = ship;
        return pool;
    }
}
