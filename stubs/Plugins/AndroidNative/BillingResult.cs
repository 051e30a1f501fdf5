// Stand-in for the Android Native plug-in's billing result and product types (BillingResult,
// GooglePurchaseTemplate, GoogleProductTemplate). Response 0 is success, as in Google Play billing.

public class BillingResult
{
	public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}

	public int response { get; private set; }
	public string message { get; private set; }
	public GooglePurchaseTemplate purchase { get; private set; }
	public bool isSuccess { get { return response == 0; } }
}

public class GooglePurchaseTemplate
{
	public GooglePurchaseTemplate(string sku) { SKU = sku; }

	public string SKU { get; private set; }
}

public class GoogleProductTemplate
{
	public string LocalizedPrice { get; set; }
}
