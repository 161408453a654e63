/*
 * Loads and shows banner, interstitial and rewarded video ads through the Google Mobile Ads
 * plugin, and reports outcomes through static events and JCBridge fields. One instance survives
 * scene loads: Awake reads the ads-removed flag from PlayerPrefs and destroys duplicate handlers.
 * Start initializes the SDK, creates the first ads, and subscribes to ad callbacks and to
 * JCBridge's launch and remove requests. Update re-requests missing or unloaded ads every few
 * seconds; the interstitial is nulled after it closes or fails, and the banner when a non-GamePlay
 * scene loads, so that timer rebuilds them. Rewarded results pass through
 * JCBridge.rewardVideoStatus: None on open, Rewarded on reward, then Continue or Failed on close.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class GoogleMobileAdsHandler : MonoBehaviour
{
	string sceneName;
	/// <summary>
	/// Ad unit identifiers passed to the SDK, a separate one for each ad type.
	/// </summary>
	string adId = "YOUR_ADMOB_APP_ID";
	string bannerAdId = "YOUR_BANNER_AD_UNIT_ID";
	string interstitialAdId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	string rewardVideoId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

	private BannerView bannerView;
	
	[HideInInspector]
	public InterstitialAd interstitial;

	[HideInInspector]
	public  RewardBasedVideoAd rewardBasedVideo;
	
	/// <summary>
	/// Inspector choice of banner position; none stops any banner from being created.
	/// </summary>
	public BannerPos bannerPos;

	public static GoogleMobileAdsHandler instance;
	
	private float _time;

	/// <summary>
	/// Seconds between the retry passes in Update; _time accumulates toward it.
	/// </summary>
	public int INVOKE_REWARD_AD_TIME =  5;
	
	/// <summary>
	/// Initialized with empty delegates, so invoking them with no subscribers does not throw.
	/// </summary>
	public static event Action OnRewardVideoClosed    = delegate { };
	public static event Action OnInterstitialAdClosed = delegate { };
	
	public enum BannerPos { LowerCenter, LowerLeft, LowerRight, UpperCenter, UpperLeft, UpperRight, none };
	
	static int isInterstitialAdLoaded;
	
	void Awake()
	{
		JCBridge.IS_ADS_REMOVED = "adsRemoved";
		// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install counts as ads not
		// removed.
		JCBridge.isAdsRemovedVal = PlayerPrefs.GetInt(JCBridge.IS_ADS_REMOVED);
		
		sceneName = Application.loadedLevelName;

		if(JCBridge.isAdsRemovedVal!=0)
		{
			if(bannerView!=null)
			{
				DestroyBannerAd();
			}
		}
		// The first handler persists across scenes, and later copies created by scene loads
		// destroy themselves.
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	void DestroyBannerAd()
	{
		if (bannerView != null)
		{
			bannerView.Destroy();
			bannerView = null;
		}
	}
	
	public void Start()
	{
		// Initialization runs before any ad is requested below.
		MobileAds.Initialize(adId);
		
		// The rewarded video object is the SDK's shared instance, so it is fetched rather than
		// constructed, and its handlers are attached once here.
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
		
		
		// Banner and interstitial are skipped when ads were removed. Rewarded video is loaded
		// regardless of that flag.
		if(JCBridge.isAdsRemovedVal==0)
		{
			LoadInterstitialAd();
			CreateBannerAd();
			if (bannerView != null)
			{
				bannerView.OnAdLoaded += this.OnBannerAdLoaded;
				bannerView.OnAdFailedToLoad += this.OnBannerAdFailedToLoad;
				bannerView.OnAdOpening += this.OnBannerAdOpened;
				bannerView.OnAdClosed += this.OnBannerAdClosed;
				bannerView.OnAdLeavingApplication += this.OnBannerAdLeavingApplication;
			}
		}

		LoadRewardVideoAd();
		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
		
		// Lets JCBridge trigger showing ads and remove the banner when it raises OnRemoveAds.
		JCBridge.OnLaunchAdInterstitial += ShowInterstitialAd;
		JCBridge.OnRemoveAds += DestroyBannerAd;
		JCBridge.OnLaunchRewardVideoAd += ShowRewardVideoAd;
	}
	
	void OnLevelWasLoaded(int level)
	{
		sceneName = Application.loadedLevelName;
		// Banners exist only in scenes whose name contains GamePlay. Loading any other scene
		// destroys the banner, and CreateBannerAd will not rebuild it there.
		if(!sceneName.Contains("GamePlay"))
		{
			DestroyBannerAd();
		}
	}
	
	void SubscribeToInterstitialAd()
	{
		interstitial.OnAdLoaded += HandleOnAdLoaded;
		interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		interstitial.OnAdOpening += HandleOnAdOpened;
		interstitial.OnAdClosed += HandleOnAdClosed;
		interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
	}
	
	void Update()
	{
		_time += Time.deltaTime;
		// Every INVOKE_REWARD_AD_TIME seconds (default 5) missing ads are re-requested, which
		// retries failed loads.
		if(_time > INVOKE_REWARD_AD_TIME)
		{
			_time = 0;
			LoadRewardVideoAd();

			if(JCBridge.isAdsRemovedVal==0)
			{
				LoadInterstitialAd ();
				CreateBannerAd();
			}
		}
	}
	
	public void LoadInterstitialAd()
	{
		// A null interstitial is the signal to build a new one. Each new object gets its handlers
		// before LoadAd, so the load result is caught.
		if(interstitial == null)
		{
			this.interstitial = new InterstitialAd(interstitialAdId);
			SubscribeToInterstitialAd();
			AdRequest request = new AdRequest.Builder().Build();
			interstitial.LoadAd(request);
		}
	}
	
	public void ShowInterstitialAd()
	{
		if(interstitial != null && interstitial.IsLoaded())
		{
			interstitial.Show();
			return;
		}
		// With no loaded interstitial the closed event still fires so listeners waiting on it are not
		// left stalled.
		GoogleMobileAdsHandler.OnInterstitialAdClosed();
	}
	
	public void HandleOnAdLoaded(object sender, EventArgs args)
	{
		
	}
	
	public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		// A failed interstitial is discarded, so the next Update pass creates a fresh one and
		// retries.
		interstitial.Destroy();
		interstitial = null;
	}
	
	public void HandleOnAdOpened(object sender, EventArgs args)
	{
		
	}
	
	public void HandleOnAdClosed(object sender, EventArgs args)
	{
		GoogleMobileAdsHandler.OnInterstitialAdClosed();
		// Destroyed after closing; the next timer tick sees none and creates a replacement.
		interstitial.Destroy();
		interstitial = null;
	}
	
	public void HandleOnAdLeavingApplication(object sender, EventArgs args)
	{
		
	}
	
	// =============================================================================================
	// ==========================     Start Banner Ad        =======================================
	// =============================================================================================
	
	private void CreateBannerAd()
	{
		// Creates at most one banner, and none when bannerPos is none or the scene name lacks
		// GamePlay.
		if (bannerView == null && bannerPos != BannerPos.none && sceneName.Contains("GamePlay"))
		{
			// Top is the starting value; the switch maps each inspector choice to an SDK position.
			AdPosition adPos = AdPosition.Top;
			
			switch (bannerPos)
			{
			case BannerPos.LowerCenter:
				adPos = AdPosition.Bottom;
				break;
			case BannerPos.LowerLeft:
				adPos = AdPosition.BottomLeft;
				break;
			case BannerPos.LowerRight:
				adPos = AdPosition.BottomRight;
				break;
			case BannerPos.UpperCenter:
				adPos = AdPosition.Top;
				break;
			case BannerPos.UpperLeft:
				adPos = AdPosition.TopLeft;
				break;
			case BannerPos.UpperRight:
				adPos = AdPosition.TopRight;
				break;
			}
			
			// Create a 320x50 banner.
			bannerView = new BannerView(bannerAdId, AdSize.Banner, adPos);
			
			// Load a banner ad.
			AdRequest request = new AdRequest.Builder().Build();
			bannerView.LoadAd(request);
		}
	}
	
	public void OnBannerAdLoaded(object sender, EventArgs args)
	{
	}
	
	public void OnBannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
	}
	
	public void OnBannerAdOpened(object sender, EventArgs args)
	{
	}
	
	public void OnBannerAdClosed(object sender, EventArgs args)
	{
	}
	
	public void OnBannerAdLeavingApplication(object sender, EventArgs args)
	{
		
	}
	
	// =============================================================================================
	// ==========================      Reward Video Ad        =======================================
	// =============================================================================================
	
	private void LoadRewardVideoAd()
	{
		// Requests a video only while none is loaded, so the periodic retry does not refetch a
		// ready video.
		if (rewardBasedVideo == null || !rewardBasedVideo.IsLoaded())
		{
			AdRequest request = new AdRequest.Builder().Build();
			rewardBasedVideo.LoadAd(request, rewardVideoId);
		}
	}

	public void ShowRewardVideoAd()
	{
		// When no video is loaded nothing happens, and OnRewardVideoClosed does not fire, unlike
		// the interstitial path.
		if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
		{
			rewardBasedVideo.Show();
		}
	}
	
	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoLoaded event received");
	}
	
	public  void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
	}
	
	public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
	{
		// Opening resets the status, so a reward from an earlier viewing cannot carry over.
		JCBridge.rewardVideoStatus = JCBridge.RewardVideoStatus.None;
		print("HandleRewardBasedVideoOpened event received");
	}
	
	public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
	{
		print("HandleRewardBasedVideoStarted event received");
	}
	
	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		// Closing decides the outcome. Only a reward granted during this viewing becomes Continue;
		// a video closed without the reward event leaves None, which becomes Failed. The event
		// fires after the status is set, so listeners see the final value.
		if(JCBridge.rewardVideoStatus == JCBridge.RewardVideoStatus.Rewarded)
		{
			JCBridge.rewardVideoStatus = JCBridge.RewardVideoStatus.Continue;
		}
		else
		{
			JCBridge.rewardVideoStatus = JCBridge.RewardVideoStatus.Failed;
		}
		GoogleMobileAdsHandler.OnRewardVideoClosed();
		print("HandleRewardBasedVideoClosed event received "+JCBridge.rewardVideoStatus);
	}
	
	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		string type = args.Type;
		double amount = args.Amount;
		print("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);

		// Marks the reward; the close handler later converts it to Continue.
		JCBridge.rewardVideoStatus = JCBridge.RewardVideoStatus.Rewarded;
	}
	
	public  void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
	{
		
	}
	
	// ==================================================================================================
	
	void OnDestroy()
	{
	}

}
