using UnityEngine;
using UnityEngine.UI;

public class VibrationCheck : MonoBehaviour
{
    //This script will be used to turn on or off vibration of the phone during the game

    //Start is called before the first frame update

    public Button vibCheck;
    public Text vibText;


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // GetInt returns 0 when the key was never saved, so a fresh install shows vibration as
        // off.
        int vibrateCheck = PlayerPrefs.GetInt("Vibration");

        // if vibration is set to 0, make the text colored red
        if (vibrateCheck == 0)
        {
            vibText.color = new Color32(255, 0, 0, 255); //vibText is the "on" or "off" text, so the color will be red if off and green if on
        }
        // if vibration is set to 1, make the text colored green
        if (vibrateCheck == 1)
        {
            vibText.color = new Color32(0, 255, 0, 255);
        }
    }

    public void ToggleVibration()
    {
        // Both checks below use this one read. A switch from 0 to 1 is therefore not undone by the
        // second check in the same call.
        int vibrateCheck = PlayerPrefs.GetInt("Vibration");

        // if vibration is off, turning it on will cause your phone to vibrate once!! This is to give the user
        // a sense of what the vibration is like before they turn it on in game.

        if (vibrateCheck == 0)
        {
            PlayerPrefs.SetInt("Vibration", 1);
            Debug.Log("Vibrated!");
            // The phone only vibrates when switching on, never when switching off.
            Handheld.Vibrate();
        }
        // if vibration is on, then turning it off simply sets the vibration integer back to 0 (off)
        if (vibrateCheck == 1)
        {
            PlayerPrefs.SetInt("Vibration", 0);
        }

        vibrateCheck = PlayerPrefs.GetInt("Vibration"); // checks what value integer has taken on for good measure

    }
}
