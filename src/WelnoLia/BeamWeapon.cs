using UnityEngine;

namespace WelnoLia
{
    /// <summary>
    /// Attached to a GO that holds the line renderer used for the visual effect
    /// of a beam weapon
    /// 
    /// Responsible for running Raycasts and turning them into a visual effect 
    /// for the player and live enemies
    /// </summary>
    public class BeamWeapon : MonoBehaviour
    {
        /// <summary>
        /// Draws the beam; both points are set on every shot, to the hit or else to the full range.
        /// </summary>
        public LineRenderer beam;
        private float remainingRange;       //Used to track if the Raycast intercepted a colliding object at less than max range.

        private void Start()
        {

        }
        
        /// <summary>
         /// Accepts a Weapon object and uses it's range and color variables to generates a beam that renders infront of it's shooter.
         /// 
         /// If the ray hit's an object, will re-draw the beam from the shooter to the intercepted object
         /// </summary>
         /// <param name="originWeapon">Weapon object storing the gun's range and color</param>
         /// <param name="shooter">Master actor which owns the weapon being fired</param>
        private void ManageBeam(Weapon originWeapon, GameObject shooter)    //Take the Raycast and It's range and turn them into a visual effect
        {
            RaycastHit2D hitReport = FireBeam(originWeapon, shooter);

            // RaycastHit2D converts to true only when the ray struck a collider, so
            // hitReport.collider is non-null inside this branch.
            if(hitReport == true)
            {
                Debug.LogWarning("hit: " + hitReport.collider.name);

                beam.SetPosition(0, shooter.transform.position);
                beam.SetPosition(1, hitReport.point);           

                // Uses the hit object's transform position, not the contact point, so a large
                // target subtracts its centre distance rather than the surface distance. The value
                // is never reset here, so it keeps decreasing across calls.
                remainingRange -= Vector2.Distance(shooter.transform.position, hitReport.transform.position);  //Calculate the realtive distance between the Interceptor object and shooter and subtract it from the range. 
            }
            else if (shooter == BattleMaster.playerBattleToken)
            {
                Vector3 translatedMouse = Input.mousePosition;
                translatedMouse.z = 0;

                // ScreenToWorldPoint needs a camera tagged MainCamera; Camera.main is null
                // otherwise.
                Vector3 correctedMouse = Camera.main.ScreenToWorldPoint(translatedMouse);
                correctedMouse.z = 0;

                beam.SetPosition(0, shooter.transform.position);
                beam.SetPosition(1, (Vector2)shooter.transform.position + ((Vector2)(correctedMouse - shooter.transform.position)).normalized * originWeapon.range);

            }
            else
            {
                beam.SetPosition(0, shooter.transform.position);
                beam.SetPosition(1, shooter.transform.position + shooter.Control().sprite.transform.up * originWeapon.range);
            }

            beam.enabled = true;
        }

        /// <summary>
        /// Takes a Weapon object and a shooter and fires a Raycast from the weapons SpindleMount. 
        /// 
        /// The Raycast will match the range of the Weapon. 
        /// </summary>
        /// <param name="originWeapon">The active weapon of the shooter</param>
        /// <param name="shooter">The GameObject who is firing the weapon</param>
        private RaycastHit2D FireBeam(Weapon originWeapon, GameObject shooter)
        {
            // The ray starts at the second child of the first child of the shooter, so the
            // shooter's hierarchy must keep that order or GetChild throws.
            return Physics2D.Raycast(shooter.transform.GetChild(0).transform.GetChild(1).transform.position, shooter.Control().sprite.transform.up, originWeapon.range);
        }
    }
}
