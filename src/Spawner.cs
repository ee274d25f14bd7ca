using UnityEngine;

public class Spawner : MonoBehaviour
{
    //Serialized:
    public GameObject entityPools;
    public GameObject playerRef;

    public ObjectPool[] basicPools;
    public ObjectPool[] swiftPools;
    public ObjectPool[] turretedPools;
    public ObjectPool[] summonerPools;
    public ObjectPool[] supportPools;

    //Global variables:
    public int pointBudget;

    short timeBudget;
    /// <summary>
    /// Static so StatBlock can count kills without a reference; Start sets it back to 0 for each
    /// new wave scene.
    /// </summary>
    public static short hits;

    //Timer
    public float seconds;
    public readonly float timeOut = 3;
    // Start is called before the first frame update
    void Start()
    {
        hits = 0;
        Assign();
    }

    private void OnDestroy()
    {
        Common.RequestTeleportBroadcast -= TeleportHere;
    }

    // Update is called once per frame
    void Update()
    {
        Tick();

        SpawnLogic();
    }

    private void Assign() //Subscribe to the proper delegates
    {
        Common.RequestTeleportBroadcast += TeleportHere;
    }

    private void SpawnLogic() //Probably arbitrary split
    {
        if(seconds >= timeOut)
        {
            // Grows by one each timeOut seconds, so the wave size keeps rising even with no kills.
            timeBudget += 1;

            seconds = 0;
            SpawnLoop();
        }
    }

    private void Tick()     //Just to keep an infinite spawn timer
    {
        seconds += Time.deltaTime;
    }

    private void SpawnLoop()        //Build bodies out of packages until the hulls are enough for the budget
    {
        CalcSpawningBudget();

        // Spawns one enemy per budget point; after 30 s with 5 kills the wave is 10 + 5 = 15
        // enemies.
        for(int i = 0; i < (pointBudget); i++)  //Spawn Bodies Logic
        {
            
            // Always 0, so every pool array needs at least one element for the archetypes that can
            // be chosen.
            byte activeIndex = 0;  //Updated as archetypes get added.

            EnemyArchtype archetype = EnemyArchtype.basic;
            // Only basic and swift are ever picked, each with a coin-flip chance.
            if (Common.CoinFlip()) { archetype = EnemyArchtype.swift; }

            ObjectPool objectForm = null;

            switch(archetype)
            {
                case EnemyArchtype.basic:
                    objectForm = basicPools[activeIndex];
                    break;

                case EnemyArchtype.swift:
                    objectForm = swiftPools[activeIndex];
                    break;

                case EnemyArchtype.support:
                    objectForm = supportPools[activeIndex];
                    break;

                case EnemyArchtype.turreted:
                    objectForm = turretedPools[activeIndex];
                    break;

                case EnemyArchtype.summoner:
                    objectForm = summonerPools[activeIndex];
                    break;

                default:
                    objectForm = basicPools[0];
                    break;
            }   //switch archetype
          

            // Each axis offset is rolled from Common.Roll(7, 10) and then given a random sign,
            // which keeps spawns off the player's own axes.
            short xChange = Common.Roll(7, 10);
            short yChange = Common.Roll(7, 10);

            if (Common.CoinFlip()) { xChange *= -1; }
            if (Common.CoinFlip()) { yChange *= -1; }

            Vector3 offset = playerRef.transform.position;
            offset.x += xChange;
            offset.y += yChange;

            // Activate is expected to hand back a pooled instance; the position is set afterwards,
            // so the enemy's OnEnable sees its old position.
            GameObject newEntity = objectForm.Activate();    //Creates our enemy
            newEntity.transform.SetPositionAndRotation(offset, Quaternion.Euler(0, 0, Common.Roll(0, 360)));
        }   //for
    }   //SpawnLoop

    private void TeleportHere(GameObject teleportingGO)
    {
        short xChange = Common.Roll(7, 10);
        short yChange = Common.Roll(7, 10);

        if (Common.CoinFlip()) { xChange *= -1; }
        if (Common.CoinFlip()) { yChange *= -1; }

        Vector3 offset = playerRef.transform.position;
        offset.x += xChange;
        offset.y += yChange;

        teleportingGO.transform.SetPositionAndRotation(offset, Quaternion.Euler(0, 0, Common.Roll(0, 360)));
    }

    private void DecideActor()
    {
    }

    private void CalcSpawningBudget()   //Balancing point
    {
        pointBudget = hits + timeBudget;
    }

    private enum EnemyArchtype
    {
        basic,
        swift,
        turreted,
        summoner,
        support,
    }
}
