/*
 * Sets up the combat scene's UI and handles the combat menus, the win and lose checks, pausing and
 * going back to the main menu. In build index 4, Start hides the combat menu, player health and
 * dankBar, which Exploration2ndScript can turn back on. In other scenes it shows them. Damage,
 * healing and cooldown texts always start hidden. Win and Lose compare the health of the enemy's
 * OrgeScript and the player's PlayerScript against zero, so Start must have run first. Pausing
 * stops time and audio and shows the banner ad, and Resume and Menu undo both.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class GameManager : MonoBehaviour {

    public GameObject player;
    public GameObject enemy;
    public int enemyHP;

    public GameObject combatTab;
    public GameObject enemyTab;
    public GameObject attackTab;
    public GameObject defenseTab;
    public GameObject skillsTab;

    public Text playerHealth;
    public Text enemyHealth;

    public Text playerDamage;
    public Text enemyDamage;
    public Text playerHealing;
    public Text enemyHealing;

    public Text cdText;

    public GameObject playerObj;
    public GameObject enemyObj;

    public GameObject winPanel;
    public GameObject losePanel;
    public GameObject nextLevelButtons;
    public GameObject QuitGameButtons;

    public GameObject pausePanel;

    PlayerScript ps;
    OrgeScript os;
    public AdsScript adsScript;

    public GameObject dankBar;

    void Start()
    {
        // AdsScript must be on the same GameObject, because Win, btnPause, Menu and Resume all
        // call it.
        adsScript = GetComponent<AdsScript>();
        int buildIndex = SceneManager.GetActiveScene().buildIndex;

        if (buildIndex == 4)
        {
            combatTab.SetActive(false);
        }
        else if (buildIndex != 4)
        {
            combatTab.SetActive(true);
        }
        player.SetActive(true);
        enemy.SetActive(true);

        if (buildIndex == 4)
        {
            playerHealth.enabled = false;
            // dankBar is hidden only in this branch; in other scenes it keeps whatever state the
            // scene gives it.
            dankBar.SetActive(false);
        }
        else if (buildIndex != 4)
        {
            playerHealth.enabled = true;
        }
        enemyHealth.enabled = true;

        playerObj.SetActive(true);
        enemyObj.SetActive(true);

        playerDamage.enabled = false;
        enemyDamage.enabled = false;

        enemyHealing.enabled = false;
        playerHealing.enabled = false;

        cdText.enabled = false;

        ps = player.GetComponent<PlayerScript>();
        os = enemy.GetComponent<OrgeScript>();
    }

    /// <summary>
    /// Attack, Defence and Skills each hide the cooldown message and open their own submenu; Back
    /// closes all three.
    /// </summary>
    public void Attack()
    {
        cdText.enabled = false;
        attackTab.SetActive(true);
    }

    public void Defence()
    {
        cdText.enabled = false;
        defenseTab.SetActive(true);
    }

    public void Skills()
    {
        cdText.enabled = false;
        skillsTab.SetActive(true);
    }

    public void Back()
    {
        attackTab.SetActive(false);
        defenseTab.SetActive(false);
        skillsTab.SetActive(false);
    }

    public bool Win()
    {
        // Every call that finds enemy health at zero or below asks for an interstitial, which is
        // shown only if one has loaded.
        if (os.currentHealth <= 0)
        {
            adsScript.CallForInterstitial();
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool Lose()
    {
        if (ps.currentHealth <= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void btnPause()
    {
        // A timeScale of 0 freezes time-scaled movement and animation until Resume or Menu sets it
        // back to 1.
        Time.timeScale = 0f;
        AudioListener.pause = true;
        pausePanel.SetActive(true);
        adsScript.CallForAds();


    }

    /// <summary>
    /// Menu restores time and audio as Resume does, so leaving from the pause panel does not
    /// freeze the next scene.
    /// </summary>
    public void Menu()
    {
        Time.timeScale = 1f;
        AudioListener.pause = false;
        adsScript.RemoveAds();
        SceneManager.LoadScene("MainMenu");
    }

    public void Save()
    {

    }

    public void Resume()
    {
        Time.timeScale = 1f;
        AudioListener.pause = false;
        pausePanel.SetActive(false);
        adsScript.RemoveAds();
        


    }
}
