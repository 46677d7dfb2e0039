/*
 * Holds the game's named sounds in one persistent object. Awake keeps the first instance, gives
 * each Sound its own AudioSource with the set clip, volume, pitch and loop, and starts the
 * background music. Play then looks sounds up by name.
 */
using System;
using UnityEngine.Audio;
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    [Range(0f,1f)] public float volume;

    [Range(0.1f, 3f)] public float pitch;

    public bool loop;
    /// <summary>
    /// Filled in by SoundManager.Awake, and Play needs it to be set.
    /// </summary>
    [HideInInspector] public AudioSource source;
}
public class SoundManager : MonoBehaviour
{
    [Tooltip("List of sounds that'll be globally avaible")]public Sound[] sounds;
    static SoundManager instance;
    void Awake()
    {
        if(instance==null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        foreach (Sound sound in sounds)
        {
            sound.source = gameObject.AddComponent<AudioSource>();
            sound.source.clip = sound.clip;
            sound.source.volume = sound.volume;
            sound.source.pitch = sound.pitch;
            sound.source.loop = sound.loop;
        }
        Play("background_music");
    }
    public void Play(string name)
    {
        // The first Sound with that name is played; an unknown name only logs a warning.
        Sound found = Array.Find<Sound>(sounds, sound => sound.name == name);
        if(found == null)
        {
            Debug.LogWarning("Sound "+name+" not found!");
            return;
        }
        found.source.Play();
    }
}
