/*
 * Keeps three volume sliders, PlayerPrefs and an AudioMixer in step. Start loads the saved values
 * into the sliders, and Update writes the sliders back to PlayerPrefs every frame. Each Set method
 * pushes its slider into the mixer parameter of the same name. resetDefault sets everything to 1
 * and turns vibration on.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;


public class VolumeSliderController : MonoBehaviour
{

    public Slider masterSlider;
    public Slider musicSlider;
    public Slider sfxSlider;

    private MusicController mc;
    public AudioMixer audioMixer;

    //this video taught me how to use audio mixers for the volume sliders : https://www.youtube.com/watch?v=BbPb3f5jCas&t
    void Start()
    {
        // A key that was never saved reads as 0, so on a first run every slider starts at 0.
        masterSlider.value = PlayerPrefs.GetFloat("masterVolume");
        musicSlider.value = PlayerPrefs.GetFloat("musicVolume");
        sfxSlider.value = PlayerPrefs.GetFloat("sfxVolume");
    }
    void Update()
    {
        PlayerPrefs.SetFloat("masterVolume", masterSlider.value);
        PlayerPrefs.SetFloat("musicVolume", musicSlider.value);
        PlayerPrefs.SetFloat("sfxVolume", sfxSlider.value);
    }

    public void SetMasterVolume(float volume)
    {
        PlayerPrefs.SetFloat("masterVolume", volume);
        // Sends the slider's value rather than the volume argument. The two match when the
        // slider's change event calls this.
        audioMixer.SetFloat("masterVolume", masterSlider.value);
    }

    public void SetMusicVolume(float volume)
    {
        PlayerPrefs.SetFloat("musicVolume", volume);
        audioMixer.SetFloat("musicVolume", musicSlider.value);
    }

    public void setSFXVolume(float volume)
    {
        PlayerPrefs.SetFloat("sfxVolume", volume);
        audioMixer.SetFloat("sfxVolume", sfxSlider.value);

    }

    public void resetDefault()
    {
        masterSlider.value = 1;
        musicSlider.value = 1;
        sfxSlider.value = 1;

        audioMixer.SetFloat("masterVolume", 1);
        audioMixer.SetFloat("musicVolume", 1);
        audioMixer.SetFloat("sfxVolume", 1);
        PlayerPrefs.SetInt("Vibration", 1);
    }


}
