/*
 * Runs the enemy's side of turn-based combat. StartCombat picks an action from current health and
 * the cooldown fields, and its overload answers a taunt or riposte. Each action is a coroutine
 * that waits two seconds, changes health or stats through the shared PlayerScript and GameManager,
 * updates the labels and waits again. Damaging actions then show the lose panel when gm.Lose says
 * so. Otherwise, unless a counter-attack wins the fight, the combat tab returns and ps.EndOfCombat
 * hands the turn back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class OrgeScript : MonoBehaviour
{
    public int maxHealth;
    public int currentHealth;
    public int minDamage;
    public int maxDamage;
    public int defValue;
    public int minHeal;
    public int maxHeal;

    /// <summary>
    /// Damage of the action in progress, scaled by criticals and reduced by defense in place.
    /// </summary>
    public int calculatedDamage;
    /// <summary>
    /// While this is not 0, both StartCombat overloads play Stunned instead of acting.
    /// </summary>
    public int stunnedTurns;

    /// <summary>
    /// This field and the enrage and heavy attack cooldowns gate StartCombat's choices: a branch is
    /// taken only while its cooldown is 0, and its coroutine then sets it to 7, 9 or 6.
    /// </summary>
    public int enemyHealCD;

    public int enemyEnraged;
    public int enemyEnragedCD;
    public bool enemyEnragedBool;
    public int heavyAttackCD;
    
    public GameObject player;
    public GameObject gameManager;

    PlayerScript ps;
    GameManager gm;
    
    public AudioSource ogreAS;
    public AudioClip atkClip;
    public AudioClip patkClip;
    public AudioClip evadeClip;

    public Animator animator;
    float walkStartTime;

    private bool isEvade;

    //<summary>
    //OrgeScript -> Enemy
    //PlayerScript -> Player 
    //</summary>

    void Start()
    {
        // player and gameManager must be set in the Inspector, and the Animator from this object
        // replaces any assigned one.
        ps = player.GetComponent<PlayerScript>();
        animator = GetComponent<Animator>();
        gm = gameManager.GetComponent<GameManager>();
    }

    /// <summary>
    /// An integer Random.Range excludes its upper bound, so the roll is 1 to 99 and 15 of those 99
    /// values evade, which also plays evade_1 at once.
    /// </summary>
    public bool CheckEvade()
    {
        bool isEvade = false;
        int hitChance = Random.Range(1, 100);

        if (hitChance <= 15)
        {
            animator.SetTrigger("evade_1");

            isEvade = true;

        }
        else
        {
            isEvade = false;
        }

        return isEvade;
    }

    public bool CheckCritical()
    {
        bool isCritical = false;
        // The roll is 1 to 19, so one turn in 19 is critical.
        int criticalChance = Random.Range(1, 20);

        if (criticalChance == 1)
        {
            isCritical = true;
        } else
        {
            isCritical = false;
        }

        return isCritical;
    }

    /// <summary>
    /// Rolls 1 to 9 and stuns on 1 to 6, about two thirds of the time, setting stunnedTurns to 2. A
    /// miss leaves stunnedTurns as it was.
    /// </summary>
    public void CheckedStun()
    {
        int stunChance = Random.Range(1, 10);

        if (stunChance <= 6)
        {
            stunnedTurns = 2;
        }
    }

    /// <summary>
    /// The tests run in this order: enrage at a quarter of maxHealth, then healing at half, then
    /// the heavy attack at a third. Health at or under a third is also under half, so the heavy
    /// attack is reached only while healing is on cooldown. Example: maxHealth 100 and health 30
    /// with both cooldowns at 0; 30 is over 25, so healing runs.
    /// </summary>
    public void StartCombat()
    {
        if (stunnedTurns == 0)
        {
            // This resets the label from the size 18 that HeavyAttack, Stunned and the evade
            // message set.
            gm.playerDamage.fontSize = 32;

            if (currentHealth <= maxHealth/4 && enemyEnragedCD == 0)
            {
                StartCoroutine(EnragedState());
            } else if (currentHealth <= maxHealth/2 && enemyHealCD == 0)
            {
                StartCoroutine(HealingState());
            } else if (currentHealth <= maxHealth/3 && heavyAttackCD == 0)
            {
                // Both ends are 8 higher, so minDamage 5 and maxDamage 10 give 13 to 17.
                calculatedDamage = Random.Range(minDamage + 8, maxDamage + 8);
                StartCoroutine(HeavyAttack());
            }
            else
            {
                calculatedDamage = Random.Range(minDamage, maxDamage);
                StartCoroutine(BasicAttack());
            }
            
        } else
        {
            StartCoroutine(Stunned());
        }
    }

    /// <summary>
    /// True answers a taunt with TauntedAttack and false answers with RiposteAttack. No health or
    /// cooldown checks are made.
    /// </summary>
    public void StartCombat(bool taunted)
    {
        if (stunnedTurns == 0)
        {
            if (taunted == true)
            {
                StartCoroutine(TauntedAttack());
            } else
            {
                StartCoroutine(RiposteAttack());
            }
        } else
        {
            StartCoroutine(Stunned());
        }
    }

    /// <summary>
    /// The first wait leaves the player's damage or healing label up for two seconds before it is
    /// hidden.
    /// </summary>
    IEnumerator BasicAttack()
    {
        yield return new WaitForSeconds(2f);

        gm.playerDamage.enabled = false;
        gm.playerHealing.enabled = false;

        if (CheckCritical())
        {
            gm.enemyDamage.color = Color.red;
            // Doubling comes before defense, so a critical more than doubles the damage dealt: a
            // roll of 8 against defValue 5 deals 3, or 11 on a critical.
            calculatedDamage *= 2;
        }

        animator.SetTrigger("skill_1");

        calculatedDamage -= ps.defValue;
        CheckEnemyDamage();

        gm.enemyDamage.text = calculatedDamage.ToString();
        gm.enemyDamage.enabled = true;

        // Health is not clamped here, and the outcome comes from gm.Lose after the second wait.
        ps.currentHealth -= calculatedDamage;

        ogreAS.PlayOneShot(atkClip);

        yield return new WaitForSeconds(2f);

        if (gm.Lose())
        {
            ps.animator.SetTrigger("hit_2");
            ps.animator.SetTrigger("death");

            gm.losePanel.SetActive(true);
        }
        else
        {
            gm.enemyDamage.enabled = false;

            // Showing the combat tab, hiding the enemy tab and calling ps.EndOfCombat hands the
            // turn back, as the other actions do when the fight goes on.
            gm.combatTab.SetActive(true);
            gm.enemyTab.SetActive(false);
            ps.EndOfCombat();
        }


    }

    /// <summary>
    /// Besides dealing damage, this shows a red "SMASH!" on the player damage label for the turn.
    /// </summary>
    IEnumerator HeavyAttack()
    {
        yield return new WaitForSeconds(2f);

        gm.playerHealing.enabled = false;

        gm.playerDamage.color = Color.red;
        gm.playerDamage.fontSize = 18;
        gm.playerDamage.text = "SMASH!";
        gm.playerDamage.enabled = true;

        if (CheckCritical())
        {
            calculatedDamage *= 2;
        }

        animator.SetTrigger("skill_2");

        gm.enemyDamage.color = Color.red;
        calculatedDamage -= ps.defValue;
        CheckEnemyDamage();

        gm.enemyDamage.text = calculatedDamage.ToString();
        gm.enemyDamage.enabled = true;

        ps.currentHealth -= calculatedDamage;

        yield return new WaitForSeconds(2f);

        if (gm.Lose())
        {
            ps.animator.SetTrigger("hit_2");
            ps.animator.SetTrigger("death");
            gm.losePanel.SetActive(true);
        }
        else
        {
            gm.playerDamage.enabled = false;
            gm.enemyDamage.enabled = false;

            gm.combatTab.SetActive(true);
            gm.enemyTab.SetActive(false);

            // The cooldown is set only on the branch where the player survives.
            heavyAttackCD = 6;

            ps.EndOfCombat();
        }


    }

    /// <summary>
    /// Defense counts one and a half times plus 2 here: a roll of 10 against defValue 4 loses 4 and
    /// then 4 more, dealing 2. If the player survives and the enemy does not evade, the player
    /// strikes back for their own roll plus a third of the damage just taken.
    /// </summary>
    IEnumerator TauntedAttack()
    {
        calculatedDamage = Random.Range(minDamage, maxDamage);

        yield return new WaitForSeconds(2f);
        gm.playerHealing.enabled = false;

        if (CheckCritical())
        {
            calculatedDamage *= 2;
        }

        animator.SetTrigger("skill_2");

        calculatedDamage -= ((ps.defValue/2) + 2);
        calculatedDamage -= ps.defValue;

        CheckEnemyDamage();

        gm.enemyDamage.color = Color.grey;
        gm.enemyDamage.text = calculatedDamage.ToString();
        gm.enemyDamage.enabled = true;

        ps.currentHealth -= calculatedDamage;

        ogreAS.PlayOneShot(atkClip);

        yield return new WaitForSeconds(2f);

        if (gm.Lose())
        {
            ps.animator.SetTrigger("hit_2");
            ps.animator.SetTrigger("death");
            gm.losePanel.SetActive(true);
        }
        else
        {
            gm.enemyDamage.enabled = false;

            if (CheckEvade())
            {
                gm.playerDamage.text = "Evaded!";
                gm.playerDamage.fontSize = 18;
                gm.playerDamage.color = Color.grey;
                gm.playerDamage.enabled = true;

                ogreAS.PlayOneShot(evadeClip);
            }
            else
            {
                ogreAS.PlayOneShot(patkClip);

                ps.calculatedDamage = Random.Range(ps.minDamage, ps.maxDamage); //Player
                // This is integer division on the floored damage: taking 2 adds 0, and taking 9
                // adds 3.
                ps.calculatedDamage += calculatedDamage / 3;

                if (ps.playerCritical())
                {
                    ps.calculatedDamage *= 2;
                    gm.playerDamage.color = Color.red;
                }

                ps.animator.SetTrigger("skill_3");

                // Floored at zero like any hit, so enemy defense above it does no damage.
                ps.calculatedDamage -= defValue;
                ps.CheckDamage();

                gm.playerDamage.text = ps.calculatedDamage.ToString();
                gm.playerDamage.enabled = true;

                currentHealth -= ps.calculatedDamage;
            }
            // Win is checked even after an evade, when enemy health has not changed this turn.
            yield return new WaitForSeconds(2f);

            if (gm.Win())
            {
                animator.SetTrigger("hit_2");
                animator.SetTrigger("death");

                // The build index picks the ending: 4 goes on with the level without a win panel,
                // 5 is the last fight, and any other index shows the next-level buttons.
                int level = SceneManager.GetActiveScene().buildIndex;

                // Writes the player's stat gains from saved values, then hides the combat UI and lets
                // the exploration go on, as PlayerScript.enemyDeath does.
                if (level == 4)
                {
                    ps.minDamage = PlayerPrefs.GetInt("MinDamage");
                    ps.maxDamage = PlayerPrefs.GetInt("MaxDamage");
                    ps.defValue = PlayerPrefs.GetInt("DefenseValue");

                    PlayerPrefs.SetInt("CurrentHealth", ps.currentHealth + 10);
                    PlayerPrefs.SetInt("MinDamage", ps.minDamage + 2);
                    PlayerPrefs.SetInt("MaxDamage", ps.maxDamage + 2);
                    PlayerPrefs.SetInt("DefenseValue", ps.defValue + 1);

                    gm.dankBar.SetActive(false);
                    gm.playerDamage.enabled = false;
                    gm.enemyTab.SetActive(false);

                    gm.playerHealth.enabled = false;
                    gm.enemyHealth.enabled = false;

                    ps.isCombat = false;

                    gm.combatTab.SetActive(false);

                    AchievementScript.UnlockAchievement("ACHIEVEMENT_ID_FIRST_BLOOD");
                }

                else if (level != 5)
                {
                    // These are the same gains as the level 4 case. With saved MinDamage 6,
                    // ps.minDamage becomes 6 and 8 is saved.
                    ps.minDamage = PlayerPrefs.GetInt("MinDamage");
                    ps.maxDamage = PlayerPrefs.GetInt("MaxDamage");
                    ps.defValue = PlayerPrefs.GetInt("DefenseValue");

                    PlayerPrefs.SetInt("CurrentHealth", ps.currentHealth + 10);
                    PlayerPrefs.SetInt("MinDamage", ps.minDamage + 2);
                    PlayerPrefs.SetInt("MaxDamage", ps.maxDamage + 2);
                    PlayerPrefs.SetInt("DefenseValue", ps.defValue + 1);


                    gm.winPanel.SetActive(true);
                    gm.nextLevelButtons.SetActive(true);

                    if (level == 3)
                    {
                        AchievementScript.UnlockAchievement("ACHIEVEMENT_ID_SWAMP_FEVER");
                    } else if (level == 2)
                    {
                        AchievementScript.UnlockAchievement("ACHIEVEMENT_ID_GOBLIN_SLAYER");
                    }
                }
                else if (level == 5)
                {
                    // The final index saves no stat gains and offers the quit buttons instead of a
                    // next level.
                    gm.winPanel.SetActive(true);
                    gm.QuitGameButtons.SetActive(true);

                    AchievementScript.UnlockAchievement("ACHIEVEMENT_ID_GAME_FINISHED");
                }

            }
            else
            {
                // The fight goes on, so this hides the counter-attack number and hands the turn
                // back.
                gm.playerDamage.enabled = false;
                gm.combatTab.SetActive(true);
                gm.enemyTab.SetActive(false);
                ps.EndOfCombat();
            }
        }


    }

    /// <summary>
    /// The roll is doubled, and a critical doubles it again before defense: a roll of 6 becomes 12,
    /// or 24, less defValue.
    /// </summary>
    IEnumerator RiposteAttack()
    {
        yield return new WaitForSeconds(2f);

        gm.playerHealing.enabled = false;


        calculatedDamage = Random.Range(minDamage, maxDamage);
        calculatedDamage *= 2;

        if (CheckCritical())
        {
            calculatedDamage *= 2;
        }

        animator.SetTrigger("skill_2");

        gm.enemyDamage.color = Color.red;
        calculatedDamage -= ps.defValue;
        CheckEnemyDamage();

        gm.enemyDamage.text = calculatedDamage.ToString();
        gm.enemyDamage.enabled = true;

        ps.currentHealth -= calculatedDamage;

        ogreAS.PlayOneShot(atkClip);

        yield return new WaitForSeconds(2f);

        if (gm.Lose())
        {
            ps.animator.SetTrigger("hit_2");
            ps.animator.SetTrigger("death");
            gm.losePanel.SetActive(true);
        }
        else
        {
            gm.enemyDamage.enabled = false;

            gm.combatTab.SetActive(true);
            gm.enemyTab.SetActive(false);
            ps.EndOfCombat();
        }


    }

    IEnumerator HealingState()
    {
        yield return new WaitForSeconds(2f);

        gm.playerHealing.enabled = false;

        // Because the upper bound is excluded, the heal is from minHeal up to maxHeal - 1.
        int heal = Random.Range(minHeal, maxHeal);

        animator.SetTrigger("idle_2");
        gm.playerDamage.enabled = false;

        gm.enemyHealing.text = heal.ToString();

        gm.enemyHealing.enabled = true;

        currentHealth += heal;

        yield return new WaitForSeconds(2f);

        gm.enemyHealing.enabled = false;

        enemyHealCD = 7;

        gm.combatTab.SetActive(true);
        gm.enemyTab.SetActive(false);
        ps.EndOfCombat();
    }

    /// <summary>
    /// The raised damage, defense and heal ranges stay for the rest of the fight, since nothing in
    /// this class lowers them. Each later enrage adds the same amounts again.
    /// </summary>
    IEnumerator EnragedState()
    {
        yield return new WaitForSeconds(2f);
        gm.playerHealing.enabled = false;
        gm.playerDamage.enabled = false;

        gm.enemyHealing.text = "Enraged!";
        gm.enemyHealing.fontSize = 18;
        gm.enemyHealing.color = Color.red;
        gm.enemyHealing.enabled = true;
        animator.SetTrigger("idle_2");

        minDamage += 3;
        maxDamage += 4;
        defValue += 5;
        minHeal += 8;
        maxHeal += 13;

        yield return new WaitForSeconds(2f);

        gm.enemyHealing.enabled = false;

        enemyEnraged += 4;
        enemyEnragedCD = 9;
        enemyEnragedBool = true;

        gm.combatTab.SetActive(true);
        gm.enemyTab.SetActive(false);
        ps.EndOfCombat();
    }

    /// <summary>
    /// The enemy skips its action and only shows "Stunned!" in yellow.
    /// </summary>
    IEnumerator Stunned()
    {
        yield return new WaitForSeconds(2f);
        gm.playerHealing.enabled = false;

        gm.playerDamage.enabled = true;
        gm.playerDamage.fontSize = 18;
        gm.playerDamage.text = "Stunned!";
        gm.playerDamage.color = Color.yellow;

        yield return new WaitForSeconds(2f);

        gm.playerDamage.enabled = false;
        gm.combatTab.SetActive(true);
        gm.enemyTab.SetActive(false);
        ps.EndOfCombat();
    }


    /// <summary>
    /// This runs only after defense is subtracted, so a blow against high defense deals 0 rather
    /// than healing the player.
    /// </summary>
    void CheckEnemyDamage()
    {
        if (calculatedDamage < 0)
        {
            calculatedDamage = 0;
        }
    }

}
