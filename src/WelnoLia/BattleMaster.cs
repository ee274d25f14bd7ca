using System.Collections.Generic;
using UnityEngine;
using WelnoLia;

namespace WelnoLia{
    /// <summary>
    /// Scene controller for one tactical battle; Start places the hero, his vehicle and hostile
    /// squads, and every physics step checks the outcome.
    /// </summary>
    public class BattleMaster : MonoBehaviour
    {
        /// <summary>
        /// Static so bullets, the camera and the reticle can reach the hero; it is null until
        /// BuildHero runs in Start.
        /// </summary>
        public static GameObject playerBattleToken;
        public GameObject debugHostilePrefab;
        public GameObject radar;

        //singleton
        public static BattleMaster staticBattleMaster;

        public GameObject playerPrefab;

        //Objectives
        public List<TactObjective> objectives = new List<TactObjective>();
        //Battlefield Factions
        public Dictionary<string, CombatFaction> battlefieldFactions = new Dictionary<string, CombatFaction>();
        /// <summary>
        /// Maps each spawned hostile object to its roster slot; keys are added once at spawn, and a
        /// repeated key would throw.
        /// </summary>
        public Dictionary<GameObject, SquadPosition> troopers = new Dictionary<GameObject, SquadPosition>();

        //bullets
        public List<GameObject> bullets = new List<GameObject>();
        public List<GameObject> casings = new List<GameObject>();
        public List<GameObject> beamEffects = new List<GameObject>();

        //vehicles
        public List<GameObject> vehicles = new List<GameObject>();

        //cover objects
        public List<GameObject> coverObjects = new List<GameObject>();

        public GameObject combatUI;
        public HealthBar lifeDisplay;
        public GameObject combatCamera;
        public GameObject battleField;


        /// <summary>
        /// Taken from the last non-player army's active troop count; a short holds far more than a
        /// squad roster needs.
        /// </summary>
        private short debugHostileCount;

        private void Awake()
        {
            Debug.Log($"BattleMaster waking, establishing singleton pattern...");
            // The first instance wins; a second one destroys its own object, but its Start still
            // runs before the destroy takes effect.
            if (staticBattleMaster == null)
            {
                Debug.Log($"No static detected, assigning staticBattleMaster");
                staticBattleMaster = this;
            }
            else
            {
                Debug.Log($"BattleMaster static found, destroying unnecessary BattleMaster");
                Destroy(this.gameObject);
            }
        }


        // Start is called before the first frame update
        void Start()
        {

            Debug.Log($"Battle Master starting");
            //start objectives
            SetObjectives();

            //start battlefield
            //set battlefield
            SetBoard();

            //set UI
            combatUI.SetActive(true);

            //start time
            Time.timeScale = 1f;
        }

        private void FixedUpdate()
        {
            // Runs every physics step, so after an outcome is set PrepareExitCombat is called
            // again on each step until the scene changes.
            CalcWinLose();
        }

        void SetObjectives()
        {
            DebugBattleInit();
        }

        void DebugBattleInit()
        {
            //temporary objective - kill everything but the player
            staticBattleMaster.objectives.Add(new TactObjective());

            //temporary targets for now
            foreach(var army in SceneControl.playerEncounter.involvedArmies.Values)
            {
                // Every army not named exactly "Your Party" counts as hostile; with several, only
                // the last one's count is kept.
                if (army.partyName != "Your Party")
                {
                    debugHostileCount = army.armyRoster.CalcActiveTroops();
                }
            }
        }

        void DebugSpawnMech()
        {
            Vector3 spot = playerBattleToken.transform.position;
            // The mech spawns 0.32 to the right of the hero, so BuildHero must run first.
            spot.x += 0.32f;
            GameObject vehicle = Instantiate(vehicles[1], spot, new Quaternion());
            VehicleConfig config = new VehicleConfig();

            //Add things
            config.weapons.Add(Indexes.weapons["HMG"]);
            config.weapons.Add(Indexes.weapons["Grenade Launcher"]);

            //Call this thing
            vehicle.Control().actor.vehicleStuff.vehicleLoadout = config;
        }

        
        void SetBoard()
        {
            //HERO SQUAD
            //establish squad
            SpawnHeroSquad();

            //HOSTILE SQUADS
            SpawnHostiles();
        }

        void SetCamera()
        {
            //establish camera
            combatCamera.Activate();
        }

