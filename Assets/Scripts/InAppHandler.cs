/*
 * Listens for completed purchases from PurchaseManager and applies them. Code 1 hides the
 * remove-ads button and calls JCBridge.RemoveAds, and codes 2 and 3 mark BikeStatus_5 and
 * BikeStatus_6 as 1 in PlayerPrefs.
 */
using UnityEngine;

public class InAppHandler : MonoBehaviour
{
    private static InAppHandler instance;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;

        }
    }
    void Start()
    {
        PurchaseManager.OnInAppPurchasedCompleted += OnInAppPurchasedCompleted;

    }

    void OnInAppPurchasedCompleted(int num)
    {
        print("JCBridge.inAppResponse " + num);

        if (num == 1)
        {
            AdsRemover.agent.hideRemoveAdsButton();
            JCBridge.RemoveAds();
        }
        else if (num == 2 || num == 3)
        {
            PlayerPrefs.SetInt("BikeStatus_" + (num + 3), 1);
        }
        // Reset after every code, whether or not it was handled.
        JCBridge.inAppResponse = 0;
        
    }

    public void onRestorePurchses()
    {
        PurchaseManager.instance.RestorePurchases();
        print("Restore Request...");
    }


    void OnDestroy()
    {
        if (instance == this)
        {
            // Only the instance that claimed the static slot in Awake removes its handler here.
            PurchaseManager.OnInAppPurchasedCompleted -= OnInAppPurchasedCompleted;
        }
    }
}
