/*
 * Keeps one persistent audio object with a named set of sounds. Awake keeps the object tagged
 * "audioManager" alive across scenes when only one exists and gives each Sound its own configured
 * AudioSource. Start applies saved mixer volumes and starts the menu music, and other scripts then
 * play or stop sounds by name.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class MusicController : MonoBehaviour
{
    public AudioMixer audioMixer;

    public Sound[] sounds;
    private Sound s;

    void Awake()
    {
        GameObject[] musics = GameObject.FindGameObjectsWithTag("audioManager");
        if(musics.Length > 1)
        {
            Destroy(this.gameObject);
        } else
        {
            DontDestroyOnLoad(this.gameObject);
        }


        // A separate AudioSource per Sound lets several sounds play at once, each with its own
        // clip, mixer group, volume, pitch and loop setting.
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.outputAudioMixerGroup = s.audioMG;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
            s.source.playOnAwake = false;
        }
    }

    public void Start()
    {
        AudioListener.pause = false;

        // PlayerPrefs.GetFloat gives 0 for a missing key, so each mixer parameter is set to 0
        // until a value has been saved.
        audioMixer.SetFloat("masterVolume", PlayerPrefs.GetFloat("masterVolume"));
        audioMixer.SetFloat("musicVolume", PlayerPrefs.GetFloat("musicVolume"));
        audioMixer.SetFloat("sfxVolume", PlayerPrefs.GetFloat("sfxVolume"));

        playVolume("BGMenuMusic");
    }

    public void playVolume(string name)
    {
        // Array.Find returns the first Sound with that name, or null, in which case the call only
        // logs a message.
        Sound s = System.Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.Log("Sound: " + name + " not found!");
            return;
        }
        s.source.Play();
    }

    public void stopVolume(string name)
    {
        Sound s = System.Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.Log("Sound: " + name + " not found!");
            return;
        }
        s.source.Stop();
    }
    
}
