/*
 * Applies area damage when the projectile carrying it detonates, then times out its flash so the
 * object can be reused. Detonate shows the sprite, starts the countdown and deals damage at once.
 * Update runs the countdown down and deactivates the object at zero, and OnDisable then resets the
 * countdown. Weapon and shooter data come from the oUnguided on hostObject, so hostObject must
 * carry one.
 */
using UnityEngine;
using WelnoLia;

namespace WelnoLia
{
    public class Explosion : MonoBehaviour
    {
        public GameObject hostObject;
        public float flashCountdownTick = 1f;
        /// <summary>
        /// Full countdown length that Recycle copies back into flashCountdownTick.
        /// </summary>
        private readonly float flashCountdown = 1f;
        public GameObject explosionSprite; //this needs to spawn so it needs to be the sprite itself to toggle
        public bool countdownFlash = false;

        void Update()
        {
            if (countdownFlash)
            {
                // At 60 frames a second each frame removes about 0.017, so the default 1 second
                // runs out after about 60 frames.
                flashCountdownTick -= Time.deltaTime;
                if (flashCountdownTick <= 0)
                {
                    this.gameObject.SetActive(false);
                }
            }
        }

        private void OnDisable()
        {
            Debug.LogWarning($"Explosion concluded, reset to object pool");
            Recycle();
        }

        public void Detonate()
        {
            Debug.LogWarning($"Explosion triggered");
            explosionSprite.SetActive(true);
            //tick down and expire

            //countdown, turn off gameobject

            countdownFlash = true;

            CalcDamage();

        }

        void CalcDamage()
        {
            Vector2 explosionPosition = this.gameObject.transform.position;

            float explosionRadius = 0.5f;

            // The blast reuses the projectile's weapon and shooter, so its damage is credited to
            // whoever fired the round.
            Weapon fromWeapon = hostObject.GetComponent<oUnguided>().hostWeapon;
            CombatEntity dealer = hostObject.GetComponent<oUnguided>().shooter;

            //create a collider for detection
            Collider2D[] stuff = Physics2D.OverlapCircleAll(explosionPosition, explosionRadius);

            //check for impacted objects
            foreach (Collider2D thing in stuff)
            {
                // Colliders whose objects return no Control take no damage.
                if (thing.gameObject.Control() != null)
                {
                    //receive damage or whatever
                    thing.gameObject.Control().actor.GetHit(fromWeapon, dealer);
                }
            }
        }

        void Recycle()
        {
            countdownFlash = false;
            flashCountdownTick = flashCountdown;
        }
    }
}
