using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects and music by clip name. Each name gets its own AudioSource, its clip loaded
/// from Resources, on an object that is kept across scene loads. Muting also holds for sounds that
/// start later.
/// </summary>
public class AudioManager
{
    private readonly GameObject holder;
    private readonly Dictionary<string, AudioSource> sfx = new Dictionary<string, AudioSource>();
    private readonly Dictionary<string, AudioSource> music = new Dictionary<string, AudioSource>();
    private bool sfxMuted;
    private bool musicMuted;

    public AudioManager()
    {
        holder = new GameObject("AudioManager");
        Object.DontDestroyOnLoad(holder);
    }

    public void PlaySFX(string name, float volume = 1f, int priority = 128)
    {
        AudioSource source = GetSource(sfx, name);
        source.mute = sfxMuted;
        source.volume = volume;
        source.priority = priority;
        source.Play();
    }

    public void PlayMusic(string name, float volume)
    {
        AudioSource source = GetSource(music, name);
        source.mute = musicMuted;
        source.volume = volume;
        source.loop = true;
        source.Play();
    }

    public void StopMusic(string name)
    {
        if (music.ContainsKey(name))
            music[name].Stop();
    }

    public void StopAllMusic()
    {
        foreach (AudioSource source in music.Values)
            source.Stop();
    }

    public void StopAllSFX()
    {
        foreach (AudioSource source in sfx.Values)
            source.Stop();
    }

    public void SetMusicVolume(string name, float volume)
    {
        if (music.ContainsKey(name))
            music[name].volume = volume;
    }

    public void MuteSFX(bool mute)
    {
        sfxMuted = mute;
        foreach (AudioSource source in sfx.Values)
            source.mute = mute;
    }

    public void MuteMusic(bool mute)
    {
        musicMuted = mute;
        foreach (AudioSource source in music.Values)
            source.mute = mute;
    }

    private AudioSource GetSource(Dictionary<string, AudioSource> sources, string name)
    {
        if (!sources.ContainsKey(name))
        {
            AudioSource source = holder.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.clip = Resources.Load(name, typeof(AudioClip)) as AudioClip;
            sources[name] = source;
        }
        return sources[name];
    }
}
