/*
 * Tints the skill buttons every frame to show whether their cooldowns are running. It reads the
 * cooldown counters from the PlayerScript on the assigned player. A nonzero counter gives the
 * button the faded cdColor, and zero gives the opaque outofCDColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonCooldownScript : MonoBehaviour {

    public Button stunButton;
    public Button tauntButton;
    public Button riposteButton;
    public Button healButton;
    public Button buffButton;
    public Button ultimateButton;

    private PlayerScript ps;

    public GameObject player;
    /// <summary>
    /// This is the same orange as outofCDColor but with alpha 90 out of 255, so a button on
    /// cooldown looks see-through.
    /// </summary>
    public Color32 cdColor = new Color32(255, 185, 0, 90);
    public Color32 outofCDColor = new Color32(255, 185, 0, 255);


    void Start () {
        // The player must have a PlayerScript, or every Update fails when it reads ps.
        ps = player.GetComponent<PlayerScript>();
	}
	
	void Update () {
		// Any nonzero value counts as on cooldown, including a negative one.
		if (ps.stunCD != 0)
        {
            stunButton.image.color = cdColor;
        } else
        {
            stunButton.image.color = outofCDColor;
        }

        if (ps.tauntCD != 0)
        {
            tauntButton.image.color = cdColor;
        }
        else
        {
            tauntButton.image.color = outofCDColor;
        }

        if (ps.riposteCD != 0)
        {
            riposteButton.image.color = cdColor;
        }
        else
        {
            riposteButton.image.color = outofCDColor;
        }

        if (ps.healCD != 0)
        {
            healButton.image.color = cdColor;
        }
        else
        {
            healButton.image.color = outofCDColor;
        }

        if (ps.buffCD != 0)
        {
            buffButton.image.color = cdColor;
        }
        else
        {
            buffButton.image.color = outofCDColor;
        }
    }
}
