using UnityEngine;
using UnityEngine.UI;

// this class controls the texts of the Actions at the bottom of the battle and the stats texts

public class TextScript : MonoBehaviour
{

    public Text basicAttackText;
    public Text stunText;
    public Text healText;

    public Text playerStatsText;
    public Text enemyStatsText;

    public GameObject player;
    public GameObject enemy;

    private PlayerScript ps;
    private OrgeScript os;

    // get references to all scripts
    void Start()
    {
        ps = player.GetComponent<PlayerScript>();
        os = enemy.GetComponent<OrgeScript>();

    }

    // Set values based on stats from other scripts 
    void Update()
    {
        basicAttackText.text = "Swing your sword at the enemy for " + ps.minDamage + " - " + ps.maxDamage;
        // The shield range is half the sword range. If the damage fields are integers, the halves
        // round down, so 5 and 9 show as 2 - 4.
        stunText.text = "Bash your shield at the enemy for " + ps.minDamage / 2 + " - " + ps.maxDamage / 2 +
        " damage and may stun it.";
        healText.text = "Heal for " + ps.minHeal + " - " + ps.maxHeal;
        playerStatsText.text = "Player Stats:\nDamage: " + ps.minDamage + " - " + ps.maxDamage + "\nDefense: " +
        ps.defValue + "\nHealing: " + ps.minHeal + " - " + ps.maxHeal;
        enemyStatsText.text = "Enemy Stats:\nDamage: " + os.minDamage + " - " + os.maxDamage + "\nDefense: " +
        os.defValue + "\nHealing: " + os.minHeal + " - " + os.maxHeal;
    }
}
