/*
 * Spawns a copy of the first enemySpawns prefab every 3 seconds.
 */
using UnityEngine;

public class Director : MonoBehaviour
{
    public GameObject[] enemySpawns;

    public float time = 0f;
    public float spawnCountdown = 0f;
    public float spawnCount = 0;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        spawnCountdown += Time.deltaTime;

        if(spawnCountdown >= 3)
        {
            Spawn();
        }
    }

    private void Spawn()
    {
        Vector3 randomSpawnPoint;
        short minimum = -100;
        short maximum = 100;

        // The short bounds select the int overload of Random.Range, whose maximum is exclusive, so
        // each axis lands from -100 to 99; Translate offsets the copy from the prefab's own
        // position.
        randomSpawnPoint.x = Random.Range(minimum, maximum);
        randomSpawnPoint.y = Random.Range(minimum, maximum);
        randomSpawnPoint.z = 0;

        GameObject mook = Instantiate(enemySpawns[0]);

        mook.transform.Translate(randomSpawnPoint);
        mook.SetActive(true);

        spawnCountdown = 0;
    }
}
