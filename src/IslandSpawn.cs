/*
 * Spawns scenery: a coroutine checks every quarter second and, when there is no previous spawn or
 * it has moved far enough, instantiates a random island, landmass or ship far ahead. OnDisable
 * clears isRunning to end the loop, and the boss phase limits picks to small islands and ships.
 */
using UnityEngine;
using System.Collections;

public class IslandSpawn : MonoBehaviour
{
    private GameObject lastIsland;
    private LevelInfo levelData;
    private Bounds lastIslandBounds;

    public GameObject island1;
    public GameObject island2;
    public GameObject island3;
    public GameObject islandLand;
    public GameObject islandBig1;
    public GameObject islandBig2;
    public GameObject islandBig3;
    public GameObject BigShip1;

    public bool isRunning = true;

    IEnumerable IslandTimer()
    {
        while (isRunning)
        {
            // A destroyed Unity object tests false, so a destroyed last spawn triggers a new one.
            if (!lastIsland)
            {
                RandomizeSpawn();
            }
            else if (lastIsland.transform.position.z + (lastIslandBounds.max.magnitude / 2) + 15 < 110)
            {
                // E.g. at z 80 with bounds max magnitude 20, 80 + 10 + 15 = 105 spawns; at z 90,
                // 115 waits.
                RandomizeSpawn();
            }

            yield return new CoroutineManager.WaitForSeconds(0.25f);
        }
    }

    void OnDisable()
    {
        isRunning = false;
    }

    void RandomizeSpawn()
    {
        int rand;

        // The boss roll is 0 to 5; otherwise 0 to 14, and 10 to 14 fall to the default ship.
        if (levelData.CurrentState != null && levelData.CurrentState.GetType() == typeof(LevelInfo.SpawnBoss))
        {
            rand = Random.Range(0, 6);
        }
        else
        {
            rand = Random.Range(0, 15);
        }

        switch (rand)
        {
            case 0:
            case 1:
                lastIsland = Spawn(island1);
                break;
            case 2:
                lastIsland = SpawnShip(BigShip1);
                break;
            case 3:
                lastIsland = Spawn(island2);
                break;
            case 4:
                lastIsland = SpawnShip(BigShip1);
                break;
            case 5:
                lastIsland = Spawn(island3);
                break;
            case 6:
                lastIsland = SpawnBig(islandBig1);
                break;
            case 7:
                lastIsland = SpawnBig(islandBig2);
                break;
            case 8:
                lastIsland = SpawnBig(islandBig3);
                break;
            case 9:
                lastIsland = SpawnLandmass(islandLand);
                break;
            default:
                lastIsland = SpawnShip(BigShip1);
                break;
        }

        // Bounds are read once, so every spawnable prefab needs a MoveTerrain with its box set.
        lastIslandBounds = lastIsland.GetComponent<MoveTerrain>().box.bounds;
    }

    /// <summary>
    /// Random x within ±40 and random yaw; pitch and roll come from the prefab.
    /// </summary>
    GameObject Spawn(GameObject island)
    {
        float xPos = Random.Range(-40f, 40f);
        float yRot = Random.Range(0f, 360f);
        
        Vector3 euler = island.transform.eulerAngles;

		return Instantiate(island, new Vector3(xPos, -16.5f, 200), Quaternion.Euler(euler.x, yRot, euler.z)) as GameObject;
    }

    /// <summary>
    /// Like Spawn with a wider ±60 x range.
    /// </summary>
    GameObject SpawnBig(GameObject bigIsland)
    {
        float xPos = Random.Range(-60f, 60f);
        float yRot = Random.Range(0f, 360f);

        Vector3 euler = bigIsland.transform.eulerAngles;

        return Instantiate(bigIsland, new Vector3(xPos, -16.5f, 200), Quaternion.Euler(euler.x, yRot, euler.z)) as GameObject;
    }

    /// <summary>
    /// Always placed at x -15 and z 180; only the yaw varies.
    /// </summary>
    GameObject SpawnLandmass(GameObject landmass)
    {
        float yRot = Random.Range(0f, 360f);

        Vector3 euler = landmass.transform.eulerAngles;

        return Instantiate(landmass, new Vector3(-15, -16.5f, 180), Quaternion.Euler(euler.x, yRot, euler.z)) as GameObject;
    }

    /// <summary>
    /// Ships keep the prefab rotation and sit at y -14.
    /// </summary>
    GameObject SpawnShip(GameObject ship)
    {
        float xPos = Random.Range(-30f, 30f);

        GameObject shipobj = Instantiate(ship) as GameObject; 
        shipobj.transform.position = new Vector3(xPos, -14, 200);

        return shipobj;
    }

    // Use this for initialization
    void Start()
    {
        lastIsland = null;
        levelData = GetComponent<LevelInfo>();

        CoroutineManager.StartCoroutine(IslandTimer());
    }
}
