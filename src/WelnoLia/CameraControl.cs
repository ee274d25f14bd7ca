using UnityEngine;

namespace WelnoLia
{
    public class CameraControl : MonoBehaviour
    {
    	public float cameraPanSpeed = 0.75f;
        public GameObject playerToken;
        public GameObject reticleToken;
        public GameObject weaponAimAnchor;
        public FollowPattern following = FollowPattern.Loose;
        /// <summary>
        /// Loose follow only moves once the player is more than this far on either axis.
        /// </summary>
        public float outerCircle = 3f; //how far away the object will have to run before it will follow
        public float innerCircle = 1f;
        public float cameraScootBase = 4f;
        public float cameraScootMultiplier = 1f;

        

        private Camera cam;
        public Vector3 midpoint;
        public Vector3 anchorPoint;
        public bool sightLock;
        private readonly Quaternion zeroPoint = Quaternion.Euler(0, 0 ,0);
        private bool debugLogging = false;
        private void OnEnable()
        {
            if (debugLogging)
            {
                Debug.Log($"Camera enabled...");
            }
            // Camera.main is cached when enabled, so a later main-camera swap is not picked up.
            cam = Camera.main;
            // Subscribed on enable and removed on disable, so a disabled camera never handles
            // anchor requests.
            Common.CameraAnchorRequest += this.FindAnchors;
            FindAnchors();

        }

        private void OnDisable()
        {
            Common.CameraAnchorRequest -= this.FindAnchors;
        }

        void Update()
        {
            FollowLogic();
            if(Master.Scale == Master.GameScale.Combat) 
            {
                midpoint = CalcMidpoint();
            }
            Zoom();
        }

        void FindAnchors()
        {
            if (debugLogging)
            {
                Debug.Log($"Camera seeking anchor...");
            }
            playerToken = Master.staticMaster.playerTokenTrue;
            // Needs the hierarchy "Player Sprite/Camera Scoot Anchor" under the token, or Find
            // returns null and this throws.
            weaponAimAnchor = playerToken.transform.Find("Player Sprite").gameObject.transform.Find("Camera Scoot Anchor").gameObject;
            if (debugLogging)
            {
                Debug.Log($"Camera found anchor successfully");
            }
        }

        Vector3 CalcMidpoint()
        {
            Vector3 playerCoordinates = BattleMaster.playerBattleToken.gameObject.transform.position;
            Vector3 reticleCoordinates = reticleToken.gameObject.transform.position;
            // The average of the two points; for a player at (4,0) and a reticle at (2,0) it gives
            // (3,0).
            float midX = (playerCoordinates.x + reticleCoordinates.x) / 2;
            float midY = (playerCoordinates.y + reticleCoordinates.y) / 2;
            return new Vector3(midX, midY, -1f);
        }

        void FollowLogic()
        {
            //tacticalPause causes free pan
            if (!TacticalMode.tacticalPause)
            {
                // Aiming overrides any follow pattern and moves the camera to the aim anchor.
                if (playerToken.Control().actor.aiming)
                {
                    AimOffset();
                }
                else if (following == FollowPattern.Tight) //middle line lock
                {
                    FollowTight();
                }
                else if (following == FollowPattern.Loose) //border lag
                {
                    FollowLoose();
                }
                else //if no pattern specified, or it's bugged, go for default
                {
                    // Lock has no handler of its own and falls back to tight follow.
                    FollowTight();
                }
            }
            else 
            {
                if (TacticalMode.tacticalPause)
                {
                    PanCamera();
                }
            }
        }

        void FollowTight()
        {


            //copies over,exactly, HORIZONTAL location of camera
            Vector3 playerCoords = playerToken.transform.position; //copy of player coords
            // z = -1.5 keeps the camera in front of the sprites, which sit at z = -1.
            Vector3 cameraCoords = new Vector3(playerCoords.x, playerCoords.y, -1.5f);
            this.gameObject.transform.position = cameraCoords;
            cam.transform.rotation = zeroPoint;
        }

