/*
 * Moves a wheeled object using one signed speed value, accelerationCurrent. Requests raise it,
 * lower it or brake it toward zero. FixedUpdate moves the object along its local up axis by that
 * speed and decays it, and Update decays it again, so speed falls whenever no request keeps it up.
 */
using System.Collections.Generic;
using UnityEngine;

public class WheeledMovement : MonoBehaviour
{
    public float accelerationCurrent = 0f;
    public float accelerationCap = 5f;
    public float steerPower;
    public List<GameObject> turrets = new List<GameObject>();
    public GameObject fireControl;
    void Start()
    {
        
    }

    void Update()
    {
        ScanControls();

    }

    private void FixedUpdate()
    {
        // Time.deltaTime inside FixedUpdate is the fixed step, so a speed of 5 moves the object 5
        // units per second along local up.
        gameObject.transform.Translate(new Vector3(0, Time.deltaTime * accelerationCurrent, 0));
        SpeedDecay();
    }

    public void RequestAccelerate()
    {
        Accelerate();
    }

    public void RequestReverse()
    {
        Reverse();
    }

    public void RequestBrake()
    {
        if (accelerationCurrent > 0)
        {
            // Brakes at 5 per second toward zero, and any speed within ±1 snaps to 0, so 0.9 stops
            // at once.
            accelerationCurrent -= Time.deltaTime * 5;
        }
        if (accelerationCurrent < 0)
        {
            accelerationCurrent += Time.deltaTime * 5;
        }
        if (accelerationCurrent <= 1 && accelerationCurrent >= -1)
        {
            accelerationCurrent = 0;
        }
    }

    public void RequestGetOut()
    {

    }
    private void ScanControls()
    {
        SpeedDecay();
    }

    public void CalcSteering()
    {
        if (accelerationCurrent > 0f && SteeringPermitted())
        {
            if (Input.GetKey(KeyCode.A))
            {
                // Each call rotates by steerPower times speed, in degrees. In reverse both signs
                // flip, so A turns the same way at speed -1 as at 1.
                transform.Rotate(new Vector3(0, 0, steerPower) * accelerationCurrent);
            }

            if (Input.GetKey(KeyCode.D))
            {
                transform.Rotate(new Vector3(0, 0, -steerPower) * accelerationCurrent);
            }
        }

        else if (accelerationCurrent < 0f && SteeringPermitted())
        {
            if (Input.GetKey(KeyCode.A))
            {
                transform.Rotate(new Vector3(0, 0, -steerPower) * accelerationCurrent);
            }

            if (Input.GetKey(KeyCode.D))
            {
                transform.Rotate(new Vector3(0, 0, steerPower) * accelerationCurrent);
            }
        }
    }

    private void Accelerate()
    {
        // Rises 3 per second while below the cap, so speed can end one step above it.
        if (accelerationCurrent < accelerationCap)
        {
            accelerationCurrent += Time.deltaTime * 3;
        }
    }

    private void Reverse()
    {
        // Reverse stops at half the cap, which is -2.5 with the default cap of 5.
        if (accelerationCurrent > -accelerationCap * 0.5)
        {
            accelerationCurrent -= Time.deltaTime * 3;
        }
    }

    private bool SteeringPermitted()
    {
        if (Input.GetKey(KeyCode.A) | Input.GetKey(KeyCode.D))
        {
            return true;
        }
        else return false;
    }

    private void SpeedDecay()
    {
        if (accelerationCurrent > 0f)
        {
            accelerationCurrent -= Time.deltaTime;
        }

        if (accelerationCurrent < 0f)
        {
            accelerationCurrent += Time.deltaTime;
        }
    }
}
