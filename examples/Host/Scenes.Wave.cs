// The wave-survival scene (shared/SCENES.md, WaveCombatScene).
using UnityEngine;

public static partial class Scenes
{
    static void WaveCombatScene()
    {
    }
}
