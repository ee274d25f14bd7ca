/*
 * Debug input that, when the N key is released, converts the pointer to a world position on the
 * play plane and raises the static MoveToCoordinateBroadcast with it.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class TroopCommand : MonoBehaviour
{
    public delegate void CoordinateEvent(Vector3 location);
    public static event CoordinateEvent MoveToCoordinateBroadcast;
    
    void Update()
    {
        DebugIssueCommand();
    }

    void DebugIssueCommand()
    {
        Vector3 mousePosition = Input.mousePosition;
        mousePosition.z = 0;
        
        if (Input.GetKeyUp(KeyCode.N))
        {
            Debug.Log("Sending moveto command");
            mousePosition = Camera.main.ScreenToWorldPoint(mousePosition);
            mousePosition.z = -1f; // the play plane, where BattleMaster places the hero and troopers
            // The event is null while nothing is subscribed, so it is raised only when at least
            // one listener exists.
            if (MoveToCoordinateBroadcast != null)
            {
                Debug.Log("Broadcasting moveto command");
                MoveToCoordinateBroadcast(mousePosition);
            }
        }
        
    }
}
