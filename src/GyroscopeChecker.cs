/*
 * Colors the gyroscope label every frame from the stored Gyroscope setting: red for 0, green for
 * 1, and no change for any other value. If the key is missing it reads as 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class GyroscopeChecker : MonoBehaviour {

    public Text gyroText;

    void Update () {
        int gyro = PlayerPrefs.GetInt("Gyroscope");
        if (gyro == 0)
        {
            gyroText.color = new Color32(255, 0, 0, 255);
        }
        if (gyro == 1)
        {
            gyroText.color = new Color32(0, 255, 0, 255);
        }
    }
}
