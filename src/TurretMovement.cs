/*
 * Turns a turret about z to face a point. It aims at target every frame while autoTurret is set,
 * or at the mouse when RequestAim is called. Both aims take atan2 of the offset from this object
 * and add Rules.rotationAdjust.
 */
using UnityEngine;

public class TurretMovement : MonoBehaviour
{
    public Camera masterCamera; 

    public GameObject target;
    public Transform targetTrans;
    public GameObject turret;

    public bool autoTurret = true; //if on automatically targets hostile GameObect in its transform

    void Start()
    {
        Assign();
    }

    void Update()
    {
        if(autoTurret == true)
        {
            TryAim();
        }
    }

    private void Assign()
    {
        if (turret == null)
        {
            // If no separate turret object is set, the component's own object is used.
            turret = gameObject;
        }

        // targetTrans is derived only when it is left empty and target is set; aiming itself reads
        // target directly.
        if (targetTrans == null && target != null) 
        {
            targetTrans = target.GetComponent<Transform>();
        }
    }

    public void RequestAim()
    {
        if (MayAim() == true)
        {
            AimAtPointer();
        }
    }

    private void TryAim()
    {
        if (MayAim() == true)
        {
            AutoAim();
        }
    }

    private bool MayAim()
    {
        return true;
    }

    private void GPTAutoAim()
    {
        float turnSpeed = 1000f; // Increase this value for a quicker turn

        // Calculate direction to target
        Vector3 direction = target.transform.position - (gameObject.transform.position);
        direction.y = 0f;
        direction.x = 0f;

        // Calculate rotation to face target
        Quaternion rotation = Quaternion.LookRotation(direction);

        // Smoothly rotate the player to face the target
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * turnSpeed);

    }

    private void AutoAim()
    {
        // target must be set whenever autoTurret is on, because it is read here without a null
        // check.
        Vector3 differenceVector = target.transform.position;
        differenceVector.z = 0;

        Vector3 originVector = gameObject.transform.position;

        differenceVector.x = differenceVector.x - originVector.x;
        differenceVector.y = differenceVector.y - originVector.y;

        // Example: a target 1 unit right and 1 unit up gives 45 degrees from the x axis before
        // rotationAdjust is added.
        float angle = Mathf.Atan2(differenceVector.y, differenceVector.x) * Mathf.Rad2Deg;

        angle += Rules.rotationAdjust;

        gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
    }

    private void AimAtPointer()
    {
        Vector3 differenceVector = Input.mousePosition;
        differenceVector.z = 0;

        // The turret's position is converted to screen pixels so both ends of the offset share the
        // mouse's space.
        Vector3 originVector = masterCamera.WorldToScreenPoint(transform.position);

        differenceVector.x = differenceVector.x - originVector.x;
        differenceVector.y = differenceVector.y - originVector.y;

        float angle = Mathf.Atan2(differenceVector.y, differenceVector.x) * Mathf.Rad2Deg;

        angle += Rules.rotationAdjust;

        gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
    }
}
