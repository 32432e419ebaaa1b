/*
 * Gives each configured Sound its own AudioSource on this object in Awake, then plays or stops
 * those sources by name. Play must come after Awake, because a Sound's source is null until then.
 * IsPlaying and StopPlaying go through every Sound but skip the one named "GameLoop", so the
 * background loop is never reported as playing and never stopped.
 */
using System;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;
    
    void Awake()
    {
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.loop = s.loop;
            s.isPlaying = false;
        }
    }

    public void Play(string name)
    {
        // Array.Find returns the first match, so when two entries share a name, the earlier one is
        // always played.
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.Log("Sound source not found! " + name);
            return;
        }
        s.isPlaying = true;
        s.source.Play();
    }

    public bool IsPlaying()
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            if (sounds[i].source.isPlaying && !sounds[i].name.Equals("GameLoop"))
            {
                return sounds[i].source.isPlaying;
            }
        }

        return false;
    }

    public void StopPlaying()
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            if (sounds[i].source.isPlaying && !sounds[i].name.Equals("GameLoop"))
            {
                sounds[i].source.Stop();
            }
        }
    }

}
