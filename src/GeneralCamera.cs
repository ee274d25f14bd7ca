using UnityEngine;

/// <summary>
/// Camera changes based on type of scene; this maintains a tight focus on a target when the player is in a combat zone, and in galactic map-type scenes, the camera facilitates a view of the larger map.
/// </summary>
public class GeneralCamera : MonoBehaviour
{
    public Camera generalCamera;

    //why did I go with floats here instead of shorts? Inertia.
    public float innerCircle;
    public float middleCircle;
    public float outerCircle;

    public float speedInner;
    public float speedMiddle;
    public float speedOuter;

    public GameObject anchor;

    public float distance;

    private Vector3 direction;
    private Vector3 editPos;

    // Start is called before the first frame update
    private void Start()
    {
        Assign();
    }

    // Update is called once per frame
    private void Update()
    {
        GlideLogic();
        ScanZoom();
    }

    private void Assign()
    {
        if (generalCamera == null)
        {
            generalCamera = gameObject.GetComponent<Camera>();
        }
    }

    private void SnapTo()
    {
        editPos = anchor.transform.position;
        // Puts the camera at z -1 so the anchor sits in front of it.
        editPos.z = -1;
        gameObject.transform.position = editPos;
    }

    private void GlideToAnchor(float speed)
    {
        direction = anchor.transform.position - gameObject.transform.position;
        // The step is proportional to the gap: speed 2 with a 5 unit gap moves 10 units a second,
        // so the camera slows as it closes in.
        editPos = transform.position + (direction * speed * Time.deltaTime);

        // Keeps the camera's own z so gliding never changes its depth.
        transform.position = new Vector3(editPos.x, editPos.y, transform.position.z);
    }

    private void GlideLogic()
    {
        distance = Common.ReportDistance(gameObject, anchor);

        // Distances above middleCircle all use speedOuter.
        if (distance > outerCircle) //if distance is above outermost limit
        {
            GlideToAnchor(speedOuter);
        }
        else if (distance > middleCircle && distance <= outerCircle)
        {
            GlideToAnchor(speedOuter);
        }
        else if (distance > innerCircle && distance <= middleCircle)
        {
            GlideToAnchor(speedMiddle);
        }
        else if (distance < innerCircle && distance > 0.01f)
        {
            GlideToAnchor(speedInner);
        }
    }

    private void ScanZoom()
    {
        Zoom();
    }


    private void Zoom()
    {
        if (Input.mouseScrollDelta.y != 0)
        {
            short updown;

            // Each scroll notch changes the size by 1, kept between 1 and 10.
            if (Input.mouseScrollDelta.y <= 0 && generalCamera.orthographicSize < 10)
            {
                updown = 1;
                generalCamera.orthographicSize += updown;
            }
            else if (Input.mouseScrollDelta.y >= 1 && generalCamera.orthographicSize > 1)
            {
                updown = -1;
                generalCamera.orthographicSize += updown;
            }
        }
    }
}
