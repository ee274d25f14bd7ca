using UnityEngine;

public class Rules : MonoBehaviour
{
    /// <summary>
    /// Shared speed values read statically, so every caller sees the same tuning.
    /// </summary>
    public static float standardMoveSpeed = 5f;      //10 seems nice, comfortable, but units with high move might want more
    public static float standardProjectSpeed = 10f;

    /// <summary>
    /// Offset in degrees added to an Atan2 angle so that a sprite facing up points toward the
    /// target.
    /// </summary>
    public static float rotationAdjust = -90f;

    public static void RotateTo(GameObject rotatee, Vector3 lookHere)
    {

    }

    public static void ScootForwardBackward(GameObject scooter, int direction)
    {

    }

    public static void SlideLeftRight(GameObject scooter, int direction)
    {

    }
}