        void SpawnHeroSquad()
        {
            BuildHero();

            //HERO VEHICLE
            DebugSpawnMech();
        }

        void BuildHero()
        {
            Debug.Log($"Building hero function");
            ushort mapSize = battleField.GetComponent<Battlefield>().mapSize;
            // mapSize / 2 is integer division on a ushort, so an odd size drops the half: 25 gives
            // x = 12, then 12.96 after the offset below.
            Vector3 spot = new Vector3(mapSize / 2, 2f, -1f);
            spot.x += 0.96f;
            // The hero is always slot 0 of the player's first squad; an empty squad list or
            // position list throws here.
            SquadPosition leader = Master.staticMaster.campaignMaster.playerParty.armyRoster.squadsList[0].positions[0];
            playerBattleToken = Instantiate(playerPrefab, spot, new Quaternion());
            Master.staticMaster.playerTokenTrue = playerBattleToken;
            //establish battle camera
            SetCamera();

            playerBattleToken.name = $"Player";
            lifeDisplay.master = playerBattleToken;

            //provide needed info
            playerBattleToken.Control().actor.factionOwnerName = "player";
            playerBattleToken.Control().actor.name = Master.staticMaster.campaignMaster.playerCharacter.name;
            playerBattleToken.Control().squadPositionReference = leader;
            playerBattleToken.Control().actor.level = Master.staticMaster.campaignMaster.playerParty.armyRoster.squadsList[0].level;

            //arm trooper with gear
            playerBattleToken.Control().ArmTrooper(leader.trooperLoadout);
            // The radar is only shown when the hero's loadout carries the "comms" flag.
            radar.SetActive(leader.trooperLoadout.HasFlag("comms"));

            // Gear, name, faction and roster slot are all set before Initialize, and the object is
            // activated last.
            playerBattleToken.Control().Initialize();
            playerBattleToken.SetActive(true);
        }

        void SpawnHostiles()
        {
            Debug.Log($"Collecting data...");
            Roster enemy = new Roster();
            Squad squad = new Squad();
            float offsetX;
            ushort mapSize;

            Debug.Log($"Iterating through squads in the roster");
            //iterate through all the armies, sometimes there are hardcoded armies
            foreach(var army in SceneControl.playerEncounter.involvedArmies.Values)
            {
                //steal roster from hostile army
                if(army.partyName != "Your Party")
                {
                    // With more than one hostile army, only the last one's roster is spawned; with
                    // none, the empty roster spawns nobody.
                    enemy = army.armyRoster;
                }
            }

            //iterate through all the hostile squads, spawn in
            for (byte i = 0; i < enemy.squadsList.Count; i++)
            {
                squad = enemy.squadsList[i];
                Debug.Log($"Fighting {squad.squadName}");

                //place down the squad
                offsetX = 1.28f;
                mapSize = battleField.GetComponent<Battlefield>().mapSize;
                // Hostiles start at the far edge, mapSize - 2, opposite the hero at y = 2; each
                // further squad stands a row of 1.28 nearer the centre.
                Vector3 spot = new Vector3(mapSize / 2, mapSize - 2, -1f);

                //iterate through all the positions in the hostile squad
                
                Debug.Log($"Starting trooper spawn loop");
                for(byte ii = 0; ii < squad.positions.Count; ii ++)
                {
                    //make it stairstep, odd and even
                    if (ii % 2 == 0)
                    {
                        // Both branches give the same x: slot ii sits 1.28 * ii to the right of
                        // centre, so slot 3 on a 20 map lands at 13.84. Odd slots stand half a row
                        // forward of the squad's row.
                        spot.x = mapSize / 2 + offsetX * ii;
                        spot.y = mapSize - 2 - offsetX * i;
                    }
                    else
                    {
                        spot.x = mapSize / 2 + offsetX * ii;
                        spot.y = mapSize - 2 - offsetX * i - offsetX / 2;
                    }

                    //if not dead, spawn there
                    if (squad.positions[ii].trooperStatus == SquadPosition.Status.Active)
                    {
                        GameObject soldier = Instantiate(debugHostilePrefab, spot, new Quaternion());

                        Debug.Log($"Spawning at slot {ii}");
                        //provide needed info
                        Loadout loadout = squad.positions[ii].trooperLoadout;
                        Debug.Log($"Grabbing guns, is " + loadout.loadoutName);
                        soldier.Control().squadPositionReference = squad.positions[ii];
                        soldier.Control().ArmTrooper(loadout);
                        soldier.Control().actor.level = squad.level;

                        //adjust hostile stuff
                        Debug.LogWarning($"Adjusting names...");
                        string name = "Pirate " + squad.positions[ii].positionName;
                        // Level 2 and any level outside 1 to 3 keep the plain "Pirate" name.
                        switch (squad.level)
                        {
                            case 1:
                                name = "Rookie " + name;
                                break;
                            case 2:
                                break;
                            case 3:
                                name = "Elite " + name;
                                break;
                        }
                        soldier.Control().actor.name = name;
                        Debug.Log($"Revised name to {name}");
                        soldier.gameObject.name = soldier.Control().actor.name;

                        //add ready ID info
                        soldier.Control().squadPositionReference = squad.positions[ii];
                        soldier.Control().actor.factionOwnerName = "enemyFaction";

                        //start hostile squad
                        soldier.Control().Initialize();


                        soldier.Activate();


                        //add to registry

                        troopers.Add(soldier, squad.positions[ii]);

                    }
                        Debug.Log($"Squad deployed, experience value is {squad.CalcExperienceWorth()}");
                    
                }
            }
        }

