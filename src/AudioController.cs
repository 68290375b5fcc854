/*
 * Passes volume values to exposed parameters of the assigned AudioMixer. Other code reaches it
 * through the singleton base.
 */
using Framework;
using UnityEngine;
using UnityEngine.Audio;

public class AudioController : SingletonBehaviour<AudioController>
{

    public AudioMixer _gameMixer;

    protected void Start()
    {

    }

    public void SetMasterVolume(float masterVolume)
    {
        _gameMixer.SetFloat("MasterVolume", masterVolume);
    }

    public void SetSFXVolume(float sfxLevel)
    {
        _gameMixer.SetFloat("SFXVolume", sfxLevel);
    }

    public void SetMusicVolume(float musicVolume)
    {
        _gameMixer.SetFloat("MusicVolume", musicVolume);
    }

    public void MuteMusic()
    {
        // Writes the same parameter that SetMusicVolume writes, so any later SetMusicVolume call
        // replaces this -60.
        _gameMixer.SetFloat("MusicVolume", -60f);
    }
}
