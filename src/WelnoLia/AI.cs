/*
 * Drives a non-player combatant. Each frame it takes the player's battle token as its hostile
 * focus once that token is within 1.5 times weapon range. It faces the focus, requests fire inside
 * weapon range, and drops the focus beyond 2.5 times primary range. In FixedUpdate it chases the
 * focus through Rigidbody2D velocity. If a TroopCommand broadcast has set a point, it instead
 * turns and translates toward that point until it is within a quarter of primary weapon range.
 */
using UnityEngine;
using UnityEngine.Events;

namespace WelnoLia
{
    public class AI : MonoBehaviour
    {
        public MonoControl control;
        public CombatEntity actor;
        public Weapon activeWeapon; 

        public Objective mainObjective;
        public Objective secondaryObjective;

        public Vector3 targetLocation;

        private bool obeysPlayer = false;   //Whether the AI is following the Player's orders. Hard Set for now

        /// <summary>
        /// Set by a move broadcast and cleared on arrival; while it is set, the chase is
        /// suppressed.
        /// </summary>
        private bool sendTo;

        private void Start()
        {
            control = gameObject.Control();
            SetObjectives();
        }

        private void OnEnable()
        {
            // Subscribed on enable and removed on disable, so each enabled enemy hears a broadcast once.
            TroopCommand.MoveToCoordinateBroadcast += DebugMoveOnCommand;
        }

        private void OnDisable()
        {
            TroopCommand.MoveToCoordinateBroadcast -= DebugMoveOnCommand;
        }

        private void Update()
        {
            SetHostileObjective();
            LookAtTarget();
            TryFire();
            LoseTarget();
        }

        private void FixedUpdate()
        {
            MoveTo();
        }

        private void SetObjectives()
        {
            mainObjective = new Objective();

            // activeWeapon is read once here; SetHostileObjective and MoveTo use its range.
            actor = gameObject.Control().actor;
            activeWeapon = gameObject.Control().actor.primaryWeapon;           
        }

        private void DebugMoveOnCommand(Vector3 newTarget)
        {
            Debug.Log("Receiving moveto command");

            targetLocation = newTarget;
            sendTo = true;
        }

        private void TryFire()
        {
            float fireRange = actor.primaryWeapon.range;

            if (mainObjective.hostileFocus != null && Vector3.Distance(gameObject.transform.position, mainObjective.hostileFocus.transform.position) < fireRange)
            {
                // Requires an oFireControl component on the same object.
                gameObject.GetComponent<oFireControl>().RequestFire();
            }
        }

        private void SetHostileObjective()
        {
            // Example: with range 10, the player is acquired within 15 units and LoseTarget drops
            // it at 25, so the focus holds between those distances.
            if(Vector3.Distance(BattleMaster.playerBattleToken.transform.position, gameObject.transform.position) <= activeWeapon.range * 1.5)
            {
                mainObjective.hostileFocus = BattleMaster.playerBattleToken;   
            }           
        }

        private void MoveTo()
        {
            if (!sendTo && mainObjective.hostileFocus != null)
            {
                targetLocation = mainObjective.hostileFocus.transform.position;

                // Chasing only happens at 0.75 times range or more, e.g. 7.5 units for range 10;
                // closer in, velocity is not set here.
                if (Vector3.Distance(gameObject.transform.position, targetLocation) >= activeWeapon.range * 0.75)
                {
                    LookAtTarget();
                    BeelineToTarget();
                }
            }

            // A commanded move takes precedence over the chase, which only runs while sendTo is
            // false.
            if (sendTo)
            {
                Debug.Log("AI character on the move");

                Vector3 differenceVector = targetLocation;
                differenceVector.z = 0;

                Vector3 originVector = transform.position;

                differenceVector.x = differenceVector.x - originVector.x;
                differenceVector.y = differenceVector.y - originVector.y;

                float angle = Mathf.Atan2(differenceVector.y, differenceVector.x) * Mathf.Rad2Deg;

                angle += Rules.rotationAdjust;

                gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));

                float speed = gameObject.Control().actor.adjustedSpeed;

                // Moves speed units per second along local up, unlike the chase, which scales
                // velocity by the fixed step.
                gameObject.transform.Translate(new Vector3(0, (Time.deltaTime * speed), 0));

                // With range 10, the command clears within 2.5 units, and chasing resumes on the
                // next step if there is a focus.
                if (Vector3.Distance(gameObject.transform.position, targetLocation) < actor.primaryWeapon.range * 0.25)
                {                  
                    sendTo = false;
                }
            }
        }

        private void LoseTarget()
        {
            if(mainObjective.hostileFocus != null && Vector3.Distance(mainObjective.hostileFocus.transform.position, gameObject.transform.position) >= actor.primaryWeapon.range * 2.5)
            {
                mainObjective.hostileFocus = null;
            }
        }

        private void LookAtTarget()
        {
            if (mainObjective.hostileFocus != null)
            {
                Vector3 differenceVector = mainObjective.hostileFocus.transform.position;
                differenceVector.z = 0;

                Vector3 originVector = transform.position;

                differenceVector.x = differenceVector.x - originVector.x;
                differenceVector.y = differenceVector.y - originVector.y;

                float angle = Mathf.Atan2(differenceVector.y, differenceVector.x) * Mathf.Rad2Deg;

                angle += Rules.rotationAdjust;

                gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
            }
        }

        private void BeelineToTarget()
        {
            float activeSpeed = gameObject.Control().actor.adjustedSpeed;
            // Example: speed 5 with a 0.02 s fixed step gives a velocity of 0.1 units per second
            // along the facing set by LookAtTarget.
            gameObject.GetComponent<Rigidbody2D>().velocity = transform.up * activeSpeed * Time.fixedDeltaTime;
        }
    }
}
