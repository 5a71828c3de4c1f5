using System;
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable] //so the class shows up in editor
public class Sound 
{
    public string name;

    public AudioMixer audioM; //reference to mixer groups
    public AudioMixerGroup audioMG;
    public AudioClip clip;

    public bool loop;

    /// <summary>
    /// The volume slider runs from -80 to 1, which looks like a decibel scale, not a 0 to 1 linear
    /// scale.
    /// </summary>
    [Range(-80f, 1f)] //slider for volume
    public float volume;

    [Range(.1f, 3f)] // slider for pitch
    public float pitch;
    /// <summary>
    /// Hidden because it is assigned at runtime, not in the inspector.
    /// </summary>
    [HideInInspector] // makes it so it doesnt show up in editor
    public AudioSource source;

}
