/*
 * Drives player one each frame while their health is above zero. It reads the P1 axes into
 * four-way movement, fires a projectile on a left mouse click, and turns the weapon and the
 * walking animation toward the last direction faced. When health reaches zero, die clears the
 * static p1_isAlive flag, which enemies, GameStateController and the UI read. It then stops the
 * body and destroys the object one second later. Enemies lower the static health on contact, and
 * GameStateController restores it.
 */
using UnityEngine;

public class PlayerOneController : MonoBehaviour
{
    // Variables //
     
    public float speed;
    public float projectileSpeed;
    public float cooldown;
    public float animationSpeed;
    public float dirX;
    public float dirY;
    public float rotateAngle;

    public static float player1_health = 3;
    public static bool p1_isAlive;
    public Transform p1_weapon;
    public Rigidbody2D projectile;

    private Rigidbody2D p1Body;
    private Animator p1_animator;

    void Start()
    {
        p1_isAlive = true;
        rotateAngle = 0.0f;
        p1Body = GetComponent<Rigidbody2D>();
        p1_animator = GetComponent<Animator>();
        p1_animator.speed = animationSpeed;
        p1_weapon = transform.Find("p1_weapon");
    }

    void Update()
    {
        if (player1_health > 0)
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
        // Rounding snaps the axis to -1, 0 or 1 so that rotate can match exact directions. For
        // example, 0.6 becomes 1 and 0.4 becomes 0.
        dirX = Mathf.RoundToInt(Input.GetAxis("P1_Horizontal"));
        dirY = Mathf.RoundToInt(Input.GetAxis("P1_Vertical"));

        // Moves the game object(player) with a certain speed for framerate independence //
        p1Body.velocity = new Vector2(dirX * speed, 
                                      dirY * speed);
    }

    void fire()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Rigidbody2D p1Projectile = Instantiate(projectile, p1_weapon.position, p1_weapon.rotation);
            // fire runs before rotate in Update, so the shot follows the weapon's up axis as set
            // by the previous frame's rotate call.
            p1Projectile.AddForce(p1_weapon.up * projectileSpeed);
        }
    }

    void rotate()
    {
        // Diagonal input matches none of these cases, so the angle and the animation keep their
        // last values while the player moves diagonally.
        if (dirX == 0 && dirY == 1)
        {
            rotateAngle = 0;
            p1_animator.speed = animationSpeed;
            p1_animator.SetInteger("Direction", 1);
        }
        if (dirX == 1 && dirY == 0)
        {
            rotateAngle = -90;
            p1_animator.speed = animationSpeed;
            p1_animator.SetInteger("Direction", 2);
        }
        if (dirX == 0 && dirY == -1)
        {
            rotateAngle = -180;
            p1_animator.speed = animationSpeed;
            p1_animator.SetInteger("Direction", 3);
        }
        if (dirX == -1 && dirY == 0)
        {
            rotateAngle = -270;
            p1_animator.speed = animationSpeed;
            p1_animator.SetInteger("Direction", 4);
        }
        if(dirX == 0 && dirY == 0)
        {
            // Standing still freezes the animator on its current frame instead of switching
            // animations.
            p1_animator.speed = 0;
        }

        p1_weapon.rotation = Quaternion.Euler(0.0f, 0.0f, rotateAngle);
    }

    void die()
    {
        p1_isAlive = false;
        p1Body.velocity = new Vector2(0.0f, 0.0f);
        p1_animator.SetInteger("Direction", 5);
        p1_animator.SetBool("Alive", p1_isAlive);
        Destroy(gameObject, 1f);
    }
}