        void AimOffset()
        {
            Vector3 anchorCoords = weaponAimAnchor.transform.position;
            anchorCoords.z = -1.5f;
            gameObject.transform.position = anchorCoords;
            cam.transform.rotation = zeroPoint;
        }

        void FollowLoose()
        {
            //get absolute position
            if (Master.Scale == Master.GameScale.Combat)
            {

                anchorPoint = BattleMaster.playerBattleToken.transform.position; //copy of player coords
            }
            else if (Master.Scale == Master.GameScale.Planet)
            {
                anchorPoint = GameObject.Find("Player").gameObject.transform.position;
            }

            //import
            //how far away are they?
            float transDistX = anchorPoint.x - this.gameObject.transform.position.x;
            float transDistY = anchorPoint.y - this.gameObject.transform.position.y;

            Vector3 camCenter = anchorPoint;
            Vector3 camPos = this.gameObject.transform.position;

            if(sightLock == false)
            {
                //camera assumes radius around centerpoint, fixed distance, so rutter off +
                if (transDistX >= outerCircle | transDistY >= outerCircle)
                {
                    GlideReturn();
                }

                //camera rutter off - 
                if (transDistX <= -outerCircle | transDistY <= -outerCircle)
                {
                    GlideReturn();
                }
            }
            
        }


        void GlideReturn()
        {

            //get player object
            Vector3 playerCoords = playerToken.transform.position;
            Vector3 cameraCoords = transform.position;

            //using player coordinates, find angle
            playerCoords.x = playerCoords.x - cameraCoords.x;
            playerCoords.y = playerCoords.y - cameraCoords.y;
            playerCoords.z = 0;

            //find angle
            //straight line on bottom of cam = 90 deg or 270 (bottom of cam is 0)
            float rotation = Mathf.Atan2(playerCoords.y, playerCoords.x) * Mathf.Rad2Deg;


            //rotate camera in direction of player
            rotation += Rules.rotationAdjust;
            // The rig is turned toward the player so that Translate along local y moves it toward
            // them; rotationAdjust aligns the angle with the up axis.
            this.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0 ,0 , rotation));

            //move forward
            //scale by distance without going jittery
            float scale = cameraScootBase * cameraScootMultiplier;
            //add 
            this.gameObject.transform.Translate(new Vector3(0, Time.deltaTime * scale, 0));
            //position camera object to it
            cam.gameObject.transform.position = this.gameObject.transform.position;
        }

        void PanCamera()
        {
            Vector2 flatMove = new Vector2(0f, 0f);

            if (Input.GetKey(KeyCode.W))
            {
                flatMove.y = 1;
            }
            if (Input.GetKey(KeyCode.S))
            {
                flatMove.y = -1;
            }
            if (Input.GetKey(KeyCode.A))
            {
                flatMove.x = -1;
            }
            if (Input.GetKey(KeyCode.D))
            {
                flatMove.x = 1;
            }
            // No deltaTime: the pan moves 0.75 per frame, so its speed depends on frame rate; when
            // opposite keys are held, the later check wins.
            gameObject.transform.Translate(flatMove.normalized * cameraPanSpeed);
        }

        //zoom
        void Zoom()
        {
            //scroll wheel
            if (Input.mouseScrollDelta.y != 0)
            {
                short zoomAmount;
                //how zoomed out can be: limited to 0 up so you can't go under focal length
                //zoom out limited to 10 to prevent model issues
                if (Input.mouseScrollDelta.y <= 0 && cam.orthographicSize < 10)
                {
                    zoomAmount = 1;
                    cam.orthographicSize += zoomAmount;
                }
                //how zoomed in can be: limited to 1 so you can't go over itself
                else if (Input.mouseScrollDelta.y > 0 && cam.orthographicSize > 1)
                {
                    zoomAmount = -1;
                    cam.orthographicSize += zoomAmount;
                }
            }
        }

        public enum FollowPattern
                {
                    Tight = 0, //brace in middle, "line lock"
                    Loose = 1, //follow once beyond threshold
                    Lock = 2, //track selected sprite
                }
    }
}
