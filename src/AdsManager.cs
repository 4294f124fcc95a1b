using UnityEngine;

/// <summary>
/// Lives in the start scene and is kept across loads. Hands the Admob ad unit id to
/// RewardedVideo_Admob before it starts, shows the rewarded video and gives its reward to the
/// scene that is loaded. The other ad networks are not part of this project, so their placements
/// are only logged.
/// </summary>
public class AdsManager : MonoBehaviour
{
	public static AdsManager Instance;

	public string rewardedVideoID;

	void Awake ()
	{
		Instance = this;
		DontDestroyOnLoad (this);
		RewardedVideo_Admob.rewardedVideoID = rewardedVideoID;
	}

	public void RewardedAd_Admob_Unity_Applovin ()
	{
		RewardedVideo_Admob.instance.Reward_Video_Show ();
	}

	public void RewardedAD_Get_Reward ()
	{
		if (Application.loadedLevelName == "menu")
			MainMenu.instance.Reward ();
		else
			gameManager.instance.GiveReward ();
	}

	public void ShowBannerAtTop_StartApp () { print ("ad: banner at top"); }
	public void ShowBannerAtBottom_StartApp () { print ("ad: banner at bottom"); }
	public void HideBanner_StartApp () { print ("ad: hide banner"); }
	public void ShowNativeAd_FB () { print ("ad: native"); }
	public void HideNativeAd_FB () { print ("ad: hide native"); }
	public void ShowInterstitial () { print ("ad: interstitial"); }
	public void ShowAppLovin () { print ("ad: applovin"); }
	public void LevelSelectionAd_LoadingAd_Admob_FaceBook () { print ("ad: loading"); }
	public void QuitAd_BackPressAd_Applovin_Startapp () { print ("ad: quit"); }
	public void PauseAd_Unity_Heyzapp_FaceBook_admob_applovin_Startapp () { print ("ad: pause"); }
	public void CompleteAd_FaceBook_Admob_Applovin_StartAppIntertitial () { print ("ad: complete"); }
	public void FailAd_Heyzapp_FaceBook_Admob_Applovin_Startapp () { print ("ad: fail"); }
}
