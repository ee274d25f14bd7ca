/*
 * Each frame resets world rotation to identity, keeping the object unrotated under a turning
 * parent.
 */
using UnityEngine;

public class RotationAdjust : MonoBehaviour
{
    readonly Quaternion zeroPoint = Quaternion.Euler(0, 0, 0);
    
    void Update()
    {
        gameObject.transform.rotation = zeroPoint;
    }
}
