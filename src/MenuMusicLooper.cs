using UnityEngine;

/// <summary>
/// Keeps one menu music object alive across scenes.
/// </summary>
public class MenuMusicLooper : MonoBehaviour
{
    void Awake()
    {
        GameObject[] bgMusic = GameObject.FindGameObjectsWithTag("BGMenu");

        // With more than one present, this newcomer goes and the one kept alive plays on.
        if(bgMusic.Length > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(GameObject.FindGameObjectWithTag("BGMenu"));
        }
    }
}
