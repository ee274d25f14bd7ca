/*
 * Serializable record holding a name and four GameObject focus references.
 */
using UnityEngine;

[System.Serializable]
public class Objective
{
    public string name;
    public GameObject hostileFocus;
    public GameObject friendFocus;
    public GameObject coverFocus;
    public GameObject otherFocus;
}
