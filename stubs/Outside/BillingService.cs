// Stands in for the platform's billing (in-app purchase) service that JCBridge and PurchaseManager talk to:
// every purchase is answered unpaid and nothing is owned, unless a test calls PayForTests(true). A paid Purchase
// is kept as owned; a paid PurchaseConsumable is not.
using System.Collections.Generic;

public static class BillingService
{
	static bool pays;
	static readonly List<int> owned = new List<int>();

	/// <summary>Asks the store to buy in-app product n; true only when paid, and a paid product is owned.</summary>
	public static bool Purchase(int product)
	{
		if (!pays)
			return false;
		if (!owned.Contains(product))
			owned.Add(product);
		return true;
	}

	/// <summary>Asks the store to buy consumable product n; true only when paid, and it is never owned.</summary>
	public static bool PurchaseConsumable(int product)
	{
		return pays;
	}

	/// <summary>What the player owns: empty unless a test's paid purchase made one.</summary>
	public static int[] OwnedProducts()
	{
		return owned.ToArray();
	}

	/// <summary>Only tests call this.</summary>
	public static void PayForTests(bool paysNow)
	{
		pays = paysNow;
	}

	/// <summary>Unpaid, owns nothing.</summary>
	public static void Reset()
	{
		pays = false;
		owned.Clear();
	}
}
