// Stand-in for the Google Play billing Android plug-in (GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo): billing is supported, inventories hold no purchases, and every purchase fails as
// unpaid. Only a test may complete a purchase, with TestCompletePurchase.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
}

public static class GoogleIAB
{
	public static void init(string publicKey)
	{
		Engine.NextFrame(GoogleIABManager.OnBillingSupported);
	}

	public static void enableLogging(bool shouldEnable) { }

	public static void queryInventory(string[] skus)
	{
		Engine.NextFrame(() => GoogleIABManager.OnInventory(new List<GooglePurchase>(), new List<GoogleSkuInfo>()));
	}

	public static void purchaseProduct(string sku)
	{
		Engine.NextFrame(() => GoogleIABManager.OnPurchaseFailed("unpaid: " + sku));
	}

	public static void consumeProduct(string sku) { Debug.Log("Billing: consumed " + sku); }

	/// <summary>For tests only: the store reports the product as bought.</summary>
	public static void TestCompletePurchase(string sku)
	{
		GoogleIABManager.OnPurchaseSucceeded(new GooglePurchase { productId = sku });
	}
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	internal static void OnBillingSupported()
	{
		if (billingSupportedEvent != null) billingSupportedEvent();
	}

	internal static void OnInventory(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}

	internal static void OnPurchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
	}

	internal static void OnPurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(error);
	}
}
