// Stand-in for the Admob SDK (GoogleMobileAds.Api): ad services are not part of this project.
// A rewarded video loads on the next frame when an ad unit id is given and fails without one;
// showing a loaded video opens, starts, rewards and closes it, and then it is no longer loaded.
using System;

namespace UnityEngine.Advertisements { }

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class RewardBasedVideoAd
	{
		static RewardBasedVideoAd instance;
		bool loaded;

		public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd ()); } }

		public event EventHandler<EventArgs> OnAdRewarded, OnAdClosed, OnAdLeavingApplication, OnAdLoaded, OnAdOpening, OnAdStarted;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public bool IsLoaded () { return loaded; }

		public void LoadAd (AdRequest request, string adUnitId)
		{
			UnityEngine.Engine.nextFrame += () =>
			{
				loaded = !string.IsNullOrEmpty (adUnitId);
				if (loaded)
					OnAdLoaded?.Invoke (this, EventArgs.Empty);
				else
					OnAdFailedToLoad?.Invoke (this, new AdFailedToLoadEventArgs { Message = "no ad unit id" });
			};
		}

		public void Show ()
		{
			if (!loaded) return;
			loaded = false;
			OnAdOpening?.Invoke (this, EventArgs.Empty);
			OnAdStarted?.Invoke (this, EventArgs.Empty);
			OnAdRewarded?.Invoke (this, EventArgs.Empty);
			OnAdClosed?.Invoke (this, EventArgs.Empty);
		}
	}
}
