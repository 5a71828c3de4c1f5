using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

[System.Serializable]
public class PlayerScript : MonoBehaviour
{
    public int maxHealth; // base max health value
    public int currentHealth;  // does your cur health
    public int minDamage; // attack and heal values, enemy damage stat will be the same
    public int maxDamage;
    public int minHeal;
    public int maxHeal;
    public int defValue; // defence value(player and enemy)

    public int enemyHP;

    // variables for things like cooldowns, amount of turns taken, stats stuff to display to the player
    public int stunCD;
    public int tauntCD;
    public int riposteCD;
    public int healCD;
    public int buffCD;
    public int ultiCD;

    public int buffed; // turns of the buff remaining
    public int turns; // total turns taken in game
    public bool buffedBool; // if buff active or not
    public bool inCombat;
    public int calculatedDamage; // How much damage the player dealt
    public bool enemyEvaded; // if the player hit evaded or not
    public bool enemyCritical;
    public bool isCombat;
    // game object references to main functions, combat functions,
    // read states of the other scripts, or grab the amount of turns in the game

    public GameObject enemy;
    public GameObject gameManager;
    OrgeScript os; // grab the next enemy type game object
    GameManager gm; // grab the game manager from the current scene

    public AudioClip evadeClip;
    public AudioClip patkClip;
    public AudioClip tauntClip;
    public AudioClip healClip;
    public AudioClip dankBurstClip;
    public AudioSource playerAS;

    public Slider dankBar;
    public GameObject pauseButton;
    public int buildIndex;
    public int loadedBI;

    private float lowPassFilterFactor;
    private Vector3 lowPassValue;
    private Gyroscope gyro;
    public float nextShake;
    public float shakeRate = 1.0f;
    public Animator animator;
    private float walkStartTime;
    private float accelerometerUpdateInterval = 1.0f / 60.0f;
    private float lowPassKernelWidthInSeconds = 1.0f;
    private float shakeDetectionThreshold = 2.0f;



    public void Save() // save game on save button press
    {
        Handheld.Vibrate();
        SaveLoadController.SaveGame(this, os);
        AchievementScript.UnlockAchievement("ACHIEVEMENT_ID_SAVE_GAME");
    }

    private void Start()
    {
        Input.gyro.enabled = true;
        Debug.Log("1");
        pauseButton = GameObject.FindGameObjectWithTag("PauseButton");
        Debug.Log("2");
        buildIndex = SceneManager.GetActiveScene().buildIndex;
        Debug.Log("3");
        Time.timeScale = 1;
        Debug.Log("4");
        AudioListener.pause = false;
        Debug.Log("5");
        if (enemy != null)
        {
            os = enemy.GetComponent<OrgeScript>(); // grab the enemy object from the main scene
        }
        Debug.Log("6");
        if(gameManager != null)
        {
            gm = gameManager.GetComponent<GameManager>(); // grab the game manager from the current scene
        }

        Debug.Log("7");
        turns = 1;
        Debug.Log("8");
        animator = GetComponent<Animator>();
        Debug.Log("9");
        maxHealth = PlayerPrefs.GetInt("MaxHealth"); // grab max health from player prefs
        currentHealth = PlayerPrefs.GetInt("CurrentHealth"); // grab the value saved in playerprefs

        minDamage = PlayerPrefs.GetInt("MinDamage");
        maxDamage = PlayerPrefs.GetInt("MaxDamage");
        minHeal = PlayerPrefs.GetInt("MinHeal");
        maxHeal = PlayerPrefs.GetInt("MaxHeal");
        defValue = PlayerPrefs.GetInt("DefenseValue");
        Debug.Log("10");

        // Filter factor = 1/60 / 1.0 ≈ 0.0167, so the low-pass value follows about one sixtieth of
        // each new reading per frame, which tracks slow tilt and leaves sudden shakes in the
        // delta.
        lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
        Debug.Log("12");
        // The threshold is squared once so it can be compared with sqrMagnitude without a square
        // root: 2.0 becomes 4.0. Start must run this only once.
        shakeDetectionThreshold *= shakeDetectionThreshold;
        Debug.Log("13");
        lowPassValue = Input.acceleration;
        Debug.Log("14");
        inCombat = false;

        Debug.Log("15");
        // A new game's first level overwrites the stats just read from PlayerPrefs with fixed
        // starting values and stores them back, so later levels read them as the carried-over base.
        if (LevelTransition.isNewGame && buildIndex == 1) // if a new game is being worked
        {
            maxHealth = 65;
            minDamage = 6;
            maxDamage = 8;
            minHeal = 13;
            maxHeal = 15;
            defValue = 2;

            currentHealth = maxHealth; // set your hp to max

            inCombat = false;

            PlayerPrefs.SetInt("CurrentHealth", currentHealth);
            PlayerPrefs.SetInt("MaxHealth", maxHealth);

            PlayerPrefs.SetInt("MinDamage", minDamage);
            PlayerPrefs.SetInt("MaxDamage", maxDamage);
            PlayerPrefs.SetInt("MinHeal", minHeal);
            PlayerPrefs.SetInt("MaxHeal", maxHeal);
            PlayerPrefs.SetInt("DefenseValue", defValue);
        }

        Debug.Log("17");
        // A loaded game replaces the PlayerPrefs stats with the ones from the save file.
        if (LevelTransition.isNewGame == false) // if this is a loaded game
        {
            Debug.Log("Loading Game Data Files from PS");
            LoadingGame(); // load the game data
        }
        Debug.Log("18");

    }

