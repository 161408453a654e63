using UnityEngine;
using System;

/// <summary>
/// One persistent copy that buys and restores in-app products through the billing service, and
/// raises OnInAppPurchasedCompleted with the product number for each paid or owned product.
/// </summary>
public class PurchaseManager : MonoBehaviour
{
    public static PurchaseManager instance;

    public static event Action<int> OnInAppPurchasedCompleted = delegate { };

    void Awake()
    {
        // The first copy survives scene loads; a copy from a reloaded scene destroys itself.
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

    /// <summary>
    /// Raises the event only when the store says the product was paid for.
    /// </summary>
    public void BuyInAppNum(int n)
    {
        if (BillingService.Purchase(n))
        {
            print("Purchase " + n + " completed");
            OnInAppPurchasedCompleted(n);
        }
        else
        {
            print("Purchase " + n + " failed");
        }
    }

    /// <summary>
    /// Raises the event again for every product the store says the player owns.
    /// </summary>
    public void RestorePurchases()
    {
        int[] owned = BillingService.OwnedProducts();
        print("Restoring " + owned.Length + " purchases");
        for (int i = 0; i < owned.Length; i++)
        {
            OnInAppPurchasedCompleted(owned[i]);
        }
    }
}
