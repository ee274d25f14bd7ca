/*
 * Reads driving for a vehicle each frame while tactical pause is off: it asks vehicleMono to
 * accelerate and to steer, then attempts to disembark.
 */
using UnityEngine;
using Unity;
namespace WelnoLia
{
    public class GenVehicleControl : MonoBehaviour
    {
        private float keyPressedCurrent;
        private readonly float keyPressedDelay = 1.5f;
        public MonoControl control;
        public VehicleMono vehicleMono;
        public oFireControl fireControl;

        // Update is called once per frame
        void Update()
        {
            // Under tactical pause no driving or disembark request is made.
            if (!TacticalMode.tacticalPause)
            {
                ScanMovement();
                ScanDisembark();
            }
        }

        void ScanDisembark()
        {
            TryDisembark();
        }

        void ScanMovement()
        {
            ScanForwardBackward();
            ScanLeftRight();
        }

        void ScanForwardBackward()
        {
            float verticle = Input.GetAxis("Vertical");

            vehicleMono.TryAccelerate();
        }

        void ScanLeftRight()
        {
            float horizontal = Input.GetAxis("Horizontal");

            vehicleMono.TrySteer();
        }

        bool MayDisembark()
        {
            return true;
        }

        /// <summary>
        /// MayDisembark returns true in every case, so each unpaused frame reaches Disembark.
        /// </summary>
        void TryDisembark()
        {
            if (MayDisembark())
            {
                Disembark();
            }
        }

        void Disembark()
        {

        }
    }
}
