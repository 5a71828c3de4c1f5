using UnityEngine;

/// <summary>
/// Keeps one menu music object alive across scenes.
/// </summary>
public class MenuMusicLooper : MonoBehaviour
{
    void Awake()
    {
        GameObject[] bgMusic = GameObject.FindGameObjectsWithTag("BGMenu");

        // With more than one present, the first one found by tag is destroyed, which need not be
        // the newcomer.
        if(bgMusic.Length > 1)
        {
            Destroy(GameObject.FindGameObjectWithTag("BGMenu"));
        }
        else
        {
            DontDestroyOnLoad(GameObject.FindGameObjectWithTag("BGMenu"));
        }
    }
}
