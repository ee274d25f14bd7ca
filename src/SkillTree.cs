/*
 * Serializable holder for a list of acquired skills, which starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SkillTree
{
    public List<Skill> acquiredSkills = new List<Skill>();
}
