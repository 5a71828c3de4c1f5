/*
 * Watches the player move right. The first time they reach x -2.1, it holds them there and
 * switches the scene into combat: it shows GameManager's combat UI, sets the player's isCombat
 * flag and returns the animator to idle.
 */
using UnityEngine;

public class Exploration2ndScript : MonoBehaviour
{
    GameManager gm;

    public GameObject player;
    PlayerScript ps;

    public bool oneshot;

    public Animator animator;

    void Start()
    {
        // GameManager must be on the same GameObject as this script.
        gm = GetComponent<GameManager>();
        ps = player.GetComponent<PlayerScript>();

        oneshot = false;
        animator = player.GetComponent<Animator>();
    }

    void Update()
    {
        if (oneshot != true) {
            if (player.transform.position.x >= -2.1f)
            {
                // Puts the player back at x -2.1 so they cannot go past it, and sets z to 60.
                player.transform.position = new Vector3(-2.1f, player.transform.position.y, 60);
                gm.combatTab.SetActive(true);
                gm.playerHealth.enabled = true;
                gm.dankBar.SetActive(true);
                ps.isCombat = true;
                // All three movement triggers are cleared before idle_1 is set, so a walk or run
                // trigger already waiting does not fire afterward.
                animator.ResetTrigger("idle_1");
                animator.ResetTrigger("walk");
                animator.ResetTrigger("run");
                animator.SetTrigger("idle_1");
                // With this set, the check above is skipped on every later frame.
                oneshot = true;
            }
        }
    }
}
