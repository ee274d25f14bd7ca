/*
 * Serializable vehicle loadout holding a speed value and a weapon list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class VehicleConfig
{
    public float editedMoveSpeed;
    public List<Weapon> weapons = new List<Weapon>();
}
