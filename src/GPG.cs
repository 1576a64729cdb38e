/*
 * Activates Google Play Games as the Social platform on start; Leader signs in, reports the stored
 * best score and then opens the leaderboard.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class GPG : MonoBehaviour {

	// Use this for initialization
	void Start () {
        PlayGamesPlatform.Activate();
        
    }

    public void Leader()
    {
        // Each step runs only if the previous callback reports success.
        Social.localUser.Authenticate(success => {
            if (success)
            {
                Social.ReportScore(PlayerPrefs.GetInt("maxScore"), "LEADERBOARD_ID_PLACEHOLDER", success2 => {
                    if (success2)
                    {
                        Social.ShowLeaderboardUI();
                    }
                });
            }
        });
    }
}
