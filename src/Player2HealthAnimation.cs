/*
 * Copies player two's static health into the animator's healthSpr integer every frame, so the
 * display shows 3, 2 or 1 while the player is alive and 0 once they are dead.
 */
using UnityEngine;

public class Player2HealthAnimation : MonoBehaviour
{
    private Animator p2_healthAnimator;
    public float healthAnimationSpeed;

    // Start is called before the first frame update
    void Start()
    {
        p2_healthAnimator = GetComponent<Animator>();
        p2_healthAnimator.speed = healthAnimationSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerTwoController.p2_isAlive)
        {
            // While the player is alive, a health value other than 1, 2 or 3 changes nothing and
            // leaves the last sprite in place.
            if (PlayerTwoController.player2_health == 3)
            {
                p2_healthAnimator.SetInteger("healthSpr", 3);
            }
            else if (PlayerTwoController.player2_health == 2)
            {
                p2_healthAnimator.SetInteger("healthSpr", 2);
            }
            else if (PlayerTwoController.player2_health == 1)
            {
                p2_healthAnimator.SetInteger("healthSpr", 1);
            }
        }
        else
        {
            p2_healthAnimator.SetInteger("healthSpr", 0);
        }
    }
}
