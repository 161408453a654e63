// Stands in for the Google Mobile Ads SDK (GoogleMobileAds.Api): a plain ad service where ads load at once,
// Show raises the events a viewer closing the ad would (a rewarded video also rewards), and one line is
// printed per ad shown or destroyed.
using System;

#pragma warning disable 0067 // events the game subscribes to but this stand-in never raises

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize(string appId) { }
	}

	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId) { return this; }
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);
		public AdSize(int width, int height) { }
	}

	public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	static class Ads
	{
		public static void Print(string line) { UnityEngine.Debug.Log("[ads] " + line); }

		// Handlers whose object was destroyed (e.g. by a host reset) are skipped, as nothing of theirs is live.
		public static void Raise<T>(EventHandler<T> handler, object sender, T args)
		{
			if (handler == null)
				return;
			foreach (EventHandler<T> h in handler.GetInvocationList())
			{
				if (h.Target is UnityEngine.Object o && o == null)
					continue;
				h(sender, args);
			}
		}
	}

	public class BannerView
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		bool destroyed;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

		/// <summary>Loads at once; a loaded banner appears on screen.</summary>
		public void LoadAd(AdRequest request)
		{
			if (destroyed)
				return;
			Ads.Raise(OnAdLoaded, this, EventArgs.Empty);
			Ads.Print("banner shown");
		}

		public void Destroy()
		{
			if (destroyed)
				return;
			destroyed = true;
			Ads.Print("banner destroyed");
		}
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		bool loaded, destroyed;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request)
		{
			if (destroyed)
				return;
			loaded = true;
			Ads.Raise(OnAdLoaded, this, EventArgs.Empty);
		}

		public bool IsLoaded() { return loaded && !destroyed; }

		/// <summary>Shows a loaded ad once: opening, then closed (the viewer closes it). Does nothing when not loaded.</summary>
		public void Show()
		{
			if (!IsLoaded())
				return;
			loaded = false;
			Ads.Print("interstitial shown");
			Ads.Raise(OnAdOpening, this, EventArgs.Empty);
			Ads.Raise(OnAdClosed, this, EventArgs.Empty);
		}

		public void Destroy()
		{
			if (destroyed)
				return;
			destroyed = true;
			loaded = false;
			Ads.Print("interstitial destroyed");
		}
	}

	public class RewardBasedVideoAd
	{
		static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
		public static RewardBasedVideoAd Instance { get { return instance; } }

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		bool loaded;

		RewardBasedVideoAd() { }

		public void LoadAd(AdRequest request, string adUnitId)
		{
			loaded = true;
			Ads.Raise(OnAdLoaded, this, EventArgs.Empty);
		}

		public bool IsLoaded() { return loaded; }

		/// <summary>Shows a loaded video once, watched to the end: opening, started, rewarded, then closed.</summary>
		public void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			Ads.Print("rewarded video shown");
			Ads.Raise(OnAdOpening, this, EventArgs.Empty);
			Ads.Raise(OnAdStarted, this, EventArgs.Empty);
			Ads.Raise(OnAdRewarded, this, new Reward { Type = "coins", Amount = 1 });
			Ads.Raise(OnAdClosed, this, EventArgs.Empty);
		}
	}
}
