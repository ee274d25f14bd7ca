/*
 * Gathers static helpers used across the game. A set of static events, each raised by a matching
 * Fire method, lets any object broadcast without holding a reference to its listeners. Alongside
 * these are geometry helpers for direction, clock bearing and flat distance, random rolls built on
 * UnityEngine.Random, and list helpers that refuse duplicate or missing items. Brain and
 * MovementAI read bearings and distances from here every frame, and ObjectPool moves objects
 * between its lists through TryAdd and TryRemove.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the heck is this? Isn't this like crimes against OOP or something, to broadcast even data to
/// everything else that might happen to be listening?
/// </summary>
public static class Common
{
  public static readonly short tokenRenderingLayer = -1;

  #region Static flares

  public static event Basic CountTimeBroadcast;
  public static event Basic TacticalPauseBroadcast;
  public static event Basic CameraAnchorRequest;
  public static event Basic SerializeMonoBroadcast;
  public static event Basic TimeAdjustBroadcast;
  public static event Basic PlayerDiedBroadcast;
  public static event passString ArmyDefeatedBroadcast;
  public static event passString RenderingPlanetBroadcast;
  public static event passGameObject ObjectDiedBroadcast;
  public static event passGameObject RequestTeleportBroadcast;

  /// <summary>
  /// The ?. skips the call when nothing has subscribed. Brain passes its own ship here to ask for a
  /// teleport.
  /// </summary>
  public static void FireTeleportFlare(GameObject scotty)
  {
    Debug.Log("Firing teleport flare");
    RequestTeleportBroadcast?.Invoke(scotty);
  }

  public static void FirePlayerDiedBroadcast()
  {
    Debug.Log("Firing player died broadcast");
    PlayerDiedBroadcast?.Invoke();
  }

  #endregion Static flares

  /// <summary>
  /// Returns the normalized direction from one object to another
  /// </summary>
  /// <param name="origin"></param>
  /// <param name="target"></param>
  /// <returns></returns>
  public static Vector2 GetDirectionVector(GameObject origin, GameObject target)
  {
    Vector2 direction = target.transform.position - origin.transform.position;

    direction.Normalize();

    return direction;
  }

  /// <summary>
  /// Returns the clock position of the target relative to the origin's facing
  /// </summary>
  /// <param name="origin"></param>
  /// <param name="target"></param>
  /// <returns></returns>
  public static byte GetRelativeBearing(GameObject origin, GameObject target)
  {
    byte bearing = 0;

    // Assigning the Vector3 difference to a Vector2 drops z, so height differences do not affect
    // the bearing.
    Vector2 direction = target.transform.position - origin.transform.position;

    Vector3 direction25 = new Vector3(direction.x, direction.y, 0);
    // Rotating the world offset into the origin's local frame makes the angle relative to where
    // the origin faces rather than to the world axes.
    Vector3 localDirection25 = origin.transform.InverseTransformDirection(direction25);

    Vector2 localDirection = new Vector2(localDirection25.x, localDirection25.y);

    float angle = Mathf.Atan2(localDirection.y, localDirection.x) * Mathf.Rad2Deg;

    // Atan2 returns -180 to 180, and adding 360 to negatives maps the angle onto 0 to 360. For
    // example, a target behind and to the left at local (-1, -1) gives -135, then 225, which falls
    // in the 7 o'clock sector.
    if (angle < 0)
    {
      angle += 360;
    }

    // Sectors are 45 degrees wide and centred on the local axes and diagonals. 0 degrees is local
    // +x (3 o'clock) and 90 degrees is local +y (12 o'clock); this first test joins both ends of
    // the range around 0. Only 1, 3, 5, 6, 7, 9, 11 and 12 are ever produced.
    if (angle >= 337.5 || angle < 22.5)
    {
      bearing = 3;
    }
    else if (angle >= 22.5 && angle < 67.5)
    {
      bearing = 1;
    }
    else if (angle >= 67.5 && angle < 112.5)
    {
      bearing = 12;
    }
    else if (angle >= 112.5 && angle < 157.5)
    {
      bearing = 11;
    }
    else if (angle >= 157.5 && angle < 202.5)
    {
      bearing = 9;
    }
    else if (angle >= 202.5 && angle < 247.5)
    {
      bearing = 7;
    }
    else if (angle >= 247.5 && angle < 292.5)
    {
      bearing = 6;
    }
    else if (angle >= 292.5 && angle < 337.5)
    {
      bearing = 5;
    }
    else
    {
      // Reached only when the angle fails every comparison, as a NaN angle does.
      bearing = 0;
    }

    return bearing;
  }

  public static void FireTimeAdjustFlare()
  {
    if (TimeAdjustBroadcast != null)
    {
      TimeAdjustBroadcast();
    }
  }

  public static void FireCountTimeFlare()
  {
    Debug.Log("Firing spawn broadcast");
    if (CountTimeBroadcast != null)
    {
      CountTimeBroadcast();
    }
  }

  public static void FireTacticalPauseFlare()
  {
    if (TacticalPauseBroadcast != null)
    {
      TacticalPauseBroadcast();
    }
  }

  public static void FireCameraAnchorFlare()
  {
    // The log sits inside the null check, so it appears only when at least one listener is
    // subscribed. FireCountTimeFlare and FireArmyDefeatedFlare log even when nobody is listening.
    if (CameraAnchorRequest != null)
    {
      Debug.Log("Camera anchor request flare fired");
      CameraAnchorRequest();
    }
  }

  public static void FireSerializeFlare()
  {
    if (SerializeMonoBroadcast != null)
    {
      Debug.Log("Firing serialize monocontrol serialization request");
      SerializeMonoBroadcast();
    }
  }

  public static void FireRenderingPlanetFlare(string planetName)
  {
    if (RenderingPlanetBroadcast != null)
    {
      Debug.Log("Firing planet rending broadcast for " + planetName);
      RenderingPlanetBroadcast(planetName);
    }
  }

  public static void FireObjectDiedFlare(GameObject sentObject)
  {
    if (ObjectDiedBroadcast != null)
    {
      ObjectDiedBroadcast(sentObject);
    }
  }

  public static void FireArmyDefeatedFlare(string army)
  {
    Debug.Log("Firing army defeat flare for " + army);
    if (ArmyDefeatedBroadcast != null)
    {
      ArmyDefeatedBroadcast(army);
    }
  }

  /// <summary>
  /// Pass the rate as the absolute value of the positive rate.
  /// </summary>
  /// <param name="countIn"></param>
  /// <param name="rate"></param>
  /// <returns></returns>
  public static short FindChangedRate(short countIn, short rate)
  {
    // Caps the change at what is left: countIn 3 with rate 5 returns 3, and countIn 8 with rate 5
    // returns 5.
    short absRate = (short)Mathf.Min(countIn, rate);

    return absRate;
  }

  public static float ReportDistance(Vector2 pointA, Vector2 pointB)
  {
    float xA = pointA.x;
    float xB = pointB.x;

    float yA = pointA.y;
    float yB = pointB.y;

    // Plain Euclidean distance in the x-y plane.
    float diff = Mathf.Sqrt((xA - xB) * (xA - xB) + (yA - yB) * (yA - yB));

    return diff;
  }

  public static float ReportDistance(GameObject pointA, GameObject pointB)
  {
    // The Vector3 positions convert implicitly to Vector2, which drops z before the distance is
    // taken.
    return ReportDistance(pointA.transform.position, pointB.transform.position);
  }

  public static short Roll(short min, short max)
  {
    // The int overload of Random.Range excludes max, so Roll(0, 100) returns 0 to 99.
    return (short)Random.Range(min, max);
  }

  public static ushort Roll(ushort max)
  {
    // Returns 0 to max - 1, and 0 when max is 0. Because max is cast to short, this holds only for
    // max up to 32767.
    return (ushort)(Random.Range(0, (short)max));
  }

  public static ushort RollTen()
  {
    // Gives 1 to 9, since the upper bound is excluded.
    return (ushort)(Random.Range(1, 10));
  }

  public static bool MayAdd<T>(T thing, List<T> manyThings)
  {
    // Contains uses the type's default equality comparer.
    if (manyThings.Contains(thing))
    {
      return false;
    }
    return true;
  }

  /// <summary>
  /// Adds thing to lisit. Always call this instead of directly adding to list.
  ///Handles debuggings for duplications.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="thing"></param>
  /// <param name="manyThings"></param>
  /// <returns></returns>

  public static bool TryAdd<T>(T thing, List<T> manyThings)
  {
    // Keeps the list free of duplicates. ObjectPool adds to one list first and removes from the
    // other only when this returns true.
    if (MayAdd<T>(thing, manyThings))
    {
      manyThings.Add(thing);
      return true;
    }

    Debug.Log("Tried to add existing element to list");

    return false;
  }

  public static bool TryRemove<T>(T thing, List<T> manyThings)
  {
    if (MayRemove<T>(thing, manyThings))
    {
      // List.Remove drops only the first matching element.
      manyThings.Remove(thing);
      return true;
    }

    Debug.Log($"Failed to remove from list: {thing}, {manyThings}");
    return false;
  }

  public static bool MayRemove<T>(T thing, List<T> manyThings)
  {
    return manyThings.Contains(thing);
  }

  public static bool CoinFlip()
  {
    // The roll is 0 to 99, so 51 of the 100 values (0 through 50) give true.
    if (Roll(0, 100) <= 50)
    {
      return true;
    }

    return false;
  }
}
