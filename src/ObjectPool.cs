using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
  public List<GameObject> readyObjects = new List<GameObject>();

  public List<GameObject> activeObjects = new List<GameObject>();

  public GameObject baseObject; //the base object which we are pooling copies of

  public short buildToCount;

  /// <summary>
  /// Byte, so at most 256 slots can be addressed.
  /// </summary>
  public byte slotNumber; //where in the ready object list the next copy to be used is

  // Start is called before the first frame update
  private void Start()
  {
    BuildTo();
  }

  private void Update()
  {
    UpdateCount();
  }

  public GameObject Activate()
  {
    // UpdateCount points slotNumber at the last ready index, so a second Activate in the same frame takes the next one.
    UpdateCount();
    Debug.Log("Activating object slot " + slotNumber.ToString());
    GameObject objectToActivate = readyObjects[slotNumber];
    objectToActivate.SetActive(true);
    SetActiveInPool(objectToActivate);
    Debug.Log("Used object " + slotNumber.ToString());
    return objectToActivate;
  }

  public void ResetObject(GameObject pooledObject)
  {
    Debug.Log("Resetting activated object");
    pooledObject.SetActive(false);
    // Returns the object to the pool's own position and rotation before it is reused.
    pooledObject.transform.position = gameObject.transform.position;
    pooledObject.transform.rotation = gameObject.transform.rotation;
    SetReadyInPool(pooledObject);
    Debug.Log("Done resetting objet");
  }

  private void SetReadyInPool(GameObject activeToReady)
  {
    Debug.Log("Editing lists, moving from active to ready");

    // Adding first means the object is never out of both lists; if the add fails it stays where it
    // was.
    if (Common.TryAdd(activeToReady, readyObjects)) //add object
    {
      Common.TryRemove(activeToReady, activeObjects); //remove object if the add succeeded
    }

    Debug.Log("Done moving from active to ready");
  }

  private void SetActiveInPool(GameObject readyToActive)
  {
    Debug.Log("Editing lists, moving from ready to active");

    if (Common.TryAdd(readyToActive, activeObjects)) //add object
    {
      Common.TryRemove(readyToActive, readyObjects); //remove object if the add succeeded
    }

    Debug.Log("Done moving from ready to active");
  }

  private void BuildTo()
  {
    for (short i = 0; i < buildToCount; i++)
    {
      readyObjects.Add(Instantiate(baseObject));
    }
    UpdateCount();
  }

  /// <summary>
  /// Points the slot number at the last ready object, building a new
  /// object when the ready list is empty.
  /// </summary>
  private void UpdateCount()
  {
    Debug.Log("Counting objects in ready list...");

    if (readyObjects.Count >= 1)
    {
      slotNumber = (byte)(readyObjects.Count - 1);
    }
    else if (readyObjects.Count <= 0)
    {
      readyObjects.Add(Instantiate(baseObject));
    }

    Debug.Log("Count complete, " + readyObjects.Count.ToString() + " objects and slot is now " + slotNumber.ToString());

    Debug.Log("Object in slot is " + readyObjects[slotNumber].name);
  }
}
