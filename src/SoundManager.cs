/*
 * Plays and stops named sounds: Awake gives each Sound entry its own AudioSource configured from
 * that entry, and later calls look entries up by name.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public Sound[] sounds;
    public static SoundManager instance;
    
    void Awake()
    {
        instance = this;

        foreach (Sound s in sounds)
        {
            s.audioSource = gameObject.AddComponent<AudioSource>();

            s.audioSource.clip = s.audioClip;

            s.audioSource.volume = s.volume;

            s.audioSource.loop = s.loop;
        }
    }

    public void PlaySound(string name)
    {
        foreach (Sound s in sounds)
        {
            // Every entry with the name matches, so duplicates play together; an unknown name does
            // nothing.
            if (s.soundName == name)
            {
                s.audioSource.Play();
            }
        }
    }

    public void StopPlaySound(string name)
    {
        foreach (Sound s in sounds)
        {
            if (s.soundName == name)
            {
                s.audioSource.Stop();
            }
        }
    }
}
