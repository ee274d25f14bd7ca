/*
 * Reads keys and forwards them to the WheeledMovement on wheeledGO: W accelerates, S reverses,
 * Space brakes, and A or D steer.
 */
using UnityEngine;

public class WheeledControls : MonoBehaviour
{
    private GameObject wheeledGO;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void CalcAccelerationSteering()
    {
        if (Input.GetKey(KeyCode.W))
        {
            wheeledGO.GetComponent<WheeledMovement>().RequestAccelerate();
        }

        if (Input.GetKey(KeyCode.S))
        {
            wheeledGO.GetComponent<WheeledMovement>().RequestReverse();
        }

        if (Input.GetKey(KeyCode.Space))
        {
            wheeledGO.GetComponent<WheeledMovement>().RequestBrake();
        }

        // A and D make the same call, because CalcSteering checks which key is held itself;
        // holding both keys runs it twice.
        if (Input.GetKey(KeyCode.A))
        {
            wheeledGO.GetComponent<WheeledMovement>().CalcSteering();
        }

        if (Input.GetKey(KeyCode.D))
        {
            wheeledGO.GetComponent<WheeledMovement>().CalcSteering();
        }
    }
}
