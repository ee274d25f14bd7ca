using WelnoLia;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// These are performant but not super well commented. Roughly speaking: they let us dynamically extend getic classes that can be defined separately from the class they're extending.
/// </summary>
public static class Extensions
{
  /// <summary>
  /// Same as SetActive(true); parents that are inactive still keep it hidden.
  /// </summary>
  public static void Activate(this GameObject thingy)
  {
    thingy.SetActive(true);
  }

  /// <summary>
  /// Retrieve whatever CombatEntity class is inside this GameObject. Shorthand.
  /// </summary>
  /// <param name="input"></param>
  /// <returns></returns>
  public static CombatEntity GOActor(this GameObject input)
  {
    // Throws if the object has no MonoControl, since Control returns null then.
    return input.Control().actor;
  }

  public static List<T> ArrayToList<T>(this T[] array)
  {
    List<T> results = new List<T>();

    foreach (T element in array)
    {
      results.Add(element);
    }

    return results;
  }

  public static void AddToList<T>(List<T> listIn, T addedThing)
  {
    if (!listIn.Contains(addedThing))
    {
      listIn.Add(addedThing);
    }
    else
    {
      Debug.LogWarning($"Common::AddToList: {addedThing} already on list.");
    }
  }

  public static void AddMany<T>(this List<T> importList, T thing1, T thing2)
  {
    importList.Add(thing1);
    importList.Add(thing2);
  }

  public static void AddMany<T>(this List<T> importList, T thing1, T thing2, T thing3)
  {
    importList.AddMany(thing1, thing2);
    importList.Add(thing3);
  }

  public static void AddMany<T>(this List<T> importList, T thing1, T thing2, T thing3, T thing4)
  {
    importList.AddMany(thing1, thing2);
    importList.AddMany(thing3, thing4);
  }

  public static void AddMany<T>(this List<T> importList, T thing1, T thing2, T thing3, T thing4, T thing5)
  {
    importList.Add(thing1);
    importList.Add(thing2);
    importList.Add(thing3);
    importList.Add(thing4);
    importList.Add(thing5);
  }

  /// <summary>
  /// When duplicates is true, items already in targetList are skipped with a warning; when false,
  /// everything is appended. targetList is changed in place and also returned.
  /// </summary>
  public static List<T> AddMany<T>(this List<T> importList, List<T> targetList, bool duplicates)
  {
    if (duplicates)
    {
      foreach (T thing in importList)
      {
        AddToList(targetList, thing);
      }
    }
    else if (!duplicates)
    {
      foreach (T thing in importList)
      {
        targetList.Add(thing);
      }
    }
    return targetList;
  }

  public static string Capitalize(this string stringIn)
  {
    // Throws on an empty string, since there is no first character to take.
    return (stringIn.Substring(0, 1).ToUpper() + stringIn.Substring(1, stringIn.Length - 1));
  }
  
   public static  MonoControl Control(this GameObject go)
  {
    MonoControl script = go.GetComponent<MonoControl>();
    return script;
  }

  public static SettlementMono SettlementControl(this GameObject go)
  {
    SettlementMono script = go.GetComponent<SettlementMono>();
    return script;
  }

  public static List<T> CloneList<T>(this List<T> importList)
  {
    List<T> clonedList = new List<T>();

    // An empty source still returns a new empty list, after logging an error.
    if (importList.Count > 0) //if list is empty, cloning is a, pointless, silly exercise
    {
      foreach (T thing in importList)
      {
        clonedList.Add(thing);
      }
    }
    else if (importList.Count == 0)
    {
      Debug.LogError("Extensions::CloneList<T>(): Cloning blank list");
    }
    return clonedList;
  }

  /// <summary>
  /// Returns a list of all the potentially more than one values inside
  /// the dictionary
  /// </summary>
  /// <typeparam name="Key"></typeparam>
  /// <typeparam name="Value"></typeparam>
  /// <param name="dictionaryIn"></param>
  /// <returns></returns>
  public static List<Value> ListValues<Key, Value> (this Dictionary<Key, Value> dictionaryIn)
  {
    // Copies the values at call time; later dictionary changes do not show in the list.
    List<Value> valueList = new List<Value>(dictionaryIn.Values);
  
  return valueList;
  }

  /// <summary>
  /// O(1) retrieval of a random thing in the list
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="listIn"></param>
  /// <returns></returns>
  public static T RandomThing<T>(this List<T> listIn)
  {
    // Counts above 65535 wrap when cast to ushort.
    ushort listLength = (ushort)listIn.Count;

    // On an empty list the roll is 0 and the indexer below throws.
    ushort roll = Common.Roll(listLength);

    // Each item has the same chance, 1 in Count.
    return listIn[roll];
  }