    public void LoadingGame() // load the game data
    {
        if (gm == null)
        {
            Debug.Log("GM MISSING");
        } else
        {
            Debug.Log("GM Loaded");
            gm = gameManager.GetComponent<GameManager>(); // grab the game manager from the current scene
        }

        // This check tests gm, not os, so os is reassigned whenever the game manager exists.
        if(gm == null) 
        { 
            Debug.Log("OS MISSING");
        } else
        {
            os = enemy.GetComponent<OrgeScript>(); // grab the enemy object from the main scene
        }
        
        animator = GetComponent<Animator>();
        int[] savedStats = SaveLoadController.LoadPlayer(); // grab the current stats to save and load

        // The indexes follow the layout built in the GameData constructor, and both must change
        // together.
        maxHealth = savedStats[0];
        Debug.Log(savedStats[0] + "MaxHealthLoaded");
        currentHealth = savedStats[1];
        Debug.Log(savedStats[1] + "CurrentHealthLoaded");

        minDamage = savedStats[2];
        maxDamage = savedStats[3];
        minHeal = savedStats[4];
        maxHeal = savedStats[5];
        defValue = savedStats[6];

        enemyHP = savedStats[7];

        stunCD = savedStats[8]; // load the cds of the combat abilities
        tauntCD = savedStats[9];
        riposteCD = savedStats[10];
        healCD = savedStats[11];
        buffCD = savedStats[12];
        ultiCD = savedStats[13];

        buffed = savedStats[14]; // load the current amount of turns buffed for, turns played, and the build index

        turns = savedStats[15];
        loadedBI = savedStats[17];

         // os and gm are used here without a null check, so loading needs both the enemy and
         // gameManager references set.
         gm.playerHealth.text = currentHealth.ToString() + "/" + maxHealth.ToString();
        gm.enemyHealth.text = os.currentHealth + "/" + os.maxHealth;

        if (savedStats[18] == 1)
        {
            buffedBool = true;
        }
        else
        {
            buffedBool = false;
        }

        if (savedStats[19] == 1)
        {
            inCombat = true;
        }
        else
        {
            inCombat = false;
        }

        if (savedStats[20] == 1)
        {
            isCombat = true;
        }
        else
        {
            isCombat = false;
        }

        // Enemy stats are restored only when the save came from the scene now loaded. Otherwise
        // the ogre keeps its scene defaults and only enemyHP (index 7) is taken from the file.
        if (loadedBI == SceneManager.GetActiveScene().buildIndex) // if load same level save stats
        {
            os.currentHealth = savedStats[21];
            os.minDamage = savedStats[22];
            os.maxDamage = savedStats[23];
            os.defValue = savedStats[24];
            os.minHeal = savedStats[25];
            os.maxHeal = savedStats[26];
            os.stunnedTurns = savedStats[27];
            os.enemyHealCD = savedStats[28];
            os.enemyEnraged = savedStats[29];
            os.enemyEnragedCD = savedStats[30];
            os.heavyAttackCD = savedStats[31];
            if (savedStats[32] == 1)
            {
                os.enemyEnragedBool = true;
            } else
            {
                os.enemyEnragedBool = false;
            }
        }
    }

