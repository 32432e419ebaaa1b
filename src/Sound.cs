/*
 * Inspector-editable entry describing one named clip. AudioManager fills in source at startup, and
 * the field stays hidden in the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class Sound
{
    public string name;

    public AudioClip clip;

    [Range(0f, 1f)]
    public float volume = 1f;
    public bool loop;

    public bool isPlaying;

    [HideInInspector]
    public AudioSource source;
}
