using System.Collections.Generic;
using UnityEngine;

namespace WelnoLia
{
    /// <summary>
    /// Tracks which cover pieces overlap the host's sensor, so shots can pass through them, and
    /// fades walls for the player.
    /// </summary>
    public class ObjectSensor : MonoBehaviour
    {
        public GameObject host;
        public MonoControl control;

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Colliders under the host's own hierarchy are ignored.
            if (!RelatedToMe(collision))
            {
                Debug.Log($"{collision.gameObject.name} entered cover box");
                if (Master.Scale == Master.GameScale.Combat)
                {
                    TryAddCover(collision.gameObject);
                }
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            // Logs every exit, unlike entry, which logs only colliders from outside the host.
            Debug.Log($"{collision.gameObject.name} exited cover box");
            if (!RelatedToMe(collision))
            {
                if (Master.Scale == Master.GameScale.Combat)
                {
                    TryRemoveCover(collision.gameObject);
                }
            }
        }

        public void TryAddCover(GameObject coverIn)
        {
            Debug.Log($"Trying to add {coverIn}");
            //if the object has a control
            if (coverIn.Control() != null)
            {
                //and is actually a cover object
                if (coverIn.Control().actor.archetype == CombatEntity.EntityArchetype.CoverObject)
                {
                    Debug.Log($"Object is cover object");
                    //then mark it down in the objects current position
                    Common.TryAdd(coverIn, control.coverObjects);

                    //while we're here, code to ghost the wall
                    if(host == BattleMaster.playerBattleToken)
                    {
                        Debug.Log($"Player object detected, firing sprite rendering logic");
                        // Fading is only for the player, so walls do not ghost when enemies enter
                        // them.
                        coverIn.GetComponent<Cover>().FadeLogic(true);
                    }
                    
                }

            }
        }

        


        public void TryRemoveCover(GameObject coverIn)
        {
            Debug.Log($"Trying to remove {coverIn}");
            //if the object has a control
            if (coverIn.Control() != null)
            {
                //and is actually a cover object
                if (coverIn.Control().actor.archetype == CombatEntity.EntityArchetype.CoverObject)
                {
                    //then mark it down in the objects current position
                    Common.TryRemove(coverIn, control.coverObjects);

                    //while we're here, code to unghost the wall
                    if(host == BattleMaster.playerBattleToken)
                    {
                        Debug.Log($"Player object leaving, ending sprite rendering logic");
                        coverIn.GetComponent<Cover>().FadeLogic(false);
                    }
                }

            }
        }

        private bool RelatedToMe(Collider2D collisionIn)
        {
            return collisionIn.gameObject.transform.IsChildOf(host.transform);
        }
        
    }
}
