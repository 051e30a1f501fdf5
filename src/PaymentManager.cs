/*************
 * 인앱결제에 관한 처리 클래스
 ************/

using UnityEngine;


public class PaymentManager : MonoBehaviour {
	
	// sku 코드 리스트
	public enum ItemId
	{
		/// <summary>
		/// Each name's ToString() is sent as the store SKU and each numeric value indexes
		/// amountList, so order matters; EndOfIndex only serves as the loop count and is never
		/// registered.
		/// </summary>
		crystal300,
		crystal800,
		crystal1500,
		crystal4000,
		crystal10000,
		doublecoin,
		
		EndOfIndex,
	}	

	// 인앱결제 초기화 여부.
	private static bool _isInited = false;
	
	
	/// <summary>
	/// Set when a crystal consume is requested and cleared as soon as any consume result returns,
	/// success or failure.
	/// </summary>
	public static bool pending = false;
	
	// 가격표 id에 따른 구매한 재화량
	private static int[] amountList = { 100, 250, 400, 1000, 2500, 0 };
	
	
	// 초기화.
	public static void init() {
		
		// Registers every SKU before connecting, so product details can be fetched for them once
		// billing setup finishes.
		for(int i = 0; i < (int)ItemId.EndOfIndex; i++)
		{
			AndroidInAppPurchaseManager.Client.AddProduct(((ItemId)i).ToString());
		}
		
		// Handlers are attached before Connect so they are in place when the store reports back.
		AndroidInAppPurchaseManager.ActionProductPurchased 		+= OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed 		+= OnProductConsumed;
		
		AndroidInAppPurchaseManager.ActionBillingSetupFinished 	+= OnBillingConnected;
		AndroidInAppPurchaseManager.Client.Connect("YOUR_BASE64_ENCODED_PUBLIC_KEY"); 
		
	}
	
	/// <summary>
	/// True only after billing connected and product details came back successfully; a failure at
	/// either step leaves it false.
	/// </summary>
	public static bool isInited
	{
		get
		{
			return _isInited;
		}
	}
	
	public static void purchase(ItemId itemId)
	{		
		// The outcome arrives later in OnProductPurchased, not as a return value.
		AndroidInAppPurchaseManager.Client.Purchase(itemId.ToString());
		
	}
	
	public static void consume(string SKU)
	{
		AndroidInAppPurchaseManager.Client.Consume(SKU);
	}
		
	public static void Restore()
	{
		bool bSuccess = false;
		// Walks the store inventory for every SKU; only doublecoin is re-granted, but any owned
		// SKU, crystals included, counts as success and picks message 608 instead of 612.
		for(int i = 0; i < (int)ItemId.EndOfIndex; i++)
		{
			if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(((ItemId)i).ToString()))
			{
				switch((ItemId)i)
				{
				case ItemId.doublecoin:	
					GameManager.Instance.DoubleCoin();
					GameManager.Instance.isAdRemoved = true;
					GameManager.Instance.RemoveAds();
					break;						
				}
				
				bSuccess = true;
			}
		}
		
