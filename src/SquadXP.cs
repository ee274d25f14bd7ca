using UnityEngine;

[System.Serializable]
public class SquadXP
{
    /// <summary>
    /// xp[0] holds the current experience and xp[1] holds the amount needed for the next level.
    /// Level 1 starts at 0 of 10.
    /// </summary>
    [SerializeField] private short [] xp = {0, 10};
    [SerializeField] private short _level = 1;
    public static readonly short fixedGains = 1;
    public static readonly float 
        percentGains = .1f;
    
    private static readonly float xpScale = 10f;
    

    //Accessors and mutators
    public short level {
        get {
            return this._level;
        }
    }

    //Functions

    private void SetXPReq() {
        // The requirement is level × 10. For example, level 3 needs 30. The short cast limits this
        // to levels up to 3276.
        xp[1] = (short)(this.level * SquadXP.xpScale);
        Debug.Log($"Setting experience requirement: {xp[1]}");
    }

    public void AddXP (short xpGain) {
        Debug.Log($"Adding {xpGain} experience");
        xp[0] += xpGain;
        Debug.Log("Checking for level gains...");
        // A loop, so one large gain can give several levels. For example, 35 xp at 0/10 gives
        // level 2 with 25/20, then level 3 with 5/30.
        while (MayLevel()) {LevelUp();}
    }

    private bool MayLevel() {
        return this.xp[0] >= this.xp[1];
    }

    private void LevelUp() {
        Debug.Log("Leveling up");
        this._level++;
        // Leftover experience carries into the next level. The requirement is raised only after
        // the subtraction.
        this.xp[0] -= this.xp[1];
        SetXPReq();
    }

    //Setting a new level does not allow for the retainment of XP, so I assume this is a cheat anyway.
    public void SetLevel (byte newLevel) { //Used to create squads above level 1.
        this._level = newLevel;
        this.xp[0] = 0;
        SetXPReq();
    }
}
