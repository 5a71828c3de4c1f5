/*
 * Menu navigation: each public method loads a scene by name and plays the "btnClick" sound through
 * the MusicController, which persists across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuButtonController : MonoBehaviour
{
    public AudioClip btnClickClip;
    public AudioSource btnClickSource;

    private void Start()
    {
        btnClickSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Info()
    {
        // LoadScene takes effect on the next frame, so the lookup below still runs in the current
        // scene and needs a MusicController to exist there.
        SceneManager.LoadScene("Info");
        FindObjectOfType<MusicController>().playVolume("btnClick");
    }

    public void Credits()
    {
        SceneManager.LoadScene("Credits");
        FindObjectOfType<MusicController>().playVolume("btnClick");
    }

    public void back()
    {
        SceneManager.LoadScene("MainMenu");
        FindObjectOfType<MusicController>().playVolume("btnClick");
    }

    public void Settings()
    {
        SceneManager.LoadScene("Settings");
        FindObjectOfType<MusicController>().playVolume("btnClick");
    }

    public void Achievements()
    {
        SceneManager.LoadScene("Achievements");
        FindObjectOfType<MusicController>().playVolume("btnClick");
    }
}
