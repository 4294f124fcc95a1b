/*
 * Checks the rewarded-video flow through AdsManager after Play.Menu sets up the menu. With an ad
 * unit id, the video is loaded at start and a show pays out and unloads it. The next frame loads
 * it again. With the id cleared, nothing loads, and the info text ends with the failure reason.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests
{
	[Fact]
	public void RewardedVideoLoadsAtStartRewardsAndReloads ()
	{
		Play.Menu ();
		Text info = GameObject.Find ("info").GetComponent<Text> ();
		Assert.True (RewardBasedVideoAd.Instance.IsLoaded ());
		Assert.Equal (" Loading...  Loaded ", info.text);
		AdsManager.Instance.RewardedAd_Admob_Unity_Applovin ();
		Assert.Equal (250, PlayerPrefs.GetInt ("coins"));
		Assert.False (RewardBasedVideoAd.Instance.IsLoaded ());
		// A single frame after the shown ad is enough for the reload to finish.
		Engine.Frame ();
		Assert.True (RewardBasedVideoAd.Instance.IsLoaded ());
		Assert.Contains ("ad: pause", Play.Log (AdsManager.Instance.PauseAd_Unity_Heyzapp_FaceBook_admob_applovin_Startapp));
	}

	[Fact]
	public void WithoutAnAdUnitIdNothingLoadsAndAShowOnlyTriesToLoad ()
	{
		Play.Menu ();
		RewardedVideo_Admob.rewardedVideoID = null;
		AdsManager.Instance.RewardedAd_Admob_Unity_Applovin ();
		Assert.False (RewardBasedVideoAd.Instance.IsLoaded ());
		AdsManager.Instance.RewardedAd_Admob_Unity_Applovin ();
		Engine.Frame ();
		Assert.Equal (250, PlayerPrefs.GetInt ("coins"));
		Assert.EndsWith (" failed no ad unit id", GameObject.Find ("info").GetComponent<Text> ().text);
	}
}
