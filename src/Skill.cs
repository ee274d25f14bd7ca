using UnityEngine;

[System.Serializable]
public class Skill
{
    private string name;
    /// <summary>
    /// Per the power note, power is generally used as an index into statBoost, stored as a string.
    /// </summary>
    private string field; //Which field do we affect?
    private string power; //What is our power (generally refers to the array index in statBoost) (but could be a percentage as well)
    private string special; //Used to self-describe an effect, so long as we use a children-specific Function to access the field. Provides for a lot of skill-possibility.

}
