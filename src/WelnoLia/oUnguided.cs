/*
 * Moves a fired round straight ahead, colours it by who fired it, and resolves what it strikes.
 * FixedUpdate flies it and Update ends it once it has covered its weapon's range; both stop when
 * liveRound goes false. A trigger contact with an unfriendly target either damages it and destroys
 * the round, or hands over to an Explosion on the same object. hostWeapon and shooter must be set
 * before the first frame, since Start, flight and hits all read them.
 */
using UnityEngine;

namespace WelnoLia
{
    public class oUnguided : MonoBehaviour, IRecycle
    {
        //object pooling instance
        public GameObject originPool;
        /// <summary>
        /// Cleared when an explosion starts, which halts flight and the range check while the
        /// hidden body finishes the blast.
        /// </summary>
        public bool liveRound = true;
        public Weapon hostWeapon;
        public CombatEntity shooter;
        public Renderer rendering;
        /// <summary>
        /// Spawn point recorded in Start; Deteriorate measures travel from it.
        /// </summary>
        public Vector2 origin; //need to know where it spawned from

        // Start is called before the first frame update
        private void Start()
        {
            SetColor();
            liveRound = true;
            origin = this.gameObject.transform.position;
        }

        // Update is called once per frame
        void Update()
        {
            if (liveRound)
            {
                Deteriorate();
            }
            
        }

        void FixedUpdate()
        {
            if (liveRound)
            {
                FlyForward();
            }

        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            Debug.LogWarning($"Contact");
            Debug.LogWarning($"Hit: " + collision.gameObject.name);
            HitSomethingLogic(collision);
            Debug.LogWarning($"{hostWeapon.weaponName} round concluded");
        }

        void OnDestroy()
        {
            Debug.LogWarning($"Round destroyed");
        }

        void FlyForward()
        {
            // Translates along the round's local up axis, so it travels the way its rotation
            // faces; inside FixedUpdate Time.deltaTime is the fixed step, giving velocity in units
            // a second.
            this.gameObject.transform.Translate(new Vector3(0, Time.deltaTime * hostWeapon.velocity, 0));
        }

        void SetColor()
        {
            // Blue marks rounds fired by the player's actor, red all others.
            if (shooter == BattleMaster.playerBattleToken.Control().actor)
            {
                rendering.material.color = Color.blue;
            }
            else
            {
                rendering.material.color = Color.red;
            }
        }

        void HitSomethingLogic(Collider2D collision)
        {
            if(collision.gameObject.Control() != null)
            {
                // Targets sharing the shooter's faction name are skipped and the round keeps
                // flying.
                if(collision.gameObject.Control().actor.factionOwnerName != shooter.factionOwnerName)
                {
                    Debug.LogWarning($"Hit: " + collision.name);
                    Debug.LogWarning($"This entity is not allied");


                    //if it's a wall...
                    if(collision.gameObject.Control().actor.archetype == CombatEntity.EntityArchetype.CoverObject)
                    {
                        //chance of round ignoring it as it passes
                        if(Random.Range(0, 100) > Indexes.coverMitigationChance * 100)
                        {
                            //ignore it to avoid points being lost
                            Physics2D.IgnoreCollision(this.gameObject.GetComponent<Collider2D>(), collision.gameObject.GetComponent<Collider2D>());
                        }
                        else //otherwise, it has been hit and needs logic
                        {
                            // The integer roll runs 0 to 99 and the round passes when it is above
                            // the chance times 100: with a chance of 0.3, rolls 31 to 99 pass, so
                            // the wall stops 31 rounds in 100.
                            if (MayExplode())
                            {
                                StartExplosion();
                            }
                            else
                            {
                                //send damage or whatever and destroy self
                                collision.gameObject.Control().actor.GetHit(hostWeapon, shooter);
                                // Damage is sent with this round's weapon and shooter before the
                                // round is removed.
                                Destroy(this.gameObject);
                            }
                        }
                        
                    }
                    else
                    {
                        // Targets that are not cover get no pass-through roll: every unfriendly
                        // hit explodes or deals damage.
                        if (MayExplode())
                        {
                            StartExplosion();
                        }
                        else
                        {
                            //send damage or whatever and destroy self
                            collision.gameObject.Control().actor.GetHit(hostWeapon, shooter);
                            Destroy(this.gameObject);
                        }
                    }

                    
                }
                else
                {
                    Debug.LogWarning($"Collision is friendly, ignoring");
                }
            }
            
        }

        bool MayExplode()
        {
            // Exploding depends only on an Explosion component on this object, not on the weapon.
            if(this.gameObject.GetComponent<Explosion>() != null)
            {
                return true;
            }
            return false;
        }

        void StartExplosion()
        {
            //make invisible but not destroyed because it needs its actual body to complete explosion routines
            rendering.enabled = false;
            this.gameObject.GetComponent<Explosion>().Detonate();
            liveRound = false;
        }



        /// <summary>
        /// Returns a pooled round by deactivating it and moving it to homeLocation's position and
        /// rotation.
        /// </summary>
        public void Recycle(GameObject projectile, GameObject homeLocation)
        {
            projectile.SetActive(false);
            projectile.gameObject.transform.position = homeLocation.transform.position;
            projectile.gameObject.transform.rotation = homeLocation.transform.rotation;
        }

        void Deteriorate()
        {
            //if too far away... destroy self
            if (Vector3.Distance(origin, this.gameObject.transform.position) >= hostWeapon.range)
            {
                // Straight-line distance from origin is used, so a weapon with range 10 ends its
                // round at 10 units.
                if (MayExplode())
                {
                    StartExplosion();
                }
                else
                {
                    Destroy(this.gameObject);
                }

                Debug.LogWarning($"Round deteriorated");
            }
        }
    }
}
