/*
 * Keeps the most recently started instance in a static property and passes achievement unlocking
 * and the achievements screen on to the static calls in AchievementScript.
 */
using UnityEngine;

public class AchievementManager : MonoBehaviour {
    public static AchievementManager Instance { get; private set; }
    void Start()
    {
        Instance = this;
    }

    public void UnlockFirstAchievement()
    {
        AchievementScript.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
    }

    public void ShowAchievements()
    {
        AchievementScript.ShowAchievementUI();
    }
}
