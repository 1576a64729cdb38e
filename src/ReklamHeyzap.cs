using UnityEngine;
using Heyzap;

/// <summary>
/// Shows Heyzap's rewarded video. A video watched to the end pays 100 bonus, the price of one unlock.
/// </summary>
public static class ReklamHeyzap {

    public static void RewardGoster()
    {
        HZIncentivizedAd.SetDisplayListener((state, tag) =>
        {
            if (state == "incentivized_result_complete")
            {
                PlayerPrefs.SetInt("bonus", PlayerPrefs.GetInt("bonus") + 100);
                CharManager charManager = Object.FindObjectOfType<CharManager>();
                if (charManager != null)
                {
                    charManager.bonusTextUpdate();
                }
            }
        });
        HZIncentivizedAd.Show();
    }
}
