using UnityEngine;

public class TitleScreen : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Both cues start at once, so the welcome voice plays over the intro loop.
        FindObjectOfType<AudioManager>().Play("Welcome");
        FindObjectOfType<AudioManager>().Play("IntroLoop");
    }

    // Update is called once per frame
    void Update()
    {
    }
}