		if(bSuccess)
		{
			AndroidMessage.Create(I18NTexts.Get(607), I18NTexts.Get(608));
		}else{
			AndroidMessage.Create(I18NTexts.Get(607), I18NTexts.Get(612));
		}
	}
	
	
	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) 
	{
		
	}
	
	
	private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) 
	{	

	}
	
	
	private static void OnProductPurchased(BillingResult result) 
	{		
		// Crystals are not credited here: they are consumed first and credited in
		// OnProductConsumed. doublecoin stays owned, so its double coins and ad removal are
		// applied immediately.
		if (result.isSuccess) {
			
			if(!string.IsNullOrEmpty(result.purchase.SKU)){
				
				switch (Util.Parse<ItemId>(result.purchase.SKU)) {
					
			    	case ItemId.crystal300 :
			    	case ItemId.crystal800 :
			    	case ItemId.crystal1500 :				    	
			    	case ItemId.crystal4000 :
			    	case ItemId.crystal10000 :
						pending = true;
						
						consume(result.purchase.SKU);				
					break;	
					
					case ItemId.doublecoin :
						GameManager.Instance.DoubleCoin();		
						
						AnalyzeManager.retention(AnalyzeManager.CategoryType.IAP, AnalyzeManager.ActionType.coindouble);
						
						GameManager.Instance.isAdRemoved = true;
						GameManager.Instance.RemoveAds();
						
					break;
						
					default:						
						Debug.LogError("Item Not Found");						
					break;
				}
				
				OnProcessingPurchasedProduct(result.purchase);			
			}	

		}else{
			// 이미 보유한 상품
			if(result.response==7)
			{														
				// Handled like a success, letting an owned but unconsumed crystal pack be consumed
				// and credited; for doublecoin a dialog replaces the analytics call.
				if(!string.IsNullOrEmpty(result.purchase.SKU)){
					
					switch (Util.Parse<ItemId>(result.purchase.SKU)) {

			    	case ItemId.crystal300 :
			    	case ItemId.crystal800 :
			    	case ItemId.crystal1500 :				    	
			    	case ItemId.crystal4000 :
			    	case ItemId.crystal10000 :
						pending = true;
						
						consume(result.purchase.SKU);				
					break;	

					case ItemId.doublecoin :
						GameManager.Instance.DoubleCoin();	
						
						AndroidMessage.Create(I18NTexts.Get(595), I18NTexts.Get(596));
						
						GameManager.Instance.isAdRemoved = true;
						GameManager.Instance.RemoveAds();
					break;
														
					default:						
						Debug.LogError("Item Not Found");						
					break;
					}				
				}
			}
			else
			{				
				// 사용자 취소는 무시
				if(result.response!=1 && result.response!=-1005)
				{
					// Every other failure code is shown together with the store's message.
					AndroidMessage.Create("Product Purchase Failed", result.response.ToString() + " " + result.message);
				}
			}		
		}
		
	}
	
	private static void OnProductConsumed(BillingResult result) 
	{		
		// Cleared before checking the result so a failed consume does not leave pending set.
		pending = false;
	
		if (result.isSuccess) {
			switch (Util.Parse<ItemId>(result.purchase.SKU)) {				
				
		    	case ItemId.crystal300 :
					// Credits the amountList entry at the SKU's enum index; for example crystal800
					// is index 1 and adds 250.
					GameManager.crystal += amountList[(int)Util.Parse<ItemId>(result.purchase.SKU)];					
					IngameUIManager.Instance.SetCrystal(GameManager.crystal);
					AnalyzeManager.buy(AnalyzeManager.CategoryType.IAP,AnalyzeManager.ActionType.crystalPurchase0_99);
				break;

		    	case ItemId.crystal800 :
					GameManager.crystal += amountList[(int)Util.Parse<ItemId>(result.purchase.SKU)];					
					IngameUIManager.Instance.SetCrystal(GameManager.crystal);
					AnalyzeManager.buy(AnalyzeManager.CategoryType.IAP,AnalyzeManager.ActionType.crystalPurchase1_99);
				break;

		    	case ItemId.crystal1500 :				    	
					GameManager.crystal += amountList[(int)Util.Parse<ItemId>(result.purchase.SKU)];					
					IngameUIManager.Instance.SetCrystal(GameManager.crystal);
					AnalyzeManager.buy(AnalyzeManager.CategoryType.IAP,AnalyzeManager.ActionType.crystalPurchase2_99);
				break;

		    	case ItemId.crystal4000 :
					GameManager.crystal += amountList[(int)Util.Parse<ItemId>(result.purchase.SKU)];					
					IngameUIManager.Instance.SetCrystal(GameManager.crystal);
					AnalyzeManager.buy(AnalyzeManager.CategoryType.IAP,AnalyzeManager.ActionType.crystalPurchase5_99);
				break;

		    	case ItemId.crystal10000 :
					GameManager.crystal += amountList[(int)Util.Parse<ItemId>(result.purchase.SKU)];					
					IngameUIManager.Instance.SetCrystal(GameManager.crystal);
					AnalyzeManager.buy(AnalyzeManager.CategoryType.IAP,AnalyzeManager.ActionType.crystalPurchase9_99);
				break;
							
				default:
						
				break;
			}

			// Runs for every successful consume: progress is saved and ads are removed, whichever
			// SKU was consumed.
			GameManager.Instance.SaveData();
		
			GameManager.Instance.isAdRemoved = true;
			GameManager.Instance.RemoveAds();

			OnProcessingConsumeProduct(result.purchase);
			
		}else{	
			if(result.response!=1 && result.response!=-1005)
			{
				AndroidMessage.Create("Product Cousume Failed", result.response.ToString() + " " + result.message);
			}		
		}
	}
	
	
	private static void OnBillingConnected(BillingResult result) {
		
		// Unsubscribes itself so a later setup event does not trigger another product fetch.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		
		if(result.isSuccess){	
			
			AndroidInAppPurchaseManager.Client.RetrieveProducDetails ();
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised; 
						
		}
	}
	
	private static void OnRetrieveProductsFinised(BillingResult result) {
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
		
		
		if(result.isSuccess) {							
			// Nothing here retries a failed fetch, so isInited stays false in that case.
			_isInited = true;
		}
	}
}
