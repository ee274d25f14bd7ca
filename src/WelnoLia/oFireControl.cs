/*
 * Times and performs shots for the unit it is attached to. Update counts down the shot delay,
 * recovers recoil and ends a reload when its timer runs out. RequestFire, called from input,
 * checks those timers and then fires the primary weapon, or reloads when the magazine is empty.
 * shooter and hostWeapon are re-read from the control on each request and reload, so a weapon
 * switch takes effect at the next shot. Reload moves reserve rounds into the magazine at once,
 * then blocks firing until magazineReloadTimer runs out.
 */
using System.Collections.Generic;
using UnityEngine;
//  This is for unguided fires.
namespace WelnoLia
{
    public class oFireControl : MonoBehaviour
    {
        public MonoControl control;
        public GameObject primaryFirePoint;
        public GameObject secondaryFirePoint;
        /// <summary>
        /// Seconds until the next shot is allowed. It keeps falling below zero between shots, and a
        /// shot needs it at zero or less.
        /// </summary>
        public float firingTimer;
        public float magazineReloadTimer;
        public float recoilRecoveryTimer;

        CombatEntity shooter;
        Weapon hostWeapon;

        List<GameObject> primaryRoundObjects = new List<GameObject>();

        List<GameObject> secondaryRoundObjects = new List<GameObject>();

        void Start()
        {
            Assign();
        }

        // Update is called once per frame
        void Update()
        {
            ManageShotDelay();
            ManageRecoil();
            ManageReloadDelay();
        }
        void Assign()
        {
            control = this.gameObject.Control();
            shooter = this.gameObject.Control().actor;
            hostWeapon = this.gameObject.Control().actor.primaryWeapon;
            firingTimer = 0;
            magazineReloadTimer = 0;
        }
        void ManageReloadDelay()
        {
            // This runs every frame, so isReloading is cleared on any frame the timer is at or
            // below zero, even before the first reload.
            magazineReloadTimer -= Time.deltaTime;
            if(magazineReloadTimer <= 0)
            {
                hostWeapon.isReloading = false;
            }
        }
        void ManageShotDelay()
        {
            firingTimer -= Time.deltaTime;
        }

        void ManageRecoil()
        {
            // Recoil recovers per second at the AimedShots rate while aiming and at
            // recoilRecoveryRate otherwise. Recoil of 0.2 at rate 0.5 reaches zero in 0.4 seconds,
            // and the clamp stops it from going negative.
            if(hostWeapon.currentRecoil > 0)
            {
                if(shooter.aiming)
                {
                    hostWeapon.currentRecoil -= (hostWeapon.AimedShots() * Time.deltaTime);
                }
                else hostWeapon.currentRecoil -= (hostWeapon.recoilRecoveryRate * Time.deltaTime);
                if(hostWeapon.currentRecoil < 0)
                {
                    hostWeapon.currentRecoil = 0;
                }
            }
        }

        public void RequestFire()
        {
            shooter = control.actor;
            hostWeapon = shooter.primaryWeapon;
            // A zero time scale, as set by the tactical pause, refuses the request without
            // touching any timer.
            if(Time.timeScale != 0)
            {
                Debug.Log("Requesting fire: " + hostWeapon.weaponName);
                if(firingTimer <= 0 && !hostWeapon.isReloading)
                {
                    Fire(hostWeapon, control);
                }
                else Debug.Log("Waiting...");
            }
        }
        void Fire(Weapon hostWeapon, MonoControl controlIn)
        {
            Debug.Log("Firing");
                if(hostWeapon.magazineRounds > 0)
                {
                    switch(hostWeapon.fireMode)
                    {
                        case Weapon.FireType.auto:
                            break;
                        // Single and burst take the same path: one round is built, one magazine
                        // round is used, the fire-rate delay starts, and recoil rises by
                        // recoilPerShot up to a cap of 0.25.
                        case Weapon.FireType.single:
                            BattleMaster.BuildBullet(hostWeapon, controlIn.gameObject);
                            hostWeapon.magazineRounds -= 1;
                            firingTimer = hostWeapon.fireRate;
                            hostWeapon.currentRecoil += hostWeapon.recoilPerShot;
                            if(hostWeapon.currentRecoil > 0.25f)
                            {
                                hostWeapon.currentRecoil = 0.25f;
                            }
                            break;
                        case Weapon.FireType.burst:
                            BattleMaster.BuildBullet(hostWeapon, controlIn.gameObject);
                            hostWeapon.magazineRounds -= 1;
                            firingTimer = hostWeapon.fireRate;
                            hostWeapon.currentRecoil += hostWeapon.recoilPerShot;
                            if(hostWeapon.currentRecoil > 0.25f)
                            {
                                hostWeapon.currentRecoil = 0.25f;
                            }
                            break;
                            
                        // Beam fire builds a beam instead of a bullet and leaves recoil unchanged.
                        case Weapon.FireType.beam:
                            BattleMaster.BuildBeam(hostWeapon, controlIn.gameObject);
                            hostWeapon.magazineRounds -= 1;
                            firingTimer = hostWeapon.fireRate;
                            break;
                        }
                }
                else 
                {
                    // An empty magazine turns the fire request into a reload for this object's own
                    // control, with no shot on that request.
                    Reload(this.gameObject.Control());
                }
        }

        /// <summary>
        /// Nothing happens when the magazine is full or the reserve is empty, so the reload timer
        /// restarts only when rounds can move.
        /// </summary>
        public void Reload(MonoControl shooter)
        {
            hostWeapon = shooter.actor.primaryWeapon; //the weapon in hand
            if(NonfullMagazine() && UnusedRounds())
            {
                // Rounds move one at a time up to the magazine cap, so 7 of 30 with 100 in reserve
                // becomes 30 of 30 with 77 in reserve; with 10 in reserve it becomes 17 of 30 with 0.
                for (short i = hostWeapon.magazineRounds; i < hostWeapon.magazineCap && hostWeapon.reserveRounds > 0; i++)
                {
                    hostWeapon.reserveRounds -= 1;
                    hostWeapon.magazineRounds += 1;
                }
                // While isReloading is set, RequestFire refuses shots until ManageReloadDelay sees
                // magazineReloadTimer reach zero.
                hostWeapon.isReloading = true;
                magazineReloadTimer = hostWeapon.magazineReloadDelay;
            }
            bool NonfullMagazine()
            {
                if(hostWeapon.magazineRounds < hostWeapon.magazineCap)
                {
                    return true;
                }
                else return false;
            }
            bool UnusedRounds()
            {
                if(hostWeapon.reserveRounds > 0)
                {
                    return true;
                }
                else return false;
            }
        }

        void ResetPool(GameObject recycledRound, GameObject homeLocation)
        {
            recycledRound.GetComponent<IRecycle>().Recycle(recycledRound, homeLocation);
        }

    }
}
