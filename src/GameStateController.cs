/*
 * Holds the shared game state in static fields and drives rounds and the end of the game. Awake
 * keeps the first instance as the singleton, sets round 1 and hides the objects tagged ichi, ni
 * and san. Update copies Time.time into currentTime, which the spawner and enemies read, and ends
 * the game once both players are dead. The last enemy of a round calls roundReset, which makes the
 * next round harder. gameOver picks the ending sound, and RestartGame puts the counters back to
 * their starting values.
 */
using UnityEngine;

public class GameStateController : MonoBehaviour
{
    public static GameStateController instance;
    public static float currentTime;
    public static float delayTime;    
    public static bool levelCleared;
    public static bool soundPlaying;
    public static bool GameOver;
    public static bool restartGame;
    public static int maxRounds = 3;
    public static int enemiesDefeated;
    public static int currentRound;

    public GameObject enemySpawner;
    public GameObject ichi;
    public GameObject ni;
    public GameObject san;
    public GameObject player1;
    public GameObject player2;
    public Transform spawnerPos;
    public Transform player1SpawnPos;
    public Transform player2SpawnPos;

    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }else if(instance != this)
        {
            Destroy(gameObject);
        }

        currentRound = 1;
        player1SpawnPos = player1.transform;
        player2SpawnPos = player2.transform;

        ichi = GameObject.FindGameObjectWithTag("ichi");
        ni = GameObject.FindGameObjectWithTag("ni");
        san = GameObject.FindGameObjectWithTag("san");

        ichi.SetActive(false);
        ni.SetActive(false);
        san.SetActive(false);
        GameOver = false;
        restartGame = false;
    }

    // Update is called once per frame
    void Update()
    {
        currentTime = Time.time;
        soundPlaying = FindObjectOfType<AudioManager>().IsPlaying();

        // The GameOver check keeps gameOver from running again on every frame after its first
        // call.
        if(!PlayerOneController.p1_isAlive && !PlayerTwoController.p2_isAlive && !GameOver)
        {
            gameOver();
        }
    }

    public void PlayerDied()
    {
        FindObjectOfType<AudioManager>().Play("PlayerHasDied");
    }

    public void roundReset()
    {
        FindObjectOfType<AudioManager>().StopPlaying();
        FindObjectOfType<AudioManager>().Play("PrepareYourself");

        if(PlayerOneController.p1_isAlive)
        {
            // Only living players are healed back to 3, so a dead player stays dead.
            PlayerOneController.player1_health = 3;
        }

        if (PlayerTwoController.p2_isAlive)
        {
            PlayerTwoController.player2_health = 3;
        }

        // Example: round 1 has 4 enemies 1.0 s apart, round 2 has 7 at 0.75 s, and round 3 has 10
        // at 0.5 s.
        EnemySpawner.unitsSpawned += 3;
        EnemySpawner.currentSpawn = 0;
        EnemySpawner.startSpawnTime = currentTime;
        EnemySpawner.spawnRate -= 0.25f;
        enemiesDefeated = 0;
        levelCleared = false;
        currentRound++;
    }

    public void gameOver()
    {
        FindObjectOfType<AudioManager>().StopPlaying();

        // The other caller runs only when both players are dead, so a living player here means the
        // last round's quota was defeated.
        if (PlayerOneController.p1_isAlive || PlayerTwoController.p2_isAlive)
        {
            FindObjectOfType<AudioManager>().Play("Congratulations");
        }
        else
        {
            Debug.Log("defeat!");
            FindObjectOfType<AudioManager>().Play("Defeated");
        }

        GameOver = true;
    }

    public void RestartGame()
    {
        GameOver = false;
        PlayerOneController.p1_isAlive = true;
        PlayerOneController.player1_health = 3;
        PlayerTwoController.p2_isAlive = true; 
        PlayerTwoController.player2_health = 3;
        EnemySpawner.unitsSpawned = 4;
        EnemySpawner.currentSpawn = 0;
        EnemySpawner.startSpawnTime = currentTime;
        EnemySpawner.spawnRate = 1.0f;
        enemiesDefeated = 0;
        levelCleared = false;
        currentRound = 0;
    }
}