    public void BasicAttack() // basic attack, can not miss, base damage
    {
        inCombat = true;
        gm.combatTab.SetActive(false);
        gm.enemyTab.SetActive(true);

        // A stunned ogre cannot evade, so the hit always lands while stunnedTurns is above zero.
        if(os.stunnedTurns == 0)
        {
            enemyEvaded = os.CheckEvade();
        } else
        {
            enemyEvaded = false;
        }

        if (enemyEvaded == true) // if the enemy evaded the attack
        {
            gm.playerDamage.text = "Evaded!";
            gm.playerDamage.color = Color.grey;
            gm.playerDamage.fontSize = 18;
            playerAS.PlayOneShot(evadeClip);
        } else
        {
            playerAS.PlayOneShot(patkClip);
            // Random.Range with int arguments never returns the upper bound, so with 6 and 8 the
            // damage is 6 or 7, never 8.
            calculatedDamage = UnityEngine.Random.Range(minDamage, maxDamage);
            if (playerCritical() == true)
            {
                gm.playerDamage.color = Color.red;
                calculatedDamage *= 2;
            }
            animator.SetTrigger("skill_1");
            // Defence is taken off after the crit doubling. Example: roll 7, crit makes 14, minus
            // defence 2 gives 12.
            calculatedDamage -= os.defValue;
            // Clamps negative damage to 0 so a high defence never heals the ogre.
            CheckDamage();
            gm.playerDamage.text = calculatedDamage.ToString();
            os.currentHealth -= calculatedDamage;
        }

        gm.playerDamage.enabled = true;

        if (gm.Win() == true) // if the player killed the orge
        {
            StartCoroutine(enemyDeath());
        }
        else
        {
            os.StartCombat(); // orge attacks back
        }
    }

    public void ShieldBash() // next cast attack that may stun the orge, cd
    {
        if (stunCD == 0)
        {
            inCombat = true;
            gm.combatTab.SetActive(false);
            gm.enemyTab.SetActive(true);

            if (os.stunnedTurns == 0)
            {
                enemyEvaded = os.CheckEvade();
            }
            else
            {
                enemyEvaded = false;
            }

            if (enemyEvaded == true) // if the enemy evaded the attack
            {
                gm.playerDamage.fontSize = 18;
                gm.playerDamage.text = "Evaded!";
                gm.playerDamage.color = Color.grey;
                gm.playerDamage.enabled = true;
                playerAS.PlayOneShot(evadeClip);
            } else
            {
                playerAS.PlayOneShot(patkClip);
                // Half-damage range uses integer division: with 6 and 8 it becomes Range(3, 4),
                // which always gives 3.
                calculatedDamage = UnityEngine.Random.Range(minDamage / 2, maxDamage / 2);
                if (playerCritical() == true)
                {
                    gm.playerDamage.color = Color.red;
                    calculatedDamage *= 2;
                }
                animator.SetTrigger("skill_2");
                calculatedDamage -= os.defValue;
                CheckDamage();
                gm.playerDamage.text = calculatedDamage.ToString();
                os.currentHealth -= calculatedDamage;
                gm.playerDamage.enabled = true;
                os.CheckedStun();
            }

            if (gm.Win() == true) // if the orge is killed
            {
                StartCoroutine(enemyDeath());
            }
            else
            {
                os.StartCombat(); // orge attacks
            }
            // The cooldown starts whether the bash hit or was evaded. EndOfCombat takes one off
            // each turn, so it is usable again after 4 turns.
            stunCD = 4; // start the cd
        }
        else
        {
            gm.cdText.text = "Shield Bash is still on cooldown. Turns remaining: " + stunCD.ToString();
            gm.cdText.enabled = true;
            StartCoroutine(cdTextClose());
        }
    }

    public void Taunt() // taunts the orge to increase debuffs on it
    {
        if (tauntCD == 0)
        {
            inCombat = true;
            playerAS.PlayOneShot(tauntClip);
            gm.combatTab.SetActive(false);
            gm.enemyTab.SetActive(true);

            gm.playerHealing.text = "*Taunt*";
            gm.playerHealing.color = Color.grey;
            gm.playerHealing.fontSize = 18;

            gm.playerHealing.enabled = true; // enable player healing as a debuff
            tauntCD = 6;
            animator.SetTrigger("idle_2");
            // This overload of StartCombat is given true for taunt. Other attacks call it with no
            // argument.
            os.StartCombat(true); // orge attacks with taunt added
        }
        else
        {
            gm.cdText.text = "Taunt is still on cooldown. Turns remaining: " + tauntCD.ToString();
            gm.cdText.enabled = true;
            StartCoroutine(cdTextClose());
        }
    }

