/*
 * Turns Google Play Games on as the Social platform when the component starts and then signs in
 * the local user. The static methods report an achievement as complete or open the achievements
 * screen, and they ignore the result.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class AchievementScript : MonoBehaviour {

    void Start()
    {
        PlayGamesPlatform.Activate();

        SignIn();
    }

    void SignIn() {
        // The callback logs the same message whether sign-in succeeded or failed.
        Social.localUser.Authenticate(success =>
        {
            Debug.Log("CONNECTED BITCH");
        });
    }

    public static void UnlockAchievement(string id)
    {
        Debug.Log("Here btw");
        // Progress 100.0 marks the achievement as fully complete, which unlocks it.
        Social.ReportProgress(id, 100.0, success =>
        {
        });
    }

    public static void ShowAchievementUI()
    {
        Debug.Log("Here btw2");
        Social.ShowAchievementsUI();
    }
}
