/*
 * Configures a vehicle and drives its chassis from input. TryAccelerate and TrySteer each pass a
 * permission check and then, while steps is set, run Step, which reads the input axes and sets the
 * chassis velocity.
 */
using UnityEngine;

public class VehicleMono : MonoBehaviour
{
    public VehicleType vehicleArchetype;
    public GameObject chassis;
    public GameObject primaryDoor;
    public GameObject activeHardpoint;
    public GameObject[] turrets;
    public VehicleConfig vehicleLoadout;
    Vector2 movement;
    float debugMoveSpeed = 100f;
    public bool steps = true; // Debug
    public bool entityNearby;
    public bool operated;
    public bool pivots;
    public bool steer;
    public short passengerSeats; // number of additional seats available to passengers

    public enum VehicleType
    {
        Wheeled,
        ClassicTank,
        Hovertank,
        Mech,
        Hoverbike,
        Aircraft,
        PowerArmor,
    }

    void Start()
    {
        Assign();
    }

    void Update()
    {
    }

    private void Assign()
    {

    }

    private void CalcSpeed()
    {
        float movementX = Input.GetAxis("Horizontal");
        float movementY = Input.GetAxis("Vertical");

        movement = new Vector2(movementX, movementY);
    }

    public void TryAccelerate() {
        if (MayAccelerate())
        {
            Accelerate();
        }
    }

    public void TrySteer() {
        if (MaySteer())
        {
            Steer();
        }
    }

    private bool MayAccelerate()
    {
        // Returns true unconditionally, so TryAccelerate always proceeds.
        return true;
    }

    private bool MaySteer()
    {
        return true;
    }

    private void Accelerate()
    {
        if (steps)
        {
            Step();
        }
    }

    private void Steer()
    {
        if (steps)
        {
            Step();
        }
    }

    private void Step()
    {
        CalcSpeed();
        // Normalizing keeps a diagonal move as fast as a straight one, and zero input stays zero.
        movement = movement.normalized;
        // Speed is 100 times the fixed step, so full right input with a 0.02 fixed step gives a
        // velocity of (2, 0).
        chassis.GetComponent<Rigidbody2D>().velocity = movement * debugMoveSpeed * Time.fixedDeltaTime;
    }
}
