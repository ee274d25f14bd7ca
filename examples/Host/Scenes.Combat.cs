// The tactical battle scene (shared/SCENES.md, CombatScene).
using UnityEngine;

public static partial class Scenes
{
    static void CombatScene()
    {
    }
}
