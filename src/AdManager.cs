/*
 * Keeps the ad-removal purchase in PlayerPrefs and shows ads through Unity Ads: interstitials only
 * when ads are not removed, rewarded videos regardless, with a finished rewarded video crediting
 * the PanicRun screen.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : Singleton<AdManager>
{
    /// <summary>Kept in PlayerPrefs, so the purchase lasts.</summary>
    public bool RemoveAds
    {
        // A missing key reads as 0, so ads show until the purchase sets 1.
        get { return PlayerPrefs.GetInt("RemoveAds") == 1; }
        set
        {
            PlayerPrefs.SetInt("RemoveAds", value ? 1 : 0);
            // Saved at once rather than at exit.
            PlayerPrefs.Save();
        }
    }

    public bool RewardedAvailable
    {
        get { return Advertisement.IsReady("rewardedVideo"); }
    }

    public void ShowInterstitial()
    {
        if (!RemoveAds && Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
        }
    }

    /// <summary>When the ad finishes, the PanicRun screen now shown gets the reward.</summary>
    public void ShowRewardedVideoAd()
    {
        Advertisement.Show("rewardedVideo", new ShowOptions
        {
            resultCallback = result =>
            {
                if (result == ShowResult.Finished)
                {
                    FindObjectOfType<PanicRun>().OnRewardedVideoAdCompleted();
                }
            }
        });
    }
}
