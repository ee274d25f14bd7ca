/*
 * Turns player input into ship commands each frame. The vertical and horizontal axes, scaled by
 * the StatBlock's adjusted speed and steer, go to PhysicsMovement. Holding the left mouse button
 * requests primary fire, and the turret is asked to aim.
 */
using UnityEngine;

public class PrimaryControls : MonoBehaviour
{
  public StatBlock stats;

  public PhysicsMovement trueMovement;
  public TurretMovement turret;

  public FireControl primaryWeapon;
  public FireControl secondaryWeapon;

  private float xAxis;
  private float yAxis;

  private void Start()
  {
    Assign();
  }

  private void Update()
  {
    ScanMovement();
    ScanFire();
    ScanAim();
  }

  private void Assign()
  {
    if (trueMovement == null)
    {
      trueMovement = gameObject.GetComponent<PhysicsMovement>();
    }
  }

  private void ScanMovement()
  {
    ScanForwardBackward();
    ScanSteer();
  }

  private void ScanForwardBackward()
  {
    xAxis = Input.GetAxis("Vertical");

    trueMovement.RequestAccelerate(xAxis * stats.adjustedSpeed);
  }

  private void ScanSteer()
  {
    yAxis = Input.GetAxis("Horizontal");
    trueMovement.RequestSteer(yAxis * stats.adjustedSteer);
  }

  private void ScanFire()
  {
    if (Input.GetKey(KeyCode.Mouse0))
    {
      // Requested on every frame the button is held; FireControl's cooldown decides how often a
      // shot is actually fired.
      primaryWeapon.RequestFire();
    }
  }

  private void ScanAim()
  {
    turret.RequestAim();
  }
}
