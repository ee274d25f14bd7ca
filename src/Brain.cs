/*
 * Drives an AI ship once per frame in four steps: measure the distance to the assigned target,
 * fire a teleport flare when that distance exceeds teleportDistance, pick a fire pattern, then
 * carry it out through FireControl and hand the stats' preferred movement pattern and the target
 * to MovementAI. The steps share targetDistance, so Observe has to run before Orient and Decide.
 * Assign fills StatBlock and FireControl from this object when they are left empty in the
 * Inspector.
 */
using UnityEngine;

public class Brain : MonoBehaviour
{
  public FireControl fireControl;
  /// <summary>
  /// PotshotFiring compares this against a roll of 0 to 999 each frame, so the default of 1 fires
  /// on rolls 0 and 1, which is about 2 frames in 1000.
  /// </summary>
  public byte potshotFireChance = 1;
  public float teleportDistance = 20f;

  public MovementAI movement;
  public GameObject target;
  public StatBlock myStats;
  public StatBlock targetStats;

  /// <summary>
  /// Set in Observe and read by TryTeleport and DecideFirePattern in the same frame. With no target
  /// it keeps its last value, which is 0 at first.
  /// </summary>
  private float targetDistance;

  public enum FirePattern
  {
    potshot, // an occasional single fire when the target is out of weapon range
    spraypray, // rapidfire when the target is within weapon range
    HoldFire // when you're not facing your target

          }

  public FirePattern currentFirePattern;

  private void Start()
  {
    Assign();
  }

  private void Update()
  {
    OODALoop();
  }

  private void Assign()
  {
    if (myStats == null)
    {
      myStats = gameObject.GetComponent<StatBlock>();
    }

    if (fireControl == null)
    {
      fireControl = gameObject.GetComponentInChildren<FireControl>();
    }
  }

  private void OODALoop()
  {
    Observe();
    Orient();
    Decide();
    Act();
  }

  private void Observe()
  {
    GetTarget();
    GetDistance();
  }

  private void Orient()
  {
    TryTeleport();
  }

  private void Decide()
  {
    DecideFirePattern();
  }

  private void Act()
  {
    ExecuteFirePattern();
    movement.SetMovePattern(myStats.preferredMovement);
    movement.SetTarget(target);
  }

  private void GetTarget()
  {
  }

  private void GetDistance()
  {
    if (target != null)
    {
      targetDistance = Common.ReportDistance(target, gameObject);
    }
  }

  private void DecideFirePattern()
  {
    if (myStats.preferredMovement == MovementAI.MovePattern.Joust)
    {
      // A Joust ship fires only when the target is in the 12 o'clock sector, the 45-degree wedge
      // around the ship's local up axis. Otherwise it holds fire at any range.
      if (Common.GetRelativeBearing(gameObject, target) == 12)
      {
        currentFirePattern = FirePattern.spraypray;
      }
      else
      {
        currentFirePattern = FirePattern.HoldFire;
      }
    }
    // Other ships fire by range.
    else if (targetDistance <= myStats.weaponRange)
    {
      currentFirePattern = FirePattern.spraypray;
    }
    else if (targetDistance > myStats.weaponRange)
    {
      currentFirePattern = FirePattern.potshot;
    }
  }

  private void ExecuteFirePattern()
  {
    switch (currentFirePattern)
    {
      case FirePattern.potshot:
        PotshotFiring();
        break;

      case FirePattern.spraypray:
        SprayPrayFiring();
        break;

      case FirePattern.HoldFire:
        break;

      default:
        PotshotFiring();
        break;
    }
  }

  private void SprayPrayFiring()
  {
    fireControl.RequestFire();
  }

  private void PotshotFiring()
  {
    ushort roll = Common.Roll((ushort)1000);

    if (roll <= potshotFireChance)
    {
      fireControl.RequestFire();
    }
  }

  private void TryTeleport()
  {
    // This is checked every frame, so the flare fires again on each frame that the target stays
    // beyond teleportDistance.
    if (targetDistance > teleportDistance)
    {
      RequestTeleport();
    }
  }

  private void RequestTeleport()
  {
    Common.FireTeleportFlare(gameObject);
  }
}
