/*
 * Declares passGameObject, a delegate type taking one GameObject and returning nothing.
 */
using UnityEngine;

public delegate void passGameObject(GameObject sendObject);
