/*
 * Describes one sound set up in the Inspector, with its name, clip, volume, pitch and whether it
 * loops.
 */
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class Sound
{
    [Tooltip("Add here the name of the sound you want to play, Note do not change this name unless you are adding a new one")]
    public string name;
    [Tooltip("Add here the clip")]
    public AudioClip clip;
    [Tooltip("You can adjust volume here, this is replicated to the same UI as audiosource")]
    [Range(0f, 1f)]
    public float volume;
    [Tooltip("You can adjust pitch here, this is replicated to the same UI as audiosource")]
    [Range(.1f, 3f)]
    public float pitch;
    [Tooltip("You enable looping here")]
    public bool loop;

    /// <summary>
    /// Hidden from the Inspector and not set here, so it stays null until other code assigns a
    /// source.
    /// </summary>
    [HideInInspector]
    public AudioSource source;
}
