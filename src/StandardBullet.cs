/*
 * A pooled projectile. Each activation copies speed from its StatBlock and starts the round at the
 * pool object's position and rotation. FixedUpdate flies it along its local up axis, and Update
 * deactivates it once it is range units from that start. A trigger contact with a StatBlock either
 * damages a hostile target big enough to hit and deactivates the round, or makes the two colliders
 * ignore each other. Every deactivation hands the object back to its pool through ResetObject.
 */
using UnityEngine;

public class StandardBullet : MonoBehaviour
{
    public GameObject originPool;

    public float movementSpeed = 1;
    public float range = 3;
    public byte baseDamage = 1; 

    /// <summary>
    /// Cleared only by StartExplosion; while false the round neither moves nor checks range, but it
    /// stays active.
    /// </summary>
    public bool liveRound = true;

    public Renderer rendering;

    public Vector2 origin;

    public StatBlock stats;
    public ObjectPool pool;

    public byte armorDamage = 0;
    /// <summary>
    /// Targets whose targetSize is below this are passed through, e.g. a minimum of 2 against a
    /// size 1 target.
    /// </summary>
    public byte minimumTargetSize;
    /// <summary>
    /// Only picks the green colour, and only when stats.playerThing is false; hostility checks
    /// ignore it.
    /// </summary>
    public bool alliedRound;

    void Start()
    {
        Assign();
        SetColor();
        liveRound = true;

        origin = gameObject.transform.position;
    }

    void Update()
    {
        if (liveRound == true)
        {
            Deteriorate();
        }

    }

    void FixedUpdate()
    {
        if (liveRound == true)
        {
            FlyForward();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.LogWarning("Contact");

        Debug.LogWarning("Hit: " + collision.gameObject.name);
        HitSomethingLogic(collision);

        Debug.LogWarning("Round concluded");
    }

    private void OnEnable()
    {
        // OnEnable runs before Start on the first activation, so stats must already be assigned by
        // then; Assign in Start only fills it when it is empty.
        movementSpeed = stats.adjustedSpeed;

        origin = originPool.transform.position;
        // Placing the round on the pool object on every activation makes origin the launch point
        // that Deteriorate measures range from.
        gameObject.transform.position = originPool.transform.position;
        gameObject.transform.rotation = originPool.transform.rotation;
    }

    private void OnDisable()
    {
        PrimeRecycle();
    }

    private void OnDestroy()
    {
        Debug.LogWarning("Round destroyed");
    }

    private void Assign()
    {
        if (stats == null)
        {
            stats = GetComponent<StatBlock>();
        }
    }

    private void PrimeRecycle()
    {
        originPool.GetComponent<ObjectPool>().ResetObject(gameObject);
    }

    private void SetColor()
    {
        if (stats.playerThing == true)
        {
            rendering.material.color = Color.blue;
        }
        else if (alliedRound)
        {
            rendering.material.color = Color.green;
        }else
        {
            rendering.material.color = Color.red;
        }
    }

    private void FlyForward()
    {
        // Translate works in local space, so the round flies along its own up axis. Inside
        // FixedUpdate, deltaTime is the fixed step, so speed 10 with a 0.02 s step gives 0.2 units
        // per step.
        gameObject.transform.Translate(new Vector3(0, (Time.deltaTime * movementSpeed)));
    }

    private void HitSomethingLogic(Collider2D collision)
    {
        // Colliders without a StatBlock are ignored and the round flies on.
        if (collision.GetComponent<StatBlock>() != null)
        {
            Debug.LogWarning("Hit: " + collision.name);
            StatBlock hitEntity = collision.GetComponent<StatBlock>();
            
            if (GetIfHostile(collision.gameObject) == true)
            {
                Debug.LogWarning("This entity is not allied");

                if (hitEntity.targetSize >= minimumTargetSize)  //If this round can hit the target entity
                {
                    if (MayExplode() == true)   //If this is an explosive round
                    {
                        StartExplosion();   //Explode immediately upon hitting valid entity, unless it's an ally
                    }
                    else    //If this isn't an explosive round
                    {
                        // TakeDamage subtracts the target's current armour first, e.g. baseDamage
                        // 1 against armour 0 removes 1 hp.
                        hitEntity.TakeDamage(baseDamage, armorDamage); //Attack ship normally
                        gameObject.SetActive(false);                   //Destroy and recyle this round
                    }
                }
                else //If this round can't hit the target entity
                {
                    PassThrough(collision.gameObject); //Pass through collided entity
                }
            }
            else //If the collided entity is allied
            {
                Debug.LogWarning("Collision is friendly, ignoring");
                PassThrough(collision.gameObject); 
            }
        }
    }

    private void PassThrough(GameObject collision)
    {
        // Without this, the same pair would keep reporting contacts; ignoring it lets the round
        // continue past an ally or a target that is too small.
        Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), collision.gameObject.GetComponent<Collider2D>());
    }

    private void Deteriorate()
    {
        // Example: with range 3 and origin (0, 0), the round is deactivated on the first frame it
        // is 3 or more units away.
        if(Vector3.Distance(origin, gameObject.transform.position) >= range)
        {
            if(MayExplode() == true)
            {
                StartExplosion();
            }
            else
            {
                gameObject.SetActive(false);
            }

            Debug.LogWarning("Round deteriorated");
        }
    }

    private bool GetIfHostile(GameObject checkedObject)
    {
        StatBlock otherEntity = checkedObject.GetComponent<StatBlock>();

        // Hostile exactly when the two playerThing flags differ.
        if (stats.playerThing == true && otherEntity.playerThing == false)
        {
            return true;
        }
        else if (stats.playerThing == true && otherEntity.playerThing == true)
        {
            return false;
        }
        else if (stats.playerThing == false && otherEntity.playerThing == true)
        {
            return true;
        }
        else if (stats.playerThing == false && otherEntity.playerThing == false)
        {
            return false;
        }
        else
        {
            return false;
        }
    }

    private bool MayExplode()
    {
        return false;
    }

    private void StartExplosion()
    {
        rendering.enabled = false;
        liveRound = false;
    }
}
