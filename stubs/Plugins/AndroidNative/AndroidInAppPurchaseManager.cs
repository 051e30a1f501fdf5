// Stand-in for the Android Native plug-in's Google Play billing (AndroidInAppPurchaseManager, its client
// and inventory). Nothing is paid here: a purchase fails as unpaid (not as a cancel) and nothing is owned,
// unless a test marks a product paid with MarkPaidForTest.
using System;
using System.Collections.Generic;

public static class AndroidInAppPurchaseManager
{
	public static BillingClient Client { get; } = new BillingClient();

	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;

	// The store answers a product request after the call returns; a request made before anyone listens
	// is answered to the next listener.
	static Action<BillingResult> retrieveFinished;
	static BillingResult retrieveAnswer;
	public static event Action<BillingResult> ActionRetrieveProducsFinished
	{
		add
		{
			retrieveFinished += value;
			if (retrieveAnswer != null && value != null)
			{
				BillingResult answer = retrieveAnswer;
				retrieveAnswer = null;
				value(answer);
			}
		}
		remove { retrieveFinished -= value; }
	}

	// What this run knows as paid and owned; plain lists so that a new run (the Player's Start) begins
	// with none.
	static List<string> paid = new List<string>();
	internal static List<string> owned = new List<string>();

	/// <summary>For tests only: the account has paid for sku, so it is owned and Purchase(sku) succeeds.</summary>
	public static void MarkPaidForTest(string sku)
	{
		paid.Add(sku);
		owned.Add(sku);
	}

	internal static bool IsPaid(string sku) { return paid.Contains(sku); }

	internal static void RaiseSetupFinished(BillingResult r) { if (ActionBillingSetupFinished != null) ActionBillingSetupFinished(r); }
	internal static void RaisePurchased(BillingResult r) { if (ActionProductPurchased != null) ActionProductPurchased(r); }
	internal static void RaiseConsumed(BillingResult r) { if (ActionProductConsumed != null) ActionProductConsumed(r); }

	internal static void RaiseRetrieveFinished(BillingResult r)
	{
		if (retrieveFinished != null) retrieveFinished(r);
		else retrieveAnswer = r;
	}
}

public class BillingClient
{
	public BillingInventory Inventory { get; } = new BillingInventory();

	public void AddProduct(string sku) { }

	public void Connect(string base64PublicKey)
	{
		AndroidInAppPurchaseManager.RaiseSetupFinished(new BillingResult(0, "Setup successful", null));
	}

	public void RetrieveProducDetails()
	{
		AndroidInAppPurchaseManager.RaiseRetrieveFinished(new BillingResult(0, "Inventory refresh done", null));
	}

	public void Purchase(string sku)
	{
		GooglePurchaseTemplate purchase = new GooglePurchaseTemplate(sku);
		if (!AndroidInAppPurchaseManager.IsPaid(sku))
		{
			AndroidInAppPurchaseManager.RaisePurchased(new BillingResult(6, "Payment not completed", purchase));
			return;
		}
		AndroidInAppPurchaseManager.owned.Add(sku);
		AndroidInAppPurchaseManager.RaisePurchased(new BillingResult(0, "Purchase successful", purchase));
	}

	public void Consume(string sku)
	{
		GooglePurchaseTemplate purchase = new GooglePurchaseTemplate(sku);
		if (AndroidInAppPurchaseManager.owned.Remove(sku))
			AndroidInAppPurchaseManager.RaiseConsumed(new BillingResult(0, "Consume successful", purchase));
		else
			AndroidInAppPurchaseManager.RaiseConsumed(new BillingResult(8, "Item not owned", purchase));
	}
}

public class BillingInventory
{
	/// <summary>Always empty: the store sent no product details.</summary>
	public List<GoogleProductTemplate> Products { get; } = new List<GoogleProductTemplate>();

	public bool IsProductPurchased(string sku) { return AndroidInAppPurchaseManager.owned.Contains(sku); }

	public GoogleProductTemplate GetProductDetails(string sku) { return null; }
}
