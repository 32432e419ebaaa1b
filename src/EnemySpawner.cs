/*
 * Spawns copies of the enemy prefab as children of this object's transform, one at most every
 * spawnRate seconds, until currentSpawn reaches unitsSpawned. These counters are static so that
 * GameStateController can raise the quota, reset the count and shorten the rate between rounds.
 * Start sets the round-one values of 4 enemies 1 second apart and starts the announcement and the
 * game loop sound.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public static float lastSpawnTime;
    public static float startSpawnTime;
    public static float spawnRate;
    public static int unitsSpawned;
    public static int currentSpawn;

    public GameObject enemy;
    private Transform spawnPos;

    void Start()
    {
        spawnPos = transform;
        currentSpawn = 0;
        unitsSpawned = 4;
        spawnRate = 1.0f;
        startSpawnTime = Time.time;

        FindObjectOfType<AudioManager>().Play("PrepareYourself");
        FindObjectOfType<AudioManager>().Play("GameLoop");
    }

    void Update()
    {
        // Spawning begins more than 3 seconds after startSpawnTime and stops once the level is
        // cleared or the round passes maxRounds.
        if(GameStateController.currentTime - startSpawnTime > 3 && !GameStateController.levelCleared && GameStateController.currentRound <= GameStateController.maxRounds)
        {
            spawnEnemies();
        }
    }

    void spawnEnemies()
    {
        if(currentSpawn < unitsSpawned)
        {
            // lastSpawnTime keeps its value from the previous round, so the first enemy of a new round
            // may appear as soon as the delay ends.
            float timer = GameStateController.currentTime - lastSpawnTime; 
            if (timer > spawnRate)
            {
                Instantiate(enemy, spawnPos);
                currentSpawn++;
                lastSpawnTime = Time.time;
            }
        }
    }
}
