using System;
using System.Collections;
using System.Collections.Generic;
using TouchScript.Gestures;
using TouchScript.Gestures.TransformGestures;
using UnityEngine;

// This class serves as the player and chest interaction.


public class TapScriptChest : MonoBehaviour
{
    // first declaring a bunch of variables
    public GameObject player;
    private PlayerScript ps;
    public int playerState;
    public bool clicked;
    public Animator animator;
    // This setup for changing the animation states came from this unity forum
    //https://answers.unity.com/questions/570922/change-animation-states-with-c-script.html
    

    // defining ps and player state
    void Start()
    {
        ps = player.GetComponent<PlayerScript>();
        playerState = 0;
        animator = GetComponent<Animator>();

        // the chest has a chance of generating on the scene at the beginning, because there is a random integer that will decide whether the chest will be destroyed or not
        int spawnChance = UnityEngine.Random.Range(1, 100);
        // Random.Range with ints excludes the upper bound, so rolls run 1..99. Rolls 1..34 remove
        // the chest, so it stays about 65 times in 99.
        if (spawnChance < 35)
        {
            Destroy(gameObject);
        }
    }

    private void OnEnable()
    {
        // This pairs with the unsubscribe in OnDisable, so re-enabling never adds a second
        // handler.
        GetComponent<TapGesture>().Tapped += tappedHandler;
        // "Clicked" is a boolean to turn OFF the ability for the chest to increase player stats multiple times in one battle
    }

    // when the chest is tapped...
    void tappedHandler(object sender, System.EventArgs e)
    {
        // The object lives for 1.5 s after the first tap. This flag stops further taps in that
        // window from adding stats again.
        if (clicked == false)
        {
            // the chest's animation state is changed and it can no longer be tapped
            animator.SetInteger("state", 1);
            clicked = true;

            //variables that will change with the increase of the stats for the player are created
            int tempmaxhealth = PlayerPrefs.GetInt("MaxHealth") + 5;
            // GetInt returns 0 for a missing key, so with no saved stats the first chest gives
            // MaxHealth 5 and MinDamage 1. Both health values rise by 5, so current health moves
            // in step with max.
            int tempcurrenthealth = PlayerPrefs.GetInt("CurrentHealth") + 5;
            int tempmindamage = PlayerPrefs.GetInt("MinDamage") + 1;
            int tempmaxdamage = PlayerPrefs.GetInt("MaxDamage") + 1;
            int tempdef = PlayerPrefs.GetInt("DefenseValue") + 1;

            //the player's stats are updated to the new stats
            PlayerPrefs.SetInt("CurrentHealth", tempcurrenthealth);
            // These values are saved in PlayerPrefs, so each opened chest adds to the stats for
            // later battles too.
            PlayerPrefs.SetInt("MinDamage", tempmindamage);
            PlayerPrefs.SetInt("MaxDamage", tempmaxdamage);
            PlayerPrefs.SetInt("DefenseValue", tempdef);
            PlayerPrefs.SetInt("MaxHealth", tempmaxhealth);

            Debug.Log("chest");

            // after a delay of 1.5 seconds, the chest is destroyed
            StartCoroutine(destroyChest());

        }
       
    }

    // easy way to remove the chest from the scene in a couple seconds
    private IEnumerator destroyChest()
    {
        // The wait lets the opening animation set just above play before the chest disappears.
        yield return new WaitForSeconds(1.5f);
        Destroy(this.gameObject);
    }

    private void OnDisable()
    {
        // when the chest is disabled, the tapped handler is removed
        GetComponent<TapGesture>().Tapped -= tappedHandler;
    }

   

}
