/*
 * Drives player two the same way while their health is above zero. Movement comes from the P2
 * axes, a projectile fires when the space key is pressed, and the weapon and animation turn toward
 * the last direction faced. At zero health, die clears the static p2_isAlive flag that enemies,
 * GameStateController and the UI check. It then halts the body and destroys the object after one
 * second. Enemies decrement the static integer health, and GameStateController resets it.
 */
using UnityEngine;

public class PlayerTwoController : MonoBehaviour
{
    public float speed;
    public float projectileSpeed;
    public float cooldown;
    public float animationSpeed;
    public float dirX;
    public float dirY;
    public float rotateAngle;

    public static int player2_health = 3;
    public static bool p2_isAlive;
    public Transform p2_weapon;
    public Rigidbody2D projectile;
    private Rigidbody2D p2Body;
    private Animator p2_animator;

    void Start()
    {
        p2_isAlive = true;
        rotateAngle = 0.0f;
        p2Body = GetComponent<Rigidbody2D>();
        p2_animator = GetComponent<Animator>();
        p2_animator.speed = animationSpeed;
        p2_weapon = transform.Find("p2_weapon");
    }

    // Update is called once per frame
    void Update()
    {
        if (player2_health > 0)
        {
            move();
            fire();
            rotate();
        }
        else
        {
            die();
        }
    }

    private void FixedUpdate()
    {
    }

    void move()
    {
        // RoundToInt turns analog input into whole steps. For example, -0.7 becomes -1 and 0.3
        // becomes 0, which lets the exact checks in rotate match.
        dirX = Mathf.RoundToInt(Input.GetAxis("P2_Horizontal"));
        dirY = Mathf.RoundToInt(Input.GetAxis("P2_Vertical"));

        // Moves the game object(player) with a certain speed for framerate independence //
        p2Body.velocity = new Vector2(dirX * speed,
                                      dirY * speed);
    }

    void fire()
    {
        if (Input.GetKeyDown("space"))
        {
            Rigidbody2D p2Projectile = Instantiate(projectile, p2_weapon.position, p2_weapon.rotation);
            // The weapon's rotation was last set by rotate on the previous frame, because fire is
            // called before rotate.
            p2Projectile.AddForce(p2_weapon.up * projectileSpeed);
        }
    }

    void rotate()
    {
        // Only the four straight directions update the angle. Diagonal or partial input keeps the
        // previous facing.
        if (dirX == 0 && dirY == 1)
        {
            rotateAngle = 0;
            p2_animator.speed = animationSpeed;
            p2_animator.SetInteger("Direction", 1);
        }
        if (dirX == 1 && dirY == 0)
        {
            rotateAngle = -90;
            p2_animator.speed = animationSpeed;
            p2_animator.SetInteger("Direction", 2);
        }
        if (dirX == 0 && dirY == -1)
        {
            rotateAngle = -180;
            p2_animator.speed = animationSpeed;
            p2_animator.SetInteger("Direction", 3);
        }
        if (dirX == -1 && dirY == 0)
        {
            rotateAngle = -270;
            p2_animator.speed = animationSpeed;
            p2_animator.SetInteger("Direction", 4);
        }
        if (dirX == 0 && dirY == 0)
        {
            // Setting the animator speed to 0 pauses the walk cycle while there is no input.
            p2_animator.speed = 0;
        }

        p2_weapon.rotation = Quaternion.Euler(0.0f, 0.0f, rotateAngle);
    }

    void die()
    {
        p2_isAlive = false;
        p2Body.velocity = new Vector2(0.0f, 0.0f);
        p2_animator.SetBool("Alive", p2_isAlive);
        p2_animator.SetInteger("Direction", 5);
        Destroy(gameObject, 1f);
    }
}
