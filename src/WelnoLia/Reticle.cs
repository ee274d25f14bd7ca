using UnityEngine;
using WelnoLia;
namespace WelnoLia
{
    public class Reticle : MonoBehaviour
    {
        public bool showMouse = true;
        private Vector3 mouse;
        public float scaleDisplayFactor = 4f;

        private void Start()
        {
            Cursor.visible = showMouse;
        }

        // Update is called once per frame
        void Update()
        {
            Follow();
            ToggleMouse();
            DebugRecoilScale();
        }

        void Follow()
        {
            //get mouse
            mouse = Input.mousePosition;
            mouse.z = 0;

            //TRANSLATE MOUSE INTO WORLD COORDINATES
            Vector3 coords = Camera.main.ScreenToWorldPoint(mouse);
            coords.z = 0;
            //apply
            this.gameObject.transform.position = coords;
        }

        /// <summary>
        /// H flips the flag and shows or hides the cursor by it.
        /// </summary>
        void ToggleMouse()
        {
            if (Input.GetKeyUp(KeyCode.H))
            {
                //toggle for visibility
                if (showMouse)
                {
                    showMouse = false;
                }
                else if(showMouse == false)
                {
                    showMouse = true;
                }
                Cursor.visible = showMouse;
            }
        }

        void DebugRecoilScale()
        {



            float start = 1f;
            

            //get recoil
            float recoilDelta = BattleMaster.playerBattleToken.Control().actor.primaryWeapon.currentRecoil;

            // The scale grows linearly with recoil: a recoil of 0.25 with factor 4 gives a scale
            // of 2.
            float result = start + scaleDisplayFactor * recoilDelta;

            this.gameObject.transform.localScale = new Vector3(result, result, result);

        }
        
    }
}
