using UnityEngine;

/// <summary>
/// One named sound; SoundManager gives it its own AudioSource in Awake.
/// </summary>
[System.Serializable]
public class Sound
{
    public string soundName;
    public AudioClip audioClip;
    public float volume = 1f;
    public bool loop;

    [HideInInspector]
    public AudioSource audioSource;
}
