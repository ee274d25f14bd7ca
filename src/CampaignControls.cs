/*
 * Moves the player's campaign object with W, A, S and D each frame and can turn a linked
 * planetside object to face the mouse.
 */
using UnityEngine;

public class CampaignControls : MonoBehaviour
{
    public GameObject planetsideObject;

    // Update is called once per frame
    void Update()
    {
        ScanMovement();
    }

    /// <summary>
    /// Subtracts this object's screen position from the mouse, takes atan2 in degrees, then adds
    /// Rules.rotationAdjust of -90 so up faces the cursor: a mouse straight above gives 90 - 90 =
    /// 0.
    /// </summary>
    void RotatePlanetside()
    {
        Vector3 mousePosition = Input.mousePosition;
        mousePosition.z = 0;

        Camera cam = Camera.main;

        Vector3 screenPosition = cam.WorldToScreenPoint(transform.position);
        mousePosition.x = mousePosition.x - screenPosition.x;
        mousePosition.y = mousePosition.y - screenPosition.y;

        // Get angle in degrees between current position and target
        float angle = Mathf.Atan2(mousePosition.y , mousePosition.x) * Mathf.Rad2Deg;
        angle += Rules.rotationAdjust;
        planetsideObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
    }

    float movementSpeed = 1.5f;
    /// <summary>
    /// Keys are checked one by one, so opposite keys cancel and W with D moves diagonally at about
    /// 2.12 units per second (1.5 × √2), in local space.
    /// </summary>
    void ScanMovement()
    {
        void CalcStep()
        {
            if (Input.GetKey(KeyCode.W))
            {
                gameObject.transform.Translate(new Vector3(0, Time.deltaTime * movementSpeed, 0));
            }
            if (Input.GetKey(KeyCode.S))
            {
                gameObject.transform.Translate(new Vector3(0, Time.deltaTime * -movementSpeed, 0));
            }
            if (Input.GetKey(KeyCode.A))
            {
                gameObject.transform.Translate(new Vector3(Time.deltaTime * -movementSpeed, 0, 0));
            }
            if (Input.GetKey(KeyCode.D))
            {
                gameObject.transform.Translate(new Vector3(Time.deltaTime * movementSpeed, 0, 0));
            }
        }

        CalcStep();
    }
}
