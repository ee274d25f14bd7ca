using UnityEngine;

/// <summary>
/// Sends correct instructions to PhysicsMovement object in accordance the combat strategy
/// laid out by the owner object. (probably) belongs in an object pool for procGens.
/// </summary>
public class MovementAI : MonoBehaviour
{
  public float desiredDistance = 1;

  private float directionTimer = 1f;

  private MovePattern movements;

  public StatBlock stats;
  public PhysicsMovement trueMovement;

  public GameObject target;
  public float targetDistance;
  private float seconds;
  public byte bearing;

  public float joustBreakPoint;
  public bool joustApproach;

  public float orbitDistance;
  public bool insideOrbit;

  public enum MovePattern
  {
    LazyScootShoot, //vapid and stupid, basic intro movement pattern
    Joust, //fly at target, get close, steer 90 while nose of ship is 90 off relative bearing of target
    DefenseOrbit, //for when you are the target, stay close to your target and maintain a distance
    OffenseOrbit, //enemy positions itself diametric to target, then chases it around if it moves
    Kamikaze //enemy will follow you until it finds you ;]
          }

  // Start is called before the first frame update
  private void Start()
  {
    Assign();
  }

  // Update is called once per frame
  private void Update()
  {
    // Used by no shown logic here.
    seconds += Time.deltaTime;

    // Bearing and distance are refreshed before movement so steering uses this frame's values.
    bearing = Common.GetRelativeBearing(gameObject, target);
    targetDistance = Common.ReportDistance(gameObject, target);

    ExecuteMovement();
  }

  private void Assign()
  {
    if (stats == null)
    {
      stats = GetComponent<StatBlock>();
    }

    if (target == null)
    {
      target = gameObject.GetComponent<Brain>().target;
    }
  }

  /// <summary>
  /// This will be used by the OODAL manager object for tactical control
  /// </summary>
  /// <param name="targetIn"></param>
  public void SetTarget(GameObject targetIn)
  {
    target = targetIn;
  }

  /// <summary>
  /// This will be used by the OODAL manager for tactical control.
  /// </summary>
  /// <param name="newPattern"></param>
  public void SetMovePattern(MovePattern newPattern)
  {
    movements = newPattern;
  }

  private void ExecuteMovement()
  {
    switch (movements)
    {
      case MovePattern.LazyScootShoot:
        LazyScootShoot();
        break;

      case MovePattern.Joust:
        JoustPattern();
        break;

      case MovePattern.OffenseOrbit:
        OffensiveOrbitPattern();
        break;

      default:
        LazyScootShoot();
        break;
    }
  }

  private void JoustPattern()
  {
    Approach();

    // Hysteresis: between the break point and desired distance the previous choice is kept, so the
    // ship does not flip every frame.
    if (targetDistance > joustBreakPoint && targetDistance > desiredDistance)
    {
      joustApproach = true;
    }
    else if (targetDistance < joustBreakPoint)
    {
      joustApproach = false;
    }

    if (joustApproach)
    {
      SteerToFaceTarget(); //to the right
    }
    else if (!joustApproach)
    {
      SteerAwayFromTarget(); //to the left
    }
  }

  private void OffensiveOrbitPattern()
  {
    Approach();

    // At exactly orbitDistance the previous inside or outside state is kept.
    if (targetDistance > orbitDistance)
    {
      insideOrbit = false;
    }
    else if (targetDistance < orbitDistance)
    {
      insideOrbit = true;
    }

    if (insideOrbit)
    {
      SteerToFaceTarget(); //to the right
    }
    else if (!insideOrbit)
    {
      SteerAwayFromTarget(); //to the left
    }
  }

  private void LazyScootShoot()
  {
    if (targetDistance > desiredDistance)
    {
      Approach();
    }

    SteerToFaceTarget();
  }

  private void Approach()
  {
    trueMovement.RequestAccelerate(1f);
  }

  /// <summary>
  /// Decides which way to rotate so that the nose turns towards the target.
  /// </summary>
  private void SteerToFaceTarget()
  {
    // Bearings 7, 9 and 11 mean the target is on the left, so the ship turns that way; 1, 3 and 5
    // on the right. 12 and 6 need no turn.
    if (bearing > 6 && bearing < 12)
    {
      trueMovement.RequestSteer((-1f * stats.adjustedSteer));
    }
    if (bearing >= 1 && bearing < 6)
    {
      trueMovement.RequestSteer((1f * stats.adjustedSteer));
    }
  }

  private void SteerAwayFromTarget()
  {
    // Mirror of SteerToFaceTarget: the same bearings get opposite turns.
    if (bearing > 6 && bearing < 12)
    {
      trueMovement.RequestSteer((1f * stats.adjustedSteer));
    }
    if (bearing >= 1 && bearing < 6)
    {
      trueMovement.RequestSteer((-1f * stats.adjustedSteer));
    }
  }
}
