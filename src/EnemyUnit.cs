/*
 * Moves one enemy toward the nearer living player and resolves its contacts. Start caches a
 * transform only for each player who is alive at that moment. Each frame, chase measures both
 * distances and steps the rigidbody toward the closer player until it is within minDistance.
 * Touching a living player costs that player one health point and kills the enemy, and a player
 * projectile also kills it. die counts the defeat, and when the count equals the round quota it
 * starts the next round or ends the game.
 */
using UnityEngine;

public class EnemyUnit : MonoBehaviour
{
    public float speed;
    public float maxspeed;
    public float animationSpeed;

    private Transform currentPos;
    private Transform target1;
    private Transform target2;
    public float minDistance;
    private float range1;
    private float range2;

    private Animator enemy_animator;
    private GameObject pl1;
    private GameObject pl2;
    private bool isAlive;
    private Rigidbody2D enemyRB;

    void Start()
    {
        if (PlayerOneController.p1_isAlive)
        {
            pl1 = GameObject.FindGameObjectWithTag("PlayerOne");
            target1 = pl1.transform;
        }

        if (PlayerTwoController.p2_isAlive)
        {
            pl2 = GameObject.FindGameObjectWithTag("PlayerTwo");
            target2 = pl2.transform;
        }

        enemyRB = GetComponent<Rigidbody2D>();
        enemy_animator = GetComponent<Animator>();
        enemy_animator.speed = animationSpeed;

        isAlive = true;
    }

    void Update()
    {
        if(isAlive)
        {
            if (PlayerOneController.player1_health > 0 || PlayerTwoController.player2_health > 0)
            {
                chase();
            }
            else
            {
                idle();
            }
        }
    }

    private void FixedUpdate()
    {
       
    }

    void chase()
    {
        if (PlayerOneController.p1_isAlive && target1 != null)
        {
            range1 = Vector2.Distance(transform.position, target1.position);
        }
        else
        {
            // A dead or uncached player gets an int.MaxValue distance, so it loses the comparison
            // below.
            range1 = int.MaxValue;
        }


        if (PlayerTwoController.p2_isAlive && target2 != null)
        {
            range2 = Vector2.Distance(transform.position, target2.position);
        }
        else
        {
            range2 = int.MaxValue;
        }

        // Player one is chosen only when strictly nearer and still farther than minDistance.
        // Example: ranges 4 and 6 with minDistance 1 move toward player one, while ranges 0.5 and
        // 6 fall through to the else branch and move toward player two.
        if (range1 < range2 && range1 > minDistance && target1 != null)
        {
            enemyRB.position = Vector2.MoveTowards(transform.position, target1.position, speed * Time.deltaTime);
        }
        else if (range2 > minDistance && target2 != null)
        {
            enemyRB.position = Vector2.MoveTowards(transform.position, target2.position, speed * Time.deltaTime);
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // The isAlive check stops a second contact during the 0.1 second destroy delay from doing
        // damage or counting the defeat twice.
        if ((( (other.gameObject.tag == "PlayerOne") && PlayerOneController.p1_isAlive) || 
            ( (other.gameObject.tag == "PlayerTwo") && PlayerTwoController.p2_isAlive)) && isAlive)
        {
            if (other.gameObject.tag == "PlayerOne")
            {
                PlayerOneController.player1_health--;
                if(PlayerOneController.player1_health <= 0)
                {
                    GameStateController.instance.PlayerDied();
                }
            }
            else
            {
                PlayerTwoController.player2_health--;
                if (PlayerTwoController.player2_health <= 0)
                {
                    GameStateController.instance.PlayerDied();
                }
            }
            die();
        }
        else if ( ((other.gameObject.tag == "p1_projectile") || (other.gameObject.tag == "p2_projectile")) && isAlive)
        {
            die();
        }
    }

    void die()
    {
        isAlive = false;
        enemy_animator.SetBool("isAlive", isAlive);
        Destroy(gameObject, 0.1f);
        GameStateController.enemiesDefeated++;
        idle();

        // Example with maxRounds 3: in round 1 the fourth defeat equals unitsSpawned 4 and calls
        // roundReset, while in round 3 the matching defeat calls gameOver instead.
        if(GameStateController.enemiesDefeated == EnemySpawner.unitsSpawned && GameStateController.currentRound < GameStateController.maxRounds)
        {
            GameStateController.instance.roundReset();
        }else if (GameStateController.enemiesDefeated == EnemySpawner.unitsSpawned && GameStateController.currentRound == GameStateController.maxRounds)
        {
            GameStateController.instance.gameOver();
        }
    }

    void idle()
    {
        enemyRB.velocity = new Vector2(0.0f, 0.0f);
    }
 }
