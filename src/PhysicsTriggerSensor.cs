/*
 * Only at combat scale, makes the host the interact target of whatever enters this 2D trigger and
 * clears that target on exit.
 */
using UnityEngine;
using static Master;

public class PhysicsTriggerSensor : MonoBehaviour
{
    public GameObject host;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Master.Scale == GameScale.Combat)
        {
            // The target is set on the entering collider's parent object, not on the collider's
            // own object.
            collision.gameObject.transform.parent.gameObject.Control().interactObject = host.gameObject;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (Master.Scale == GameScale.Combat)
        {
            collision.gameObject.transform.parent.gameObject.Control().interactObject = null;
        }
    }
}