    public void Riposte() // restart combat, start of combat, move
    {
        if (riposteCD == 0)
        {
            inCombat = true;
            gm.combatTab.SetActive(false);
            gm.enemyTab.SetActive(true);

            gm.playerHealing.text = "*Riposte*";
            gm.playerHealing.color = Color.cyan;
            gm.playerHealing.fontSize = 18;

            gm.playerHealing.enabled = true;
            riposteCD = 4;
            // The rest of the riposte happens in the coroutine after a delay, so the ogre's turn
            // is started from there and not here.
            StartCoroutine(RiposteAttack());

            
        }
        else
        {
            gm.cdText.text = "Riposte is still on cooldown. Turns remaining: " + riposteCD.ToString();
            gm.cdText.enabled = true;
            StartCoroutine(cdTextClose());
        }
    }




    public void Heal() // player heal with bandage up, no enemy attack, heal lowish, cd
    {
        if (healCD == 0)
        {
            inCombat = true;
            gm.combatTab.SetActive(false);
            gm.enemyTab.SetActive(true);

            calculatedDamage = UnityEngine.Random.Range(minHeal, maxHeal);
            gm.playerHealing.text = calculatedDamage.ToString();
            gm.playerHealing.enabled = true;
            // Healing may go past maxHealth for a moment. Update clamps it on the next frame.
            currentHealth += calculatedDamage;

            healCD = 6;
            animator.SetTrigger("idle_2");
            os.StartCombat();
            playerAS.PlayOneShot(healClip);
        }
        else
        {
            gm.cdText.text = "Bandage Up is still on cooldown. Turns remaining: " + healCD.ToString();
            gm.cdText.enabled = true;
            StartCoroutine(cdTextClose());
        }
    }

    public void Buff() // buff player/reduce ongoing debuff, cd
    {
        if (buffCD == 0)
        {
            inCombat = true;
            gm.combatTab.SetActive(false);
            gm.enemyTab.SetActive(true);

            gm.playerHealing.text = "BUFF!";
            gm.playerHealing.color = Color.yellow;
            gm.playerHealing.fontSize = 18;

            gm.playerHealing.enabled = true;

            animator.SetTrigger("idle_2");

            // These bonuses are reversed by exactly the same amounts in EndOfCombat when buffed
            // reaches 0. Both sets of numbers must be kept equal or the stats drift.
            minDamage += 2;
            maxDamage += 2;
            defValue += 2;
            minHeal += 5;
            maxHeal += 8;

            buffCD = 6;
            // Recasting the buff before it runs out is not possible, because buffCD (6) is longer
            // than buffed (3).
            buffed = 3;
            buffedBool = true;
            os.StartCombat();
            playerAS.PlayOneShot(healClip);
        }
        else
        {
            gm.cdText.text = "Bufflord is still on cooldown. Turns remaining: " + buffCD.ToString();
            gm.cdText.enabled = true;
            StartCoroutine(cdTextClose());
        }
    }

    public void Ultimate() // ultimate attack that's stronger, available turn 10, 12 turn cd, shake phone to use
    {
        // The turn counter starts at 1 and goes up only in EndOfCombat, so the ultimate unlocks
        // after nine finished turns.
        if (turns >= 10)
        {
            if (ultiCD == 0)
            {
                AchievementScript.UnlockAchievement("ACHIEVEMENT_ID_ULTIMATE");
                gm.combatTab.SetActive(false);
                gm.enemyTab.SetActive(true);
                if (os.stunnedTurns == 0)
                {
                    enemyEvaded = os.CheckEvade();
                }
                else
                {
                    enemyEvaded = false;
                }

                if (enemyEvaded == true) // if the enemy evaded the attack
                {
                    gm.playerDamage.text = "Evaded!";
                    gm.playerDamage.color = Color.grey;
                    gm.playerDamage.fontSize = 18;
                    playerAS.PlayOneShot(evadeClip);
                }
                else
                {
                    calculatedDamage = UnityEngine.Random.Range(minDamage, maxDamage);
                    // 1.5x damage is truncated by the cast: a roll of 7 gives 10.
                    calculatedDamage = (int)(calculatedDamage * 1.5);
                    Debug.Log(calculatedDamage);
                    if (playerCritical() == true)
                    {
                        calculatedDamage *= 2;
                    }
                    animator.SetTrigger("skill_3");
                    gm.playerDamage.color = Color.red;
                    calculatedDamage -= os.defValue;
                    CheckDamage();
                    gm.playerDamage.text = calculatedDamage.ToString();
                    os.currentHealth -= calculatedDamage;
                    gm.playerHealing.text = calculatedDamage.ToString();
                    gm.playerHealing.enabled = true;
                    // The ultimate heals the player by the damage dealt after defence, and Update
                    // clamps the result to maxHealth.
                    currentHealth += calculatedDamage;
                    playerAS.PlayOneShot(dankBurstClip);
                    int v = PlayerPrefs.GetInt("Vibration");
                    if (v == 1)
                    {
                        Handheld.Vibrate();
                    }
                }

                // This is set to 11 and not 12 because EndOfCombat counts it down in the same
                // turn.
                ultiCD = 11;
                gm.playerDamage.enabled = true;

                if (gm.Win() == true) // if the player killed the orge
                {
                    StartCoroutine(enemyDeath());
                }
                else
                {
                    os.StartCombat(); // orge attacks back
                }
            } else
            {
                gm.cdText.text = "Ultimate is still on cooldown. Turns remaining: " + ultiCD.ToString();
                gm.cdText.enabled = true;
                StartCoroutine(cdTextClose());
            }

        } else
        {
            gm.cdText.text = "Can only be played from turn 10. Turns remaining: " + (10 - turns).ToString();
            gm.cdText.enabled = true;
            StartCoroutine(cdTextClose());
        }
    }

