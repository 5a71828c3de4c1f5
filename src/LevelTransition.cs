/*
 * Handles moving between the menu and the levels, and sets the player's starting stats in
 * PlayerPrefs. On start it loads the saved stats array. In the main menu, or on the first level of
 * a new game, it also writes the default stats and records whether the device has a gyroscope. The
 * static isNewGame flag carries the player's choice between NewGame and LoadGame across the scene
 * load. LoadGame then opens the scene whose build index is stored at element 17 of the saved
 * array.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelTransition : MonoBehaviour {
    int maxHealth;
    int minDamage;
    int maxDamage;
    int minHeal;
    int maxHeal;
    int defValue;
    int currentHealth;
    int buildIndex;

    public static bool isNewGame;
    public GameObject PlayPanel;
    GameManager gm;
    int[] loadedStats;

    void Start () {
        // The array is loaded in every scene, including the menu, because LoadGame reads it from
        // there.
        loadedStats = SaveLoadController.LoadPlayer();
        

        int buildIndex = SceneManager.GetActiveScene().buildIndex;
        // Build index 0 is the main menu. Defaults are reset there or on a new game's first level
        // (build index 1), which overwrites any stats stored in PlayerPrefs; later levels keep them.
        if ((buildIndex == 0) || (isNewGame == true && buildIndex == 1))
        {
            maxHealth = 65;
            minDamage = 6;
            maxDamage = 8;
            minHeal = 13;
            maxHeal = 15;
            defValue = 2;
            currentHealth = 65;
            PlayerPrefs.SetInt("CurrentHealth", currentHealth);
            PlayerPrefs.SetInt("MaxHealth", maxHealth);
            PlayerPrefs.SetInt("MinDamage", minDamage);
            PlayerPrefs.SetInt("MaxDamage", maxDamage);
            PlayerPrefs.SetInt("MinHeal", minHeal);
            PlayerPrefs.SetInt("MaxHeal", maxHeal);
            PlayerPrefs.SetInt("DefenseValue", defValue);
            // The stored 1 or 0 is what GyroscopeChecker later reads to color its label.
            if (SystemInfo.supportsGyroscope == true)
            {
                PlayerPrefs.SetInt("Gyroscope", 1);
            }
            else
            {
                PlayerPrefs.SetInt("Gyroscope", 0);
            }
        }
        else
        {
            
        }
	}

    public void PlayGame()
    {
        PlayPanel.SetActive(true);
        FindObjectOfType<MusicController>().playVolume("btnClick");
    }

    public void NewGame()
    {
        // Removes the object tagged audioManager before the next scene takes over.
        DestroyObject(GameObject.FindGameObjectWithTag("audioManager"));
        // The scene change happens only after this frame, so the click sound and the isNewGame
        // flag below are still applied before the new scene's Start runs.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        FindObjectOfType<MusicController>().playVolume("btnClick");

        isNewGame = true;
    }

    public void LoadGame()
    {
        isNewGame = false;
        DestroyObject(GameObject.FindGameObjectWithTag("audioManager"));
        Debug.Log(loadedStats[17] + "loaded trash");

        // For example, a stored 3 opens the scene at build index 3.
        SceneManager.LoadScene(loadedStats[17]);
    }

    public void NextLevel()
    {
        // Levels are assumed to follow one another in build order, so the next level is the
        // current index plus one.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void MainMenu()
    {
        SceneManager.LoadScene(0);
    }
}
