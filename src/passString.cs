//  Utility return
using UnityEngine;

/// <summary>
/// A broadcast callback that carries a single string.
/// </summary>
public delegate void passString(string sendString);