    void Update()
    {
        if (isCombat)
        {
            if (turns <= 10)
            {
                // Before turn 10 the bar fills with the turn count: turn 5 gives 0.5. After that
                // it shows ultimate readiness: ultiCD 11 gives -0.1, which the slider clamps.
                dankBar.value = turns / 10.0f;
            } else
            {
                dankBar.value = 1.0f - (ultiCD / 10.0f);
            }
        }
            Vector3 acceleration = Input.acceleration;
            lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
            Vector3 deltaAcceleration = acceleration - lowPassValue;
            
            // A shake fires the ultimate only between turns, and nextShake limits it to once every
            // shakeRate seconds.
            if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold && !inCombat)
            {
                if (Time.time > nextShake)
                {
                    nextShake = Time.time + shakeRate;
                    Ultimate();
                }
        }

        if (!isCombat)
        {



            float x = 0; //used to keep track of the phone's tilt
            x = Input.acceleration.x; //player movement on screen is done using accelerometer input                                          
            Vector3 scale = transform.localScale; //used to scale the player object - currently used to keep the player facing the direction they are moving
            Vector3 velocity2 = Vector3.zero;
            Vector3 pos = Vector3.zero;        

            // A dead zone of ±0.2 on tilt keeps small hand wobble from moving the hero.
            if (x > 0.2f || x < -0.2f) // if the phone is pivoted left or right
            {
                // walkStartTime of 0 means not walking. It is reset in the idle branch below.
                if (walkStartTime == 0)
                {
                    walkStartTime = Time.time; // walk time
                }
                float smoothTime = 0.05f; // how fast they move
                float stepDistance = 0.5f; // how far they step
                // After 2 seconds of continuous tilt the walk becomes a run with a shorter
                // smoothTime.
                if ((Time.time - walkStartTime) > 2.0f) // if run trigger anim to run and increase speed
                {
                    smoothTime = 0.03f;
                    animator.SetTrigger("run");
                } else // else walk
                {
                    animator.SetTrigger("walk");
                }
                if (x < 0 ) // if pivoted left flip to make them go left
                {
                    scale.x = -Math.Abs(scale.x);
                    pos = transform.position + new Vector3(-1.0f * stepDistance, 0, 0);
                }
                else if (x > 0) // else goes they go the other way around
                {
                    scale.x = Math.Abs(scale.x);
                    pos = transform.position + new Vector3(1.0f * stepDistance, 0, 0);
                }

                transform.localScale = new Vector3(scale.x, scale.y, scale.z);
                // velocity2 is a new zero each frame, so SmoothDamp does not carry speed from
                // frame to frame. Each frame moves only part of the 0.5-unit step.
                transform.position = Vector3.SmoothDamp(transform.position, pos, ref velocity2, smoothTime);
                
            }

            // The hero is clamped between x = -9.15 and x = 26, whatever the scene.
            if (transform.position.x <= -9.15f) // keep player movement locked on the current level, left for tutorial
            {
                transform.position = new Vector2(-9.15f, transform.position.y);
            }
            else if(transform.position.x >= 26.0f) // right for level 1
            {
                transform.position = new Vector2(26f, transform.position.y);
            }

            if(x < 0.2f && x > -0.2f) // if player is still, revert to idle anim
            {
                walkStartTime = 0; // reset all movement/walk variables for the player
                animator.ResetTrigger("idle_1");
                animator.ResetTrigger("walk");
                animator.ResetTrigger("run");
                animator.SetTrigger("idle_1");
            }

            int g = PlayerPrefs.GetInt("Gyroscope");
            if (g == 1)
            {
                gyro = Input.gyro;
                gyro.enabled = true;

                // With the gyroscope option on, tipping the phone forward while standing between x
                // = 13 and 15.3 loads the next scene in build order.
                if (gyro.attitude.y >= 0.4)
                {
                    if (transform.position.x >= 13d)
                    {
                        if (transform.position.x <= 15.3)
                        {
                            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
                        }
                    }
                }
            }

            // With the gyroscope option off, a shake between x = 12 and 16.3 does the same. This
            // uses the delta computed above in this frame.
            if (g == 0 && deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold)
            {
                if (transform.position.x >= 12d)
                {
                    if (transform.position.x <= 16.3)
                    {
                        Debug.Log(g);
                        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
                    }
                }

            }
            
        } // this whole part is for the character controller in the overworld

        
        if (os != null) { enemyHP = os.currentHealth; } // keep the current health to save for the enemy

