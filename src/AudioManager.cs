/*
 * Persistent singleton that gives each configured Sound its own AudioSource at wake and plays them
 * by name; the global mute comes from the SoundBool preference.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance = null;

    public Sound[] sounds;

    void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if(Instance != this)
        {
            Destroy(gameObject);
        }

        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;

            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
        }

        ChangeSounds();
    }

    public void Play(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            return;
        }
        if (name == "Hit")
        {
            // Each Hit raises that source's pitch by 0.2 and the pitch stays raised, so five hits
            // from 1.0 give 2.0; Dash sets sounds[4] back to 0.8 while grounded.
            s.source.pitch += 0.2f;
        }
        s.source.Play();
    }

    public void ChangeSounds()
    {
        // A missing key reads as 0, so sound starts muted; values other than 0 or 1 leave the
        // volume as it was.
        if (PlayerPrefs.GetInt("SoundBool") == 0)
        {
            AudioListener.volume = 0;
        }

        else if (PlayerPrefs.GetInt("SoundBool") == 1)
        {
            AudioListener.volume = 1;
        }
    }
}
