/*
 * Turns a tap on a skill button into a player action. While the object is enabled it listens to
 * its TapGesture, and each tap first calls GameManager.Back and then runs the PlayerScript skill
 * that matches this object's tag. Start looks up the PlayerScript and GameManager references once,
 * and the handler shares them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TouchScript.Gestures;

public class LongPress : MonoBehaviour
{
    public GameObject childObj;
    public GameObject player;
    public GameObject gameManager;

    PlayerScript ps;
    GameManager gm;

    private void Start()
    {
        // The manager is found by the "Manager" tag, which replaces any value set in the
        // Inspector, while player has to be assigned there.
        gameManager = GameObject.FindGameObjectWithTag("Manager");
        childObj = gameObject.transform.GetChild(0).gameObject;
        ps = player.GetComponent<PlayerScript>();
        gm = gameManager.GetComponent<GameManager>();
    }

    void Update()
    {
        
    }

    private void OnEnable()
    {
        // Each enable adds the handler and OnDisable removes it again, so re-enabling the button
        // does not stack a second subscription.
        GetComponent<TouchScript.Gestures.TapGesture>().Tapped += tappedHandler;
    }

    /// <summary>
    /// Back runs on every tap, even when the tag matches none of the seven skills, and in that case
    /// nothing else happens.
    /// </summary>
    private void tappedHandler(object sender, System.EventArgs e)
    {
        gm.Back();

        if (gameObject.tag == "BasicAttack")
        {
            ps.BasicAttack();
        }
        else if (gameObject.tag == "ShieldBash")
        {
            ps.ShieldBash();
        }
        else if (gameObject.tag == "Taunt")
        {
            ps.Taunt();
        }
        else if (gameObject.tag == "Riposte")
        {
            ps.Riposte();
        }
        else if (gameObject.tag == "Heal")
        {
            ps.Heal();
        }
        else if (gameObject.tag == "Buff")
        {
            ps.Buff();
        }
        else if (gameObject.tag == "Ultimate")
        {
            ps.Ultimate();
        }
    }

    private void releaseHandler(object sender, System.EventArgs e)
    {
    }

    private void LongPressHandler(object sender, System.EventArgs e)
    {
    }

    private void OnDisable()
    {
        GetComponent<TouchScript.Gestures.TapGesture>().Tapped -= tappedHandler;
    }
}
