/*
 * Keeps a projectile from hitting the player who fired it and removes it on any other contact.
 * Start uses the projectile's tag to find the matching player and disables collisions between
 * their two colliders. OnCollisionEnter2D destroys the projectile unless the contact is its own
 * shooter, and enemy units react to the same contact on their side.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (gameObject.CompareTag("p1_projectile"))
        {
            Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(),
                                          GameObject.FindGameObjectWithTag("PlayerOne").GetComponent<Collider2D>());
        }else if (gameObject.CompareTag("p2_projectile"))
        {
            Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(),
                                          GameObject.FindGameObjectWithTag("PlayerTwo").GetComponent<Collider2D>());
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if ( !(gameObject.CompareTag("p1_projectile") && other.gameObject.CompareTag("PlayerOne")) &&
             !(gameObject.CompareTag("p2_projectile") && other.gameObject.CompareTag("PlayerTwo")) )
        {
            Destroy(gameObject);
        }
    }
}