        // This clamp covers the overshoot from Heal and Ultimate.
        if (currentHealth > maxHealth) { currentHealth = maxHealth; } // keep the player from healing past max

        if (gm != null) // update the text for damage and healing and hp
        {
            // This reads os.maxHealth whenever gm exists, so it needs os set as well.
            gm.enemyHealth.text = enemyHP + "/" + os.maxHealth;
            gm.playerHealth.text = currentHealth.ToString() + "/" + maxHealth.ToString();
        }

        if (pauseButton == null) { Debug.Log("Pause Missing"); }
        else
        {
            if (inCombat)
            {
                pauseButton.SetActive(false);
            }
            else if (!inCombat)
            {
                pauseButton.SetActive(true);
            }
        }
    }

    public bool playerCritical() // crit chance 15%
    {
        bool crit;
        // Range(1, 100) gives 1 to 99, so the crit chance is 15 in 99, about 15.2%.
        int critChance = UnityEngine.Random.Range(1, 100);
        Debug.Log(critChance + "Player");
        if (critChance <= 15) { crit = true; } else { crit = false; }
        return crit;
    }


    public void CheckDamage()
    {
        if (calculatedDamage < 0)
        {
            calculatedDamage = 0;
        }
    }

    IEnumerator cdTextClose() // close the text
    {
        yield return new WaitForSeconds(2);

        gm.cdText.enabled = false;
    }

    IEnumerator RiposteAttack() // riposte reset combat, cd, player move
    {
        yield return new WaitForSeconds(2);

        // Same range as the crit roll: 55 in 99, about 55.6%, to hit.
        int chance = UnityEngine.Random.Range(1, 100);

        if (chance <= 55) // 55% chance to hit
        {
            gm.playerHealing.enabled = false;
           
            calculatedDamage = UnityEngine.Random.Range(minDamage, maxDamage);

            gm.playerDamage.color = Color.red;

            // A riposte hit deals double damage, doubled again on a crit, less defence and floored
            // at zero by CheckDamage.
            calculatedDamage *= 2;
            if (playerCritical() == true)
            {
                calculatedDamage *= 2;
            }
            animator.SetTrigger("skill_3");
            calculatedDamage -= os.defValue;
            CheckDamage();
            gm.playerDamage.text = calculatedDamage.ToString();

            os.currentHealth -= calculatedDamage;
            gm.playerDamage.enabled = true;
            playerAS.PlayOneShot(patkClip);
            yield return new WaitForSeconds(2);

            if (gm.Win() == true) // check if player won
            {
                StartCoroutine(enemyDeath());
            }
            else
            {
                gm.playerDamage.enabled = false; // reset combat
                gm.combatTab.SetActive(true);
                gm.enemyTab.SetActive(false);
                // On a hit the ogre gets no turn, and the turn ends here.
                EndOfCombat();
            }
        } else
        {
            gm.playerHealing.text = "Failed!";
            // On a miss the ogre takes its turn.
            os.StartCombat(false);
        }
    }
    IEnumerator enemyDeath() // handle enemy death at the end of a level, mostly tutorial
    {
        
        yield return new WaitForSeconds(2);
        os.animator.SetTrigger("hit_2");
        os.animator.SetTrigger("death");
        int buildIndex = SceneManager.GetActiveScene().buildIndex;
        // Build indexes 4 and 5 are treated as special scenes. Stats for the next level are
        // written to PlayerPrefs with a flat +10 health, +2 damage and +1 defence on top of the
        // stored base. They are read back from PlayerPrefs first, so buff bonuses still active in
        // memory are left out.
        if (buildIndex == 4) // if tutorial is complete
        {
            minDamage = PlayerPrefs.GetInt("MinDamage");
            maxDamage = PlayerPrefs.GetInt("MaxDamage");
            defValue = PlayerPrefs.GetInt("DefenseValue");
            PlayerPrefs.SetInt("CurrentHealth", currentHealth + 10);
            PlayerPrefs.SetInt("MinDamage", minDamage + 2);
            PlayerPrefs.SetInt("MaxDamage", maxDamage + 2);
            PlayerPrefs.SetInt("DefenseValue", defValue + 1);
            gm.dankBar.SetActive(false);
            gm.playerDamage.enabled = false;
            gm.enemyTab.SetActive(false);

            gm.playerHealth.enabled = false;
            gm.playerHealing.enabled = false;
            gm.enemyHealth.enabled = false;
            isCombat = false;

            gm.combatTab.SetActive(false);

            AchievementScript.UnlockAchievement("ACHIEVEMENT_ID_TUTORIAL");
           
        }
        else if (buildIndex == 5) { // if boss is complete
            gm.winPanel.SetActive(true);
            gm.QuitGameButtons.SetActive(true);
            AchievementScript.UnlockAchievement("ACHIEVEMENT_ID_BOSS");
        } else // else if normal orge
        {
            minDamage = PlayerPrefs.GetInt("MinDamage");
            maxDamage = PlayerPrefs.GetInt("MaxDamage");
            defValue = PlayerPrefs.GetInt("DefenseValue");
            PlayerPrefs.SetInt("CurrentHealth", currentHealth + 10);
            PlayerPrefs.SetInt("MinDamage", minDamage + 2);
            PlayerPrefs.SetInt("MaxDamage", maxDamage + 2);
            PlayerPrefs.SetInt("DefenseValue", defValue + 1);
            gm.winPanel.SetActive(true);
            gm.nextLevelButtons.SetActive(true);
            if (buildIndex == 3) {
                AchievementScript.UnlockAchievement("ACHIEVEMENT_ID_LEVEL_3");
            } else if (buildIndex == 1)
            {
                AchievementScript.UnlockAchievement("ACHIEVEMENT_ID_LEVEL_1");
            }
        }

    }

    public void EndOfCombat()
    {
        // This is the only place turns, cooldowns and the buff counters go down. Every action has
        // to reach it once per round.
        turns += 1;
        calculatedDamage = 0;
        os.calculatedDamage = 0;
        gm.enemyDamage.color = Color.white;
        gm.playerDamage.color = Color.white;
        gm.enemyHealing.color = Color.green;
        gm.playerHealing.color = Color.green;
        gm.enemyDamage.fontSize = 32;
        gm.playerDamage.fontSize = 32;
        gm.enemyHealing.fontSize = 32;
        gm.playerHealing.fontSize = 32;

        if (os.stunnedTurns > 0) // limit down to 0 for stun, tuaunt, etc
        {
            os.stunnedTurns -= 1;
        }

        if (os.enemyEnragedCD > 0)
        {
            os.enemyEnragedCD -= 1;
        }

        if (os.enemyHealCD > 0)
        {
            os.enemyHealCD -= 1;
        }

        if (os.enemyEnragedBool == true)
        {
            // The enrage reversal amounts must match what OrgeScript adds. enemyEnraged counts
            // down only while enemyEnragedBool is set.
            os.enemyEnraged -= 1;
            if (os.enemyEnraged == 0)
            {
                os.enemyEnragedBool = false;
                os.minDamage -= 3;
                os.maxDamage -= 4;
                os.defValue -= 5;
                os.minHeal -= 8;
                os.maxHeal -= 13;
            }
        }

        if (os.heavyAttackCD > 0)
        {
            os.heavyAttackCD -= 1;
        }

        if (stunCD > 0)
        {
            stunCD -= 1;
        }

        if (tauntCD > 0)
        {
            tauntCD -= 1;
        }

        if (riposteCD > 0)
        {
            riposteCD -= 1;
        }

        if (healCD > 0)
        {
            healCD -= 1;
        }

        if (buffCD > 0)
        {
            buffCD -= 1;
        }

        if (buffedBool == true) // limit for player buff
        {
            buffed -= 1;
            if (buffed == 0)
            {
                buffedBool = false;
                minDamage -= 2;
                maxDamage -= 2;
                defValue -= 2;
                minHeal -= 5;
                maxHeal -= 8;
            }
        }
        
        if (ultiCD > 0)
        {
            ultiCD -= 1;
        }
        inCombat = false;
    }
}




    public static class SaveLoadController // to save the player data
    {
        public static void SaveGame(PlayerScript player, OrgeScript orge)
        {
            // File.Create overwrites any earlier save, so only one save slot exists.
            FileStream stream = File.Create(Application.persistentDataPath + "/GameData.gd"); // create the next file

            GameData data = new GameData(player, orge);

            BinaryWriter writer = new BinaryWriter(stream);
            // Each stat is written as a 4-byte little-endian int with no header, so a file holds
            // exactly 33 * 4 = 132 bytes.
            foreach (int stat in data.stats)
            {
                writer.Write(stat);
            }
            writer.Flush();
            stream.Close();

            UnityEngine.Debug.Log("Saved!!");

        }

        public static int[] LoadPlayer() // load the player and orge data
        {
            if (File.Exists(Application.persistentDataPath + "/GameData.gd"))
            {
                FileStream stream = File.Open(Application.persistentDataPath + "/GameData.gd", FileMode.Open);

                // Room for 33 ints, indexes 0 to 32, the same size GameData writes. A file shorter
                // than 33 * 4 = 132 bytes is not read, so every stat comes back as zero.
                int[] stats = new int[6 + 27];
                if (stream.Length >= stats.Length * sizeof(int))
                {
                    BinaryReader reader = new BinaryReader(stream);
                    for (int i = 0; i < stats.Length; i++)
                    {
                        stats[i] = reader.ReadInt32();
                    }
                }
                UnityEngine.Debug.Log("Loaded Game");

                stream.Close();
                return stats;
            }
            else
            {
                // With no save file the caller gets 33 zeros, so LoadingGame sets max and current
                // health to 0.
                return new int[6 + 27];
            }

        }
    } // static class for save functions, attached to gamedata to help for saving and loading

