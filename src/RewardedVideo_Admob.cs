using System;
using GoogleMobileAds.Api;

using UnityEngine;
using UnityEngine.UI;

public class RewardedVideo_Admob : MonoBehaviour
{
    public static string rewardedVideoID = null;

    private RewardBasedVideoAd rewardBasedVideoAd;
    public static bool rewardBasedEventHandlersSet;
    /*Get Instance for DontDestroyOnLoad*/
    public static RewardedVideo_Admob instance;


    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        rewardBasedVideoAd = RewardBasedVideoAd.Instance;
        // The flag is static, so handlers attach to the shared RewardBasedVideoAd.Instance only
        // once, even if another copy starts later; a second subscription would grant each reward
        // twice.
        if (!rewardBasedEventHandlersSet)
        {
            rewardBasedVideoAd.OnAdRewarded += HandleOnAdRewarded;
            rewardBasedVideoAd.OnAdClosed += HandleOnAdClosed;
            rewardBasedVideoAd.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            rewardBasedVideoAd.OnAdLeavingApplication += HandleOnAdLeavingApplication;
            rewardBasedVideoAd.OnAdLoaded += HandleOnAdLoaded;
            rewardBasedVideoAd.OnAdOpening += HandleOnAdOpening;
            rewardBasedVideoAd.OnAdStarted += handleOnAdStarted;
            rewardBasedEventHandlersSet = true;

            // The ID must be set before Start; while it is null, no ad is requested here and the
            // first load waits for a show attempt.
            if (rewardedVideoID != null)
            {
                loadRewardVideoAd();
            }

        }


    }

    /// <summary>
    /// Determines whether this instance is loaded rewarded video.
    /// </summary>
    /// <returns>
    /// <c>true</c> if this instance is loaded rewarded video; otherwise, <c>false</c>.
    /// </returns>
    public bool is_Loaded_rewarded_Video()
    {
        // Valid only after Start has fetched the ad instance.
        return rewardBasedVideoAd.IsLoaded();
    }

    /// <summary>
    /// Play Ad.
    /// </summary>
    public void Reward_Video_Show()
    {
        if (rewardBasedVideoAd.IsLoaded())
        {
            rewardBasedVideoAd.Show();
        }
        else
        {
            // Nothing is shown on this call; the caller must try again once the ad has loaded.
            loadRewardVideoAd();
        }
    }

    /// <summary>
    /// Loads the reward video ad.
    /// Useful for comeback 
    /// </summary>
    void loadRewardVideoAd()
    {
        rewardBasedVideoAd.LoadAd(new AdRequest.Builder().Build(), rewardedVideoID);
        // An object named "info" must carry a Text component.
        if (GameObject.Find("info") != null)
        {
            GameObject.Find("info").GetComponent<Text>().text += " Loading... ";
        }
    }

    public void HandleOnAdRewarded(object sender, EventArgs args)
    {
        AdsManager.Instance.RewardedAD_Get_Reward();
    }

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        if (GameObject.Find("info") != null)
        {
            GameObject.Find("info").GetComponent<Text>().text += " Loaded ";
        }
    }

    public void HandleOnAdOpening(object sender, EventArgs args)
    {
    }

    public void handleOnAdStarted(object sender, EventArgs args)
    {
    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        // Loading once the video closes, rewarded or not, keeps an ad ready for the next show.
        loadRewardVideoAd();
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        if (GameObject.Find("info") != null)
        {
            GameObject.Find("info").GetComponent<Text>().text += " failed " + args.Message;
        }
    }

    public void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
    }

}
