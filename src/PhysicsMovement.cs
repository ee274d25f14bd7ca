/*
 * Moves the ship by translating and rotating the sprite transform directly, scaled by
 * Time.deltaTime. Each request first passes a permission check, which returns true.
 */
using UnityEngine;

public class PhysicsMovement : MonoBehaviour
{
    public float debugMoveSpeed=100f;
    public GameObject sprite;
  public Rigidbody2D rigidbody;
    public Vector2 acceleration;

    // Start is called before the first frame update
    private void Start()
    {
        Assign();
    }

  private void Assign()
  {
    if (rigidbody == null)
    {
      rigidbody = gameObject.GetComponentInChildren<Rigidbody2D>();
    }
  }

  public void RequestAccelerate(float speedIn)
  {
    if (MayAccelerate())
    {
      Accelerate(speedIn);
    }
  }

  public void RequestSteer(float steerIn)
  {
    if (MaySteer())
    {
      Steer(steerIn);
    }
  }

  private bool MayAccelerate()
  {
    return true;
  }

  private bool MaySteer()
  {
    return true;
  }

  private void Accelerate(float speedIn)
  {
    // Translate defaults to local space, so a positive speed moves the sprite along its local y
    // axis.
    sprite.transform.Translate(new Vector3(0, speedIn * Time.deltaTime, 0));
    
  }

  private void Steer(float steerageIn)
  {
    
      // The sign is flipped so a positive steer turns clockwise, to the right. This matches
      // MovementAI, which passes a positive steer for targets at 1 to 5 o'clock.
      sprite.transform.Rotate(new Vector3(0, 0, steerageIn * -1f * Time.deltaTime));
    
  }

  private void CalcSpeed()
  {
    
  }
}
