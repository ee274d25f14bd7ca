/*
 * Each frame, stores in sectorNumber the clock sector that Common.GetRelativeBearing reports for
 * the target, so the value can be watched in the Inspector.
 */
using UnityEngine;

public class DebugDirectionCheck : MonoBehaviour
{
  public GameObject target;
  public string relativePosition;
  public byte sectorNumber;

  private void Update()
  {
    sectorNumber = Common.GetRelativeBearing(gameObject, target);
  }

  /// <summary>
  /// Expects a direction already in local space and repeats the bearing table. It writes
  /// sectorNumber and returns the clock position as text; for example, 90 degrees gives "twelve
  /// o'clock".
  /// </summary>
  private string DetermineRelativePosition(Vector2 localDirection)
  {
    float angle = Mathf.Atan2(localDirection.y, localDirection.x) * Mathf.Rad2Deg;

    if (angle < 0)
    {
      angle += 360;
    }

    if (angle >= 337.5 || angle < 22.5)
    {
      sectorNumber = 3;
      return "three o'clock";
    }
    else if (angle >= 22.5 && angle < 67.5)
    {
      sectorNumber = 1;
      return "one o'clock";
    }
    else if (angle >= 67.5 && angle < 112.5)
    {
      sectorNumber = 12;
      return "twelve o'clock";
    }
    else if (angle >= 112.5 && angle < 157.5)
    {
      sectorNumber = 11;
      return "eleven o'clock";
    }
    else if (angle >= 157.5 && angle < 202.5)
    {
      sectorNumber = 9;
      return "nine o'clock";
    }
    else if (angle >= 202.5 && angle < 247.5)
    {
      sectorNumber = 7;
      return "seven o'clock";
    }
    else if (angle >= 247.5 && angle < 292.5)
    {
      sectorNumber = 6;
      return "six o'clock";
    }
    else if (angle >= 292.5 && angle < 337.5)
    {
      sectorNumber = 5;
      return "five o'clock";
    }
    else
    {
      // Returned only for a NaN angle, and in that case sectorNumber is left unchanged.
      return "unknown";
    }
  }
}
