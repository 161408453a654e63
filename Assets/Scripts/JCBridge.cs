using UnityEngine;
using System;

/// <summary>
/// The game's static bridge to the platform's ads and store. Ads requests are raised as events that
/// GoogleMobileAdsHandler answers; store requests go to the billing service, and the answer is left
/// in inAppResponse for GUIEvents and Shop to read in Update.
/// </summary>
public static class JCBridge
{
    // PlayerPrefs key of the ads-removed state; a nonzero value means the player paid to remove ads.
    public static string IS_ADS_REMOVED = "adsRemoved";
    public static int isAdsRemovedVal;

    // 1 while a purchase is in progress (callers show the purchase overlay), 0 otherwise.
    public static int purchaseFlag;
    // The number the caller asked for, and the store's answer: inAppRequest when paid, -1 when not,
    // 0 when there is no answer to handle.
    public static int inAppRequest;
    public static int inAppResponse;

    public enum RewardVideoStatus { None, Rewarded, Continue, Failed };
    public static RewardVideoStatus rewardVideoStatus = RewardVideoStatus.None;

    public static event Action OnLaunchAdInterstitial = delegate { };
    public static event Action OnRemoveAds            = delegate { };
    public static event Action OnLaunchRewardVideoAd  = delegate { };

    public static void LaunchAdInterstitial()
    {
        OnLaunchAdInterstitial();
    }

    /// <summary>
    /// Stores the removal so it holds on later launches, and tells the ads handler to drop its banner.
    /// </summary>
    public static void RemoveAds()
    {
        PlayerPrefs.SetInt(IS_ADS_REMOVED, 1);
        PlayerPrefs.Save();
        isAdsRemovedVal = 1;
        OnRemoveAds();
    }

    /// <summary>
    /// Asks the store for in-app product n, a consumable: the caller applies it at once, so the store
    /// does not keep it as owned. Only a paid answer hands back the request's number; anything else
    /// answers -1.
    /// </summary>
    public static void BuyInAppNumber(int n)
    {
        if (BillingService.PurchaseConsumable(n))
        {
            Debug.Log("BuyInAppNumber " + n + ": paid");
            inAppResponse = inAppRequest;
        }
        else
        {
            Debug.Log("BuyInAppNumber " + n + ": not paid");
            inAppResponse = -1;
        }
    }
}
