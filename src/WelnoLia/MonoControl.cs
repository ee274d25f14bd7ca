/*
 * Holds a unit's combat data and does its per-frame upkeep. For vehicles and infantry it caches
 * the first child's rotation. It gears the unit through ArmTrooper, runs a one-second armor repair
 * tick when the loadout has the autorepair flag, and hides the object once hit points reach zero.
 * While enabled it listens to the died broadcast, so dead objects leave its cover list. ArmTrooper
 * reads squadPositionReference, which must be assigned before the call.
 */
using System.Collections.Generic;
using UnityEngine;
namespace WelnoLia
{
    public class MonoControl : MonoBehaviour
    {
        public GameObject sprite;
        public GameObject interactObject;
        public GameObject carriedObject;
        public Quaternion independentRotate;
        public List<GameObject> coverObjects = new List<GameObject>();
        public CombatEntity actor = new CombatEntity();
        public SquadPosition squadPositionReference;
        /// <summary>
        /// Seconds between timed-effect ticks; timer counts down from this value and is reset to it
        /// after each tick.
        /// </summary>
        readonly float timerReset = 1;
        float timer = 1;
        bool timeBasedEffect;
        bool _comms;

        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // For vehicles and troopers the first child's rotation is cached so rounds leave where
            // the turret, body or trooper's sprite faces, apart from the root.
            if(actor.archetype == CombatEntity.EntityArchetype.Vehicle || actor.archetype == CombatEntity.EntityArchetype.Infantry)
            {
                independentRotate = this.gameObject.transform.GetChild(0).rotation;
            }
            DebugCheckDead();
            if(timeBasedEffect)
            {
                UpdateTimeEffect();
            }
        }

        void OnEnable()
        {
            // Because the handler is removed in OnDisable, a unit that DebugCheckDead has just
            // deactivated stops handling death broadcasts.
            Common.ObjectDiedBroadcast += SomethingDied;
        }
        void OnDisable()
        {
            Common.ObjectDiedBroadcast -= SomethingDied;
        }

        public void Initialize()
        {
            actor.Initialize();
        }


        void SomethingDied(GameObject deadObject)
        {
            if(coverObjects.Contains(deadObject))
            {
                Common.TryRemove(deadObject, coverObjects);
            }
        }
        /// <summary>
        /// The two weapons are appended, so each call adds two more entries to weaponsList. The
        /// timed-effect and comms flags are only ever set to true here, never cleared.
        /// </summary>
        public void ArmTrooper(Loadout gearSet)
        {
            actor.gear = gearSet;
            actor.armor = gearSet.equippedArmor.Clone();
            actor.weaponsList.Add(gearSet.primaryWeapon.Clone());
            actor.weaponsList.Add(gearSet.secondaryWeapon.Clone());
            SetTimedEffect();
            SetComms();
        }

        void SetTimedEffect()
        {
            if(squadPositionReference.trooperLoadout.HasFlag("autorepair nanites"))
            {
                timeBasedEffect = true;
            }
        }
        void UpdateTimeEffect()  //  Temporary effects, please
        {
            // Repair fires about once per second of scaled time. While the time scale is zero,
            // deltaTime is zero and the countdown holds.
            timer -= Time.deltaTime;
            if(timer <= 0f)
            {
                NaniteAutoRepair();
                timer = timerReset;
            }
        }
        void NaniteAutoRepair()
        {
            // The flag is checked again at each tick, and the equipment's power is passed to
            // Repair, so power 2 sends 2 on every tick.
            if(actor.armor.Damaged() && squadPositionReference.trooperLoadout.HasFlag("autorepair nanites"))
            {
                float repairAmount = squadPositionReference.trooperLoadout.GetEquipByFlag("autorepair nanites").power;
                actor.armor.Repair(repairAmount);
            }
        }
        void SetComms()
        {
            if(squadPositionReference.trooperLoadout.HasFlag("comms"))
            {
                _comms = true;
            }
        }
        public bool comms
        {
            get { return _comms; }
        }

        void DebugCheckDead()
        {
            // The object named Player only marks the first objective as defeated and is hidden
            // without the died broadcast. Any other unit broadcasts its death first and is then
            // hidden. Enemy-faction units also add a kill and mark their squad slot Dead.
            if(actor.hp[0] <= 0)
            {
                if(this.gameObject.name == "Player")
                {
                    BattleMaster.staticBattleMaster.objectives[0].playerDefeated = true;
                    this.gameObject.SetActive(false);
                    return;
                }
                Common.FireObjectDiedFlare(this.gameObject);
                this.gameObject.SetActive(false);
                if(actor.factionOwnerName == "enemyFaction")
                {
                    DebugKillCount();
                    squadPositionReference.trooperStatus = SquadPosition.Status.Dead;
                }
            }
        }
        void DebugKillCount()
        {
            BattleMaster.staticBattleMaster.objectives[0].kills += 1;
        }
    }
}
