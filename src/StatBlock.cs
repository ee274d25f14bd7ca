using UnityEngine;

/// <summary>
/// This script manages the relevant statistics for an actor or entity. It will be attached to any entity that has a 
/// stat block: It's Name, Pool reference if Entity is pooled, Movement pattern, How it Takes Damage, If it is the player, 
/// If it's a ship. It's Target Size in areas and the range of projectiles it throws out.
/// </summary>
public class StatBlock : MonoBehaviour
{
    //Function:

    //Technical:
    HitRendering hitRendering;

    //Body tripwires:
    public void TakeDamage(byte damage, byte armorDamage)
    {
        // Flat armour reduction: 3 damage against 1 armour leaves 2; a result of 0 or less does no
        // hull damage.
        short calculatedDamage = (short)(damage - armorValue[0]);

        //Take remaining damage to body:
        if(calculatedDamage >= 1) //If the round will damage the body
        {
            // Hull damage is applied before armour is worn down, so this hit uses the armour value
            // from before the hit.
            hp[0] -= calculatedDamage; //Reduce the hp by the round's calculated damage
            
            // CalcDead deactivates the object at 0 hp or below, so death is handled inside this
            // check.
            if(!CalcDead() && playerThing == true) //If this entity is still alive and is the player:
            {
                hitRendering.StartHit(); //Activate the red filter effect on the sprite, informing the player they took damage
            }        
        }

        //Apply damage to armor:
        if(armorValue[0] >= 1 && armorDamage >= 1) //If this armor object has armor left to be damaged, and the round will damage the armor
        {
            // The bytes are compared before subtracting so the armour value cannot wrap below
            // zero.
            if(armorDamage >= armorValue[0]) armorValue[0] = 0; //Don't allow the armor value to be any less than 0
            else armorValue[0] -= armorDamage; //Reduce the armor by the round's armor damage value
        }
    }

    //Recyle bodies:
    void Start()
    {
        Assign();
        CalcStats();
    }

    private void OnEnable()
    {
        // Start also calls CalcStats; on the first enable OnEnable runs before Start, so it runs
        // twice.
        CalcStats();
    }

    private void OnDisable()
    {
        Recycle();
    }
    
    private void Assign()
    {
        hitRendering = GetComponent<HitRendering>();
    }
    private void CalcStats()
    {
        CalcSpeed();
        CalcSteer();
    }

    private void CalcSpeed()
    {
        adjustedSpeed = speedModifier;
    }

    private void CalcSteer()
    {
        adjustedSteer = steerModifier;
    }

    private void Recycle()
    {
        // Bodies without a pool, such as the player's ship, are only restored.
        if (originPool != null)
        {
            originPool.GetComponent<ObjectPool>().ResetObject(gameObject);
        }

        // Index 0 is current and index 1 the default; both hp and armour are restored so a pooled
        // body comes back at full strength.
        hp[0] = hp[1];
        armorValue[0] = armorValue[1];
    }

    /// <summary>
    /// Used by the TakeDamage function to check if the entity's HP is low enough (0 HP) to have it's gameObject
    /// deactivated.
    /// 
    /// Also checks if this entity is, in fact, the player's ship.
    /// </summary>
    private bool CalcDead()
    {
        if (hp[0] <= 0)
        {
            gameObject.SetActive(false);
            DebugDeadCalcs();
            return true;
        }
        else
        {
            return false;
        }
    }

    private void DebugDeadCalcs() //Checks for various stats of the dead GameObject
    {
        // Only non-player bodies worth points count as kills, which feed the spawn budget.
        if (playerThing == false && points >= 1)
        {
            DebugUI.UpdateHits();
            Spawner.hits += 1;
        }
        else if (playerThing == true && gameObject.GetComponent<StandardBullet>() == null)
        {
            Common.FirePlayerDiedBroadcast();
        }
    }

    //Properties:
    public string name = "Undeclared";
    public GameObject originPool;
    public MovementAI.MovePattern preferredMovement;
    public bool smartMovement;

    //Configuration:
    public bool playerThing;    //Player / Non-Player / Player NPC / class
    public bool playerShip;

    //Stats:
    public float[] hp = new float[2] { 1, 1 }; //hp[0] = Stat as it currently is, hp[1] = default
    public float speedModifier = 1;
    public float adjustedSpeed = 1;
    public float steerModifier = 5;
    public float adjustedSteer = 5;
    public byte[] armorValue = new byte[2] { 0, 0 };

    //Combat:
    public byte targetSize;
    public float weaponRange;
    public byte points = 1;
}
