/*
 * Watches for the space key each frame and toggles the tactical pause. It fires the pause
 * broadcast, then sets the time scale to 1 if TacticalMode reports a pause and to 0 otherwise.
 * Zero stops timers based on deltaTime, and oFireControl and oFootControls refuse to fire or
 * rotate at a zero scale.
 */
using UnityEngine;
namespace WelnoLia
{
    public class PrimaryControls : MonoBehaviour
    {
        public ControlPattern controlPattern;
        public enum ControlPattern {foot, wheeled, tank, aircraft}
        public GameObject fireControl;
        public WheeledMovement wheeledMaster;
        public bool isPaused;

        // Update is called once per frame
        void Update()
        {
            ScanTacticalPause();
        }

        void ScanTacticalPause()
        {
            if(Input.GetKeyDown(KeyCode.Space))
            {
                if(TacticalMode.tacticalPause)
                {
                    Common.FireTacticalPauseFlare();
                    Time.timeScale = 1;
                    return;
                }
                Common.FireTacticalPauseFlare();
                Time.timeScale = 0;
                return;
            }
        }
    }
}
