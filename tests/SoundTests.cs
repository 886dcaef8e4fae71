/*
 * Checks that each sound entry owns a distinct AudioSource loaded with its own clip, that
 * PlaySound and StopPlaySound act only on the named entry, and that an unknown name plays and logs
 * nothing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests
{
    [Fact]
    public void EachNamedSoundHasItsOwnSourceAndPlaysOrStopsByName()
    {
        Host host = Play.Match(4);
        SoundManager sound = SoundManager.instance;
        // Comparing the count of distinct sources with the array length fails whenever two entries
        // share a source.
        Assert.Equal(sound.sounds.Length, sound.sounds.Select(s => s.audioSource).Distinct().Count());
        Assert.All(sound.sounds, s => Assert.Equal(s.audioClip, s.audioSource.clip));

        sound.PlaySound("Hit");
        sound.PlaySound("NoSuchSound");
        Sound hit = sound.sounds.First(s => s.soundName == "Hit");
        Assert.True(hit.audioSource.isPlaying);
        Assert.Equal(1, Play.Count(host, "sound Hit"));
        Assert.Equal(0, Play.Count(host, "NoSuchSound"));
        Assert.Single(sound.sounds, s => s.audioSource.isPlaying);

        sound.StopPlaySound("Hit");
        Assert.False(hit.audioSource.isPlaying);
    }
}
