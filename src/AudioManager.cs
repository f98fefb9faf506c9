/*
 * Keeps one sound player that survives scene loads: the first copy claims the static instance and
 * gives every Sound entry its own AudioSource, set from that entry's clip, volume, pitch and loop,
 * so later play and stop calls by name reach that source; any later copy destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    public static AudioManager instance;
    
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        foreach(Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;

            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
        }
    }
    void Start()
    {
        PlayThis("Theme");
    }

    // This throws which sound you want to play.
    // Name means the name of the sound past on Sound class
    public void PlayThis(string name)
    {
        // The first entry with an exactly equal name wins; an unknown name only logs a warning.
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if(s == null)
        {
            Debug.LogWarning("The name of said sound is not found in the current code");
            return;
        }
        s.source.Play();
    }
    public void StopSomething(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        s.source.Stop();
    }
    public void Mute()
    {
        AudioListener.pause = !AudioListener.pause;
    }
}
