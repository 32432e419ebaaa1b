/*
 * Copies player one's static health into the healthSpr parameter every frame, showing 3, 2 or 1
 * while the player lives and 0 after p1_isAlive turns false.
 */
using UnityEngine;

public class PlayerHealthAnimation : MonoBehaviour
{
    private Animator p1_healthAnimator;
    public float healthAnimationSpeed;

    // Start is called before the first frame update
    void Start()
    {
        p1_healthAnimator = GetComponent<Animator>();
        p1_healthAnimator.speed = healthAnimationSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerOneController.p1_isAlive)
        {
            // player1_health is a float, but exact equality works here because it is set to 3 and
            // lowered by whole points. Any other value leaves the sprite unchanged.
            if (PlayerOneController.player1_health == 3)
            {
                p1_healthAnimator.SetInteger("healthSpr", 3);
            }
            else if (PlayerOneController.player1_health == 2)
            {
                p1_healthAnimator.SetInteger("healthSpr", 2);
            }
            else if (PlayerOneController.player1_health == 1)
            {
                p1_healthAnimator.SetInteger("healthSpr", 1);
            }
        }
        else
        {
            p1_healthAnimator.SetInteger("healthSpr", 0);
        }
    }
}
