// Billing stand-in for the app-store plug-ins: not the real plug-in; a purchase never succeeds.
// Requests are answered at once with the failure events StoreController listens to. The raise
// methods are for a test's own call only; nothing in the game or the stand-in calls them.
using System;
using System.Collections.Generic;

public class AmazonItem
{
}

public class AmazonReceipt
{
	public string sku;
}

public static class AmazonIAP
{
	public static void initiatePurchaseRequest(string sku) { AmazonIAPManager.failPurchase(); }
	public static void initiateItemDataRequest(string[] skus) { AmazonIAPManager.failItemDataRequest(); }
}

public static class AmazonIAPManager
{
	public static event Action itemDataRequestFailedEvent;
	public static event Action purchaseFailedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action<bool> onSdkAvailableEvent;

	internal static void failItemDataRequest() { itemDataRequestFailedEvent?.Invoke(); }
	internal static void failPurchase() { purchaseFailedEvent?.Invoke(); }

	public static void raisePurchaseSuccessful(AmazonReceipt receipt) { purchaseSuccessfulEvent?.Invoke(receipt); }
}

public static class IABAndroid
{
	public static void init(string key) { }
	public static void purchaseProduct(string productId) { IABAndroidManager.failPurchase(productId); }
	public static void stopBillingService() { }
}

public static class IABAndroidManager
{
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<bool> billingSupportedEvent;

	internal static void failPurchase(string productId) { purchaseFailedEvent?.Invoke("billing stand-in: " + productId + " was not bought"); }

	public static void raisePurchaseSucceeded(string productId) { purchaseSucceededEvent?.Invoke(productId); }
}