  public static T RandomThing<T>(this T[] arrayIn)
  {
    int roll = Common.Roll((ushort)arrayIn.Length);
    return arrayIn[roll];
  }

  /// <summary>
  /// Returns a random value
  /// </summary>
  /// <typeparam name="Key"></typeparam>
  /// <typeparam name="Value"></typeparam>
  /// <param name="dictionaryIn"></param>
  /// <returns></returns>
  public static Value RandomThing<Key, Value>(this Dictionary<Key, Value> dictionaryIn)
  {
    return ListValues(dictionaryIn).RandomThing();
  }

  public static void RemoveTo<T>(this List<T> source, T thingy, List<T> moveTo)
  {
    source.Remove(thingy);
    moveTo.Add(thingy);
  }

  /// <summary>
  /// Adds a pair to a dictionary, unless it already has that key or value.
  /// This works because of a dark quirk of C#'s dictionary class where each added value
  /// MUST have a unique key.
  /// </summary>
  /// <typeparam name="Key"></typeparam>
  /// <typeparam name="Value"></typeparam>
  /// <param name="dictIn"></param>
  /// <param name="keyIn"></param>
  /// <param name="valueIn"></param>
  public static void CheckAdd<Key, Value>(this Dictionary<Key, Value> dictIn, Key keyIn, Value valueIn)
  {
    // Rejects a pair when either the key or the value is already present. ContainsValue scans
    // every entry, so this is O(n).
    if (!dictIn.ContainsKey(keyIn) && !dictIn.ContainsValue(valueIn))
    {
      dictIn.Add(keyIn, valueIn);
    }
    else
    {
      // Nothing is added in this branch; the existing entry is kept.
      Debug.LogError("Tried to add duplicate entry to dictionary: " + keyIn.ToString());
    }
  }

  /// <summary>
  /// If I understand this correctly: converts Unity's 0 to 1 float values for colors into 0 to 255 integers.
  /// </summary>
  /// <param name="color"></param>
  /// <returns></returns>
  public static (int, int, int, int) To255(this Color color)
  {
    // Each channel scales 0 to 1 onto 0 to 255. A red of 0.5 gives 127.5, which RoundToInt makes
    // 128.
    return (Mathf.RoundToInt(color.r * 255f), Mathf.RoundToInt(color.g * 255f), Mathf.RoundToInt(color.b * 255f), Mathf.RoundToInt(color.a * 255f));
  }

  public static Color From255(int r, int g, int b, int a = 255)
  {
    // Inverse of To255; alpha defaults to fully opaque.
    return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
  }

  /// <summary>
  /// Clones a dictionary pointing to the same value objects
  /// </summary>
  /// <typeparam name="T1"></typeparam>
  /// <typeparam name="T2"></typeparam>
  /// <param name="origin"></param>
  /// <returns></returns>
  public static Dictionary<T1,T2> ShallowCopy <T1, T2>(this Dictionary<T1, T2> origin)
  {
    Dictionary<T1, T2> copy = new Dictionary<T1, T2>();

    foreach (var pair in origin)
    {
      // Reference type values are shared with the source, not cloned.
      copy.Add(pair.Key, pair.Value);
    }

    return copy;
  }

  /// <summary>
  /// Clones a dictionary by copying its keys and values into a new dictionary
  /// </summary>
  /// <typeparam name="Key"></typeparam>
  /// <typeparam name="Value"></typeparam>
  /// <param name="origin"></param>
  /// <returns></returns>
  public static Dictionary<Key, Value> DeepCopy<Key, Value>(this Dictionary<Key, Value> origin)
  {
    Dictionary<Key, Value> copy = new Dictionary<Key, Value>();
    // Keys and Values enumerate in the same order, so index i pairs each key with its own value.
    List<Key> oldKeys = new List<Key>(origin.Keys);
    List<Value> oldValues = new List<Value>(origin.Values);

    //if the count of separate values match
    if (origin.Keys.Count == origin.Values.Count)
    {
      for (int i = 0; i < oldKeys.Count; i++)
      {
        // Values are copied as references, so reference type values are shared, as in ShallowCopy.
        copy.Add(oldKeys[i], oldValues[i]);
      }
    }
    else if (origin.Keys.Count != origin.Values.Count)
    {
      Debug.LogError("Could not clone dictionary: key and value counts do not match");
    }

    return copy;
  }
}
