using UnityEngine;
// For Perlin noise tile setup: https://www.redblobgames.com/maps/terrain-from-noise/  

public class Battlefield : MonoBehaviour
{
    public GameObject[] battlefieldTiles;
    public GameObject[] battlefieldCover;

    public readonly float debugCoverPower = 7f;
    public readonly float debugElevationPower = 7f;

    /// <summary>
    /// Grid extent in world units; tiles are stepped every 0.32 units, so about 79 per axis.
    /// </summary>
    public readonly ushort mapSize = 25; // How many times to full move to create the map from starting point
    public readonly float tuningCoverFloor = 0.5f;
    public readonly float tuningCoverCeiling = 0.6f;

    // Start is called before the first frame update
    void Start()
    {
        GetCampaignTerrain();
        BuildBattlefield(debugElevationPower, debugCoverPower, mapSize);
    }

    /// <summary>
    /// Placeholder for reading campaign terrain settings
    /// </summary>
    public static void GetCampaignTerrain()
    {
        return;
    }

    /// <summary>
    /// Builds the battlefield from Perlin noise tiles and randomly scattered cover
    /// </summary>
    public void BuildBattlefield(float terrainJaggedness, float coverJaggedness, ushort mapSize) // Jaggedness variable is the denominator to terrain noise map, low = more jagged; lower seems funnier but can be costly
    {
        // Random offsets into the noise field give each battlefield a different layout, and
        // separate seeds keep cover independent from terrain.
        float seedTerrain = Random.Range(0f, 1000f);
        float seedCover = Random.Range(0f, 1000f);

        GameObject terrainContainer = new GameObject("Terrain Tiles");
        GameObject coverContainer = new GameObject("Cover Objects");

        // Float stepping collects rounding error, so the tile count per axis can drift by one near
        // the edge.
        for (float x = 0; x < mapSize; x += 0.32f)
        {
            for (float y = 0; y < mapSize; y += 0.32f)
            {
                // A larger divisor samples the noise more slowly, giving broader, smoother
                // regions.
                float xCoordTerrain = (x + seedTerrain) / terrainJaggedness;
                float yCoordTerrain = (y + seedTerrain) / terrainJaggedness;

                float levelTerrain = Mathf.PerlinNoise(xCoordTerrain, yCoordTerrain);
                // seperate seed for cover to vary from terrain
                float xCoordCover = (x + seedCover) / coverJaggedness;
                float yCoordCover = (y + seedCover) / coverJaggedness;

                // Cover noise is sampled but never read; cover placement depends only on the
                // terrain band and a roll.
                float levelCover = Mathf.PerlinNoise(xCoordCover, yCoordCover);
                //Spawn a tile at coords
                GameObject tileInstantiated = Instantiate(battlefieldTiles[0]);
                tileInstantiated.transform.SetParent(terrainContainer.transform);
                // Tiles sit at z 3 and cover at z 2, so cover is drawn in front of the tiles.
                tileInstantiated.transform.position = new Vector3(x, y, 3f);

                // Three terrain bands: at or above 0.66 is white with a 35 in 100 cover roll, 0.33
                // to 0.66 is grey with 4, and below that is black with 1.
                if (levelTerrain >= 0.66f && levelTerrain <= 1f)
                {
                    // spawn random roll against chance to spawn cover
                    tileInstantiated.GetComponent<Renderer>().material.color = Color.white;
                    if (Common.Roll(0, 100) <= 35)
                    {
                        GameObject coverInstantiated = Instantiate(battlefieldCover[0]);
                        coverInstantiated.transform.position = new Vector3(x, y, 2f);
                        coverInstantiated.transform.SetParent(coverContainer.transform);
                        coverInstantiated.Activate();
                    }
                }
                else if (levelTerrain >= 0.33f && levelTerrain < 0.66f)
                {
                    // spawn random roll against chance to spawn cover
                    tileInstantiated.GetComponent<Renderer>().material.color = Color.grey;
                    if (Common.Roll(0, 100) <= 4)
                    {
                        GameObject coverInstantiated = Instantiate(battlefieldCover[0]);
                        coverInstantiated.transform.position = new Vector3(x, y, 2f);
                        coverInstantiated.transform.SetParent(coverContainer.transform);
                        coverInstantiated.Activate();
                    }
                }
                else
                {
                    tileInstantiated.GetComponent<Renderer>().material.color = Color.black;
                    // spawn random roll against chance to spawn cover
                    if (Common.Roll(0, 100) <= 1)
                    {
                        GameObject coverInstantiated = Instantiate(battlefieldCover[0]);
                        coverInstantiated.transform.position = new Vector3(x, y, 2f);
                        coverInstantiated.transform.SetParent(coverContainer.transform);
                        coverInstantiated.Activate();
                    }
                }
                tileInstantiated.Activate();
            }
        }
    }
}
