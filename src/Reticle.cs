/*
 * Each frame places this object at the mouse's world point on z = 0, and the H key toggles the
 * system cursor.
 */
using UnityEngine;

public class Reticle : MonoBehaviour
{
    public Camera mainCamera;
    Vector3 mouse;

    bool showMouse = true;

    void Start()
    {
        Cursor.visible = showMouse;
    }

    void Update()
    {
        Follow();
        ToggleMouse();
    }

    void Follow()
    {
        mouse = Input.mousePosition;
        mouse.z = 0;

        // With screen z at 0 the point lands at the camera's depth, so z is zeroed again to keep
        // the reticle on the play plane.
        Vector3 worldMouse = mainCamera.ScreenToWorldPoint(mouse);
        worldMouse.z = 0;

        this.gameObject.transform.position = worldMouse;
    }

    private void ToggleMouse()
    {
        if (Input.GetKeyUp(KeyCode.H))
        {
            if(showMouse == true) { showMouse = false; }
            else if (showMouse == false) { showMouse = true; }

            Cursor.visible = showMouse;
        }
    }
}