        void CalcWinLose()
        {
            DebugCalcWinLose();
        }

        void DebugCalcWinLose()
        {
            //marker that enough enemies have been killed for victory; with no hostile army there is none to win
            if (debugHostileCount > 0 && objectives[0].kills >= debugHostileCount)
            {
                SceneControl.playerEncounter.outcome = Encounter.EncounterOutcome.TotalVictory;
            }
            //marker that the player hero has died for defeat
            if (objectives[0].playerDefeated)
            {
                SceneControl.playerEncounter.outcome = Encounter.EncounterOutcome.TotalDefeat;
            }
            //play walked outside the distance
            if (FledCombat())
            {
                SceneControl.playerEncounter.outcome = Encounter.EncounterOutcome.Withdraw;
            }
            if (SceneControl.playerEncounter.outcome != Encounter.EncounterOutcome.Unresolved)
            {
                SceneControl.PrepareExitCombat();
                Debug.Log($"Exiting combat with {SceneControl.playerEncounter.outcome}");
            }
        }

        //if the player evades the battlefield, return outcome for the overworld
        //compare in between the playerBattleToken and the center of the battlefield
        bool FledCombat()
        {
            //this debug version does not use the notionally difficult-to-exit edge; instead it uses a leaky circle with a wide berth
            float tolerance = 2f;
            float x = battleField.GetComponent<Battlefield>().mapSize;
            // Half the square's diagonal: a size of 20 gives about 14.14, so fleeing needs a
            // distance of 16.14 from the centre.
            float halfDiagonal = Mathf.Sqrt(x * x + x * x) / 2f;
            // This assumes the map spans 0 to mapSize on both axes, with its centre at (size/2,
            // size/2).
            if (Common.ReportDistance(playerBattleToken.transform.position, new Vector2(x / 2, x / 2)) >= (halfDiagonal + tolerance))
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        //expensive but I think necessary to handle options available to a potentially wider variety of Weapons with modular inputs
        public static void BuildBullet(Weapon originWeapon, GameObject shooter)
        {
            Debug.Log($"Building bullet");
            string mod = originWeapon.bulletReference;
            // Grenades get a separate prefab; of the rest, only "small solid" fires, and every
            // other reference returns without a shot.
            if(mod == "frag grenade")
            {
                BuildGrenade(originWeapon, shooter);
                return;
            }
            if(mod == "small solid")
            {
                
            }
            else
            {
                return;
            }
            

            float spread = originWeapon.accuracy + originWeapon.currentRecoil;
            Quaternion realFacing = shooter.Control().independentRotate;

            // The spread turns the facing by an angle: a spread of s gives up to 2s radians either
            // way, about what s added to the rotation's z component gives when facing up.
            realFacing *= Quaternion.Euler(0, 0, UnityEngine.Random.Range(-spread, spread) * 2 * Mathf.Rad2Deg);

            GameObject bullet = Instantiate(staticBattleMaster.bullets[0], shooter.transform.position, realFacing);
            bullet.GetComponent<oUnguided>().shooter = shooter.GetComponent<MonoControl>().actor;
            bullet.GetComponent<oUnguided>().hostWeapon = originWeapon;
            // The bullet ignores the shooter's first child collider, so the shooter's sprite must
            // be child 0.
            Physics2D.IgnoreCollision(bullet.GetComponent<Collider2D>(), shooter.gameObject.transform.GetChild(0).gameObject.GetComponent<Collider2D>());

            //add ignore between collider
            if(shooter.Control().coverObjects.Count > 0)
            {
                for(byte i = 0; i < shooter.gameObject.Control().coverObjects.Count; i ++)
                {
                    Physics2D.IgnoreCollision(bullet.GetComponent<Collider2D>(), shooter.gameObject.Control().coverObjects[i].Control().sprite.GetComponent<Collider2D>());

                }
            }

            bullet.SetActive(true);
        }

        static void BuildGrenade(Weapon originWeapon, GameObject shooter)
        {
            Debug.Log($"Firing a grenade");
            float spread = originWeapon.accuracy + originWeapon.currentRecoil;
            Quaternion realFacing = shooter.Control().independentRotate;

            realFacing *= Quaternion.Euler(0, 0, UnityEngine.Random.Range(-spread, spread) * 2 * Mathf.Rad2Deg);

            // Grenades use bullets[1]; that prefab needs an Explosion component for it to
            // detonate.
            GameObject bullet = Instantiate(staticBattleMaster.bullets[1], shooter.transform.position, realFacing);
            bullet.GetComponent<oUnguided>().shooter = shooter.GetComponent<MonoControl>().actor;
            bullet.GetComponent<oUnguided>().hostWeapon = originWeapon;
            Physics2D.IgnoreCollision(bullet.GetComponent<Collider2D>(), shooter.gameObject.transform.GetChild(0).gameObject.GetComponent<Collider2D>());

            //add ignore between collider
            if (shooter.Control().coverObjects.Count > 0)
            {
                Debug.Log($"Shooter is using cover");
                for (byte i = 0; i < shooter.gameObject.Control().coverObjects.Count; i++)
                {
                    Physics2D.IgnoreCollision(bullet.GetComponent<Collider2D>(), shooter.gameObject.Control().coverObjects[i].Control().sprite.GetComponent<Collider2D>());


                }
            }
            Debug.Log($"Sending!");
            bullet.SetActive(true);
        }

        //build a beam continuously with its origin
        public static void BuildBeam(Weapon originWeapon, GameObject shooter)
        {
            Debug.Log($"Firing beam");
            float beamRange = originWeapon.range;
            //build beam
            LineRenderer beam = staticBattleMaster.GetComponent<LineRenderer>();

            //apply line points
            Vector3 targetCoordinates = shooter.transform.position +
                shooter.transform.forward * originWeapon.range; 
            if(originWeapon.bulletReference == "infantry beam")
            {
                GameObject effect = Instantiate(staticBattleMaster.beamEffects[0]);
            }
        }



        private void DebugInstantiateStuff()
        {
            //vehicles
            GameObject debugTruck = Instantiate(vehicles[0]);
            debugTruck.Control().actor = Indexes.charactersIndex["truck"];
            debugTruck.Control().actor.factionOwnerName = "enemyFaction";
            debugTruck.Activate();

            //cover objects
            GameObject debugCover = Instantiate(coverObjects[0]);
            debugCover.Control().actor = Indexes.coverObjects["debug wall"];
            debugCover.Control().actor.factionOwnerName = "alwaysHit";
            debugCover.Activate();


        }

        void SpawnCasing(GameObject shooter)
        {
            Vector3 hammerDropSpawnpoint;
            hammerDropSpawnpoint = shooter.gameObject.transform.position;
            hammerDropSpawnpoint.x = shooter.gameObject.transform.position.x + 0.5f;
            GameObject cas = Instantiate(staticBattleMaster.casings[0], hammerDropSpawnpoint, shooter.Control().independentRotate);
            cas.Activate();
            cas.GetComponent<Rigidbody2D>().AddForce(new Vector3(0,0.01f, 0), ForceMode2D.Impulse);
        }

        float CenterDistance()
        {
            // Returns the distance to the centre plus the half diagonal, unlike the test in
            // FledCombat.
            float x = battleField.GetComponent<Battlefield>().mapSize;
            float halfDiagonal = Mathf.Sqrt(x * x + x * x) / 2f;
            return Common.ReportDistance(playerBattleToken.transform.position, new Vector2(x/2, x / 2)) + halfDiagonal;
        }
    }
}
