/*
 * Drives the player on foot. Unless tactical pause is on, Update reads movement keys, mouse aim,
 * weapon switch and reload, firing, interaction and carrying. FixedUpdate then turns the stored
 * movement into Rigidbody2D velocity. The actor comes from the control of footGO's parent, but
 * other reads go through this object's control or BattleMaster's player token. Fields set here are
 * read elsewhere; actor.aiming, for example, picks the recoil recovery rate in oFireControl.
 */
using UnityEngine;
namespace WelnoLia
{
    public class oFootControls : MonoBehaviour
    {
        public GameObject footGO;
        public CombatEntity actor;
        public PrimaryControls controlMaster;
        public oFireControl fireControl;
        public Rigidbody2D fiziksHost;

        /// <summary>
        /// Speed used by Step. Assign seeds it from adjustedSpeed, and CalcMoveSpeed replaces it on
        /// every physics step.
        /// </summary>
        float editedSpeed;
        /// <summary>
        /// Written in Update and read in FixedUpdate, which can run zero or several times per
        /// rendered frame.
        /// </summary>
        Vector2 movement;

        // Start is called before the first frame update
        void Start()
        {
            Assign();
        }

        // Update is called once per frame
        void Update()
        {
            if(!TacticalMode.tacticalPause)
            {
               ScanMovement();
               ScanAim();
               ScanSwitchGun();
               ScanFiring();
               ScanInteract();
               ScanGrabDrop();
            }
        }
        void FixedUpdate()
        {
            Step();
        }
        void ScanMovement()
        {
            CalcRotate();
            CalcSprint();
            CalcStep();

            void CalcSprint()
            {   
                // The sprint flag follows the f key every frame, so it drops as soon as the key is
                // released.
                if(Input.GetKey("f"))
                {
                    this.gameObject.Control().actor.sprinting = true;
                }
                else
                {
                    this.gameObject.Control().actor.sprinting = false;
                }
            }
            void CalcStep()
            {
                movement = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            }
            void CalcRotate()
            {
                // Rotation is skipped while time is stopped, so the facing stays fixed during a
                // pause.
                if(Time.timeScale != 0)
                {
                    Vector3 screenPoint;
                    float angle;

                    Camera sceneCam = Camera.main;

                    screenPoint = Input.mousePosition;  //  Get the current mouse position in all its 3d glory
                    screenPoint.z = 0;                  //  Set the z axis at 0
                    // The player's world position is turned into screen pixels so both points
                    // share one space; their difference is the aim direction.
                    Vector3 playerPoint = sceneCam.WorldToScreenPoint(this.transform.position);
                    screenPoint.x = screenPoint.x - playerPoint.x;
                    screenPoint.y = screenPoint.y - playerPoint.y;
                    // Atan2 of the offset gives radians, and Mathf.Rad2Deg converts them to degrees. An
                    // offset of (100,100) gives 45 degrees.
                    angle =  Mathf.Atan2(screenPoint.y, screenPoint.x) * Mathf.Rad2Deg;
                    angle += Rules.rotationAdjust;
                    footGO.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
                }
            }
        }
        void Assign()
        {
            actor = footGO.transform.parent.gameObject.Control().actor;
            editedSpeed = actor.adjustedSpeed;
        }
        void Step()
        {
            CalcSpeed();
            // Normalizing keeps diagonal input from being faster, so (1,1) becomes about
            // (0.71,0.71). Any non-zero input moves at full editedSpeed, because analog values
            // below 1 are scaled up as well.
            movement = movement.normalized;

            // Velocity is set directly as speed times the fixed step, so speed 100 with a 0.02
            // second step moves the body at 2 units per second.
            fiziksHost.velocity = movement * editedSpeed * Time.fixedDeltaTime;
        }
        void CalcSpeed()
        {
            editedSpeed = footGO.transform.parent.gameObject.Control().actor.CalcMoveSpeed();
        }
        void ScanAim()
        {
            if(Input.GetMouseButton(1))
            {
                actor.aiming = true;
            }
            else
            {
                actor.aiming = false;
            }
        }
        void ScanFiring()
        {
            // Fire requests are sent only for burst weapons and only while nothing is carried.
            // Holding the button requests fire every frame, and oFireControl's timers space the
            // shots.
            if(this.gameObject.Control().actor.primaryWeapon.fireMode == Weapon.FireType.burst)
            {
                if(Input.GetMouseButton(0) && (this.gameObject.Control().carriedObject == null))
                {
                    Debug.Log("Mouse 0 clicked, requesting fire");
                    fireControl.GetComponent<oFireControl>().RequestFire();
                }
            }
        }
        void ScanSwitchGun()
        {
            if(Input.GetKeyUp("q"))
            {
                // Weapons cycle when the key is released, and oFireControl picks up the new
                // primary weapon on its next request.
                this.gameObject.Control().actor.CycleWeapons();
                Debug.Log("Player switching weapons");
            }
            if(Input.GetKeyUp("r"))
            {
                Debug.Log("Reload requested");
                // This object's control is passed in, so its primary weapon is the one refilled.
                fireControl.GetComponent<oFireControl>().Reload(this.gameObject.Control());
            }
        }
        void ScanInteract()
        {
            if(Input.GetKeyUp("e"))
            {
                Debug.LogWarning($"Interact key pressed, checking conditions...");
                // Both checks read the player token's control, not this object's. The archetype
                // then decides the action, and any other archetype does nothing.
                if(BattleMaster.playerBattleToken.Control().interactObject == null)
                {
                    Debug.Log("E key pressed, no interact object found");
                }
                if(BattleMaster.playerBattleToken.Control().interactObject != null)
                {
                    Debug.LogWarning($"Found interact object, deciding what to do with it...");
                    if(BattleMaster.playerBattleToken.Control().interactObject.Control().actor.archetype == CombatEntity.EntityArchetype.VehicleInteractPoint)
                    {
                        CalcPlayerEmbark();
                    }
                    else if(BattleMaster.playerBattleToken.Control().interactObject.Control().actor.archetype == CombatEntity.EntityArchetype.Equipment)
                    {
                        SupplyBoxInteract();
                    }
                }
            }

            void CalcPlayerEmbark()
            {
                Debug.LogWarning($"Attempting to enter vehicle");
                GetIn();
            }
            void SupplyBoxInteract()
            {
                Debug.LogWarning("Attempting to use supply crate");
                // This check reads this object's control, while the archetype test above read the
                // player token's control.
                if(this.gameObject.Control().interactObject != null)
                {
                    this.gameObject.Control().interactObject.GetComponent<SupplyBox>().TryUse(this.gameObject);
                }
            }
        }
        void ScanGrabDrop()
        {
            CalcGrabDrop();

            void CalcGrabDrop()
            {
                if(Input.GetKeyUp("g"))
                {
                    // Grabbing needs an object in reach and empty hands, while dropping needs a
                    // carried object and nothing in reach, so standing near another object blocks
                    // a drop.
                    if(this.gameObject.Control().interactObject != null && this.gameObject.Control().carriedObject == null)
                    {
                        // Only a SupplyBox that may be carried is picked up.
                        if(this.gameObject.Control().interactObject.GetComponent<SupplyBox>() != null && this.gameObject.Control().interactObject.GetComponent<SupplyBox>().mayCarry)
                        {
                            GrabObject();
                        }
                    }
                    else if(this.gameObject.Control().carriedObject != null && this.gameObject.Control().interactObject == null)
                    {
                        DropObject();
                    }
                }
            }

            void GrabObject()
            {
                // Grabbing relies on children named Player Sprite and Object Anchor. The box takes
                // the sprite's rotation and the anchor's position, then is parented to the anchor
                // so it follows the player.
                this.gameObject.Control().carriedObject = this.gameObject.Control().interactObject;

                //  Fix the rotation
                this.gameObject.Control().interactObject.gameObject.transform.rotation = this.gameObject.transform.Find("Player Sprite").gameObject.transform.rotation;
                //  Set the position
                this.gameObject.Control().interactObject.gameObject.transform.position = this.gameObject.transform.Find("Player Sprite").gameObject.transform.Find("Object Anchor").gameObject.transform.position;
                //  Bind the parent
                this.gameObject.Control().interactObject.gameObject.transform.SetParent(this.gameObject.transform.Find("Player Sprite").gameObject.transform.Find("Object Anchor").gameObject.transform);
                //  Set the object status from position 0 "functional" to position 1 "portable"
                this.gameObject.Control().interactObject.GetComponent<SupplyBox>().SetFunctional(false);
                //  Clear interactObject
                this.gameObject.Control().interactObject = null;
            }
            void DropObject()
            {
                // SetParent(null) keeps the world position, so the box stays where the anchor last
                // held it.
                this.gameObject.Control().carriedObject.transform.SetParent(null);
                this.gameObject.Control().carriedObject.GetComponent<SupplyBox>().SetFunctional(true);
                this.gameObject.Control().carriedObject = null;
            }
        }

        /// <summary>
        /// The foot token is disabled and moved to the vehicle's primary door, and its parent is
        /// parented to that door, so the whole player hierarchy rides with the vehicle.
        /// </summary>
        void GetIn()
        {
            GameObject footToken = footGO;
            GameObject vehicleToken = BattleMaster.playerBattleToken.Control().interactObject;
            footToken.GetComponent<Collider2D>().enabled = false;
            footToken.SetActive(false);
            footToken.transform.position = vehicleToken.Control().actor.vehicleStuff.primaryDoor.transform.position;
            footToken.gameObject.transform.parent.gameObject.transform.SetParent(vehicleToken.Control().actor.vehicleStuff.primaryDoor.transform);
        }
        void GetOut()
        {
            GameObject passengerToken = BattleMaster.playerBattleToken;
            FindExitPoint(passengerToken);
            passengerToken.transform.parent.DetachChildren();
            passengerToken.transform.transform.rotation = new Quaternion(0,0,0,0);
            passengerToken.Control().sprite.GetComponent<Collider2D>().enabled = true;
            passengerToken.Control().sprite.SetActive(true);

            GameObject FindExitPoint(GameObject passenger)
            {
                return passenger;
            }
        }
    }
}