[System.Serializable]
public class GameData // to save the existing data into an array for functions outside scripts
{
    public int[] stats;

    public GameData(PlayerScript player, OrgeScript orge)
    {
        // The layout is fixed by index and LoadPlayer reads it back by index. Adding or moving a
        // stat means changing the array size here, in LoadPlayer, and in every savedStats index in
        // LoadingGame.
        stats = new int[6+27];
        stats[0] = player.maxHealth;
        stats[1] = player.currentHealth;
        stats[2] = player.minDamage;
        stats[3] = player.maxDamage;
        stats[4] = player.minHeal;
        stats[5] = player.maxHeal;
        stats[6] = player.defValue;

        stats[7] = player.enemyHP;

        stats[8] = player.stunCD;
        stats[9] = player.tauntCD;
        stats[10] = player.riposteCD;
        stats[11] = player.healCD;
        stats[12] = player.buffCD;
        stats[13] = player.ultiCD;

        stats[14] = player.buffed;
        stats[15] = player.turns;
        // Index 16 is written to the file but LoadingGame never reads it back.
        stats[16] = player.calculatedDamage;
        stats[17] = player.buildIndex;
        if (player.buffedBool)
        {
            stats[18] = 1;
        } else
        {
            stats[18] = 0;
        }
        if (player.inCombat)
        {
            stats[19] = 1;
        }
        else
        {
            stats[19] = 0;
        }

        if (player.isCombat)
        {
            stats[20] = 1;
        }
        else
        {
            stats[20] = 0;
        }

        stats[21] = orge.currentHealth;
        stats[22] = orge.minDamage;
        stats[23] = orge.maxDamage;
        stats[24] = orge.defValue;
        stats[25] = orge.minHeal;
        stats[26] = orge.maxHeal;
        stats[27] = orge.stunnedTurns;
        stats[28] = orge.enemyHealCD;
        stats[29] = orge.enemyEnraged;
        stats[30] = orge.enemyEnragedCD;
        stats[31] = orge.heavyAttackCD;
        if (orge.enemyEnragedBool)
        {
            stats[32] = 1;
        } else
        {
            stats[32] = 0;
        }

    }
}
