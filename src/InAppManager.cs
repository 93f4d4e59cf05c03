/*
 * Receives store events as product-id strings and updates game state to match. Each handler finds
 * the InAppHelper.Product whose id from InAppHelper.Instance.productIdList the string contains:
 * purchases grant bucks, a subscription or an upgrade through InAppHelper, refunds take the reward
 * back in PlayerProfile and save it, and restores and expiries handle only the non-bucks products.
 * The handlers share no state of their own; everything goes through the InAppHelper, PlayerProfile
 * and GameManager singletons.
 */
using UnityEngine;
 
public class InAppManager : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	public void OnIAPInitialized () {
		
	}
	
	public void OnManagerBillingSupported(string message) {
		Debug.Log("OnManagerBillingSupported: "+message);
	}
	
	/// <summary>
	/// The test id "test.purchased" is swapped for a real id before anything else runs. For
	/// example, with Bucks at 60000 it becomes the Subscription_Cars id; at 50000 or less it
	/// becomes the _50000_Bucks_4 id.
	/// </summary>
	public void OnManagerPurchasedItem(string item) {
		Debug.Log("OnManagerPurchasedItem: "+item);
		
		if (item.Contains("test.purchased")){
			item = InAppHelper.Instance.productIdList[InAppHelper.Product._50000_Bucks_4];
			if (PlayerProfile.Instance.Bucks>50000){
				item = InAppHelper.Instance.productIdList[InAppHelper.Product.Subscription_Cars];
			}
		}
		
		GoogleAnalyticsFacade.trackEvent ("Purchased", item, string.Empty, 0);
		
		// Any product counts as a bucks purchase unless a branch below clears the flag. If no id
		// matches, _product stays Null and is still passed to ResolvePurchaseBuck.
		bool _isStandartPurchase = true;
		bool _isSubscription = false;
		
		InAppHelper.Product _product = InAppHelper.Product.Null;
		// Checks run in this order and the first match wins. Contains matches substrings, so a
		// longer store string that includes an id still matches it.
		if (item.Contains(InAppHelper.Instance.productIdList[InAppHelper.Product._2500_Bucks_1])){
			_product = InAppHelper.Product._2500_Bucks_1;
		}else if (item.Contains(InAppHelper.Instance.productIdList[InAppHelper.Product._8000_Bucks_2])){
			_product = InAppHelper.Product._8000_Bucks_2;
		}else if (item.Contains(InAppHelper.Instance.productIdList[InAppHelper.Product._15000_Bucks_3])){
			_product = InAppHelper.Product._15000_Bucks_3;
		}else if (item.Contains(InAppHelper.Instance.productIdList[InAppHelper.Product._50000_Bucks_4])){
			_product = InAppHelper.Product._50000_Bucks_4;
		}else if (item.Contains(InAppHelper.Instance.productIdList[InAppHelper.Product._150000_Bucks_5])){
			_product = InAppHelper.Product._150000_Bucks_5;
		}else if (item.Contains(InAppHelper.Instance.productIdList[InAppHelper.Product._420000_Bucks_6])){
			_product = InAppHelper.Product._420000_Bucks_6;
		}else if (item.Contains(InAppHelper.Instance.productIdList[InAppHelper.Product.Double_Coins_Value])){
			_product = InAppHelper.Product.Double_Coins_Value;			
			
			_isStandartPurchase = false;
		}else if (item.Contains(InAppHelper.Instance.productIdList[InAppHelper.Product.Subscription_Cars])){
			_product = InAppHelper.Product.Subscription_Cars;			
			
			_isStandartPurchase = false;
			_isSubscription = true;
			
			// If the subscription screen is open when the subscription is bought, it is closed.
			if (GameManager.instance.gameState==GameManager.GameState.Subscription){
				GameManager.instance.subscriptionManager.CloseSubscription();
			}
		}
		
		if (_isStandartPurchase == true){
			InAppHelper.Instance.ResolvePurchaseBuck(_product);
		}else if (_isSubscription){
			InAppHelper.Instance.ResolvePurchaseSubscription(_product);
		}
		else{
			InAppHelper.Instance.PurchaseUpgrade(_product, 0);
		}
		
		// Ads are disabled after every purchase, whatever the product.
		GameManager.DisableAds();
	}
	
	
	public void OnManagerPurchaseRefunded(string item) {
		Debug.Log("OnManagerPurchaseRefunded: "+item);
		
		// The product is found the same way as in OnManagerPurchasedItem, but the refund is undone
		// directly on PlayerProfile, not through InAppHelper.
		bool _isStandartPurchase = true;
		bool _isSubscription = false;
		
		InAppHelper.Product _product = InAppHelper.Product.Null;
		if (item.Contains(InAppHelper.Instance.productIdList[InAppHelper.Product._2500_Bucks_1])){
			_product = InAppHelper.Product._2500_Bucks_1;
		}else if (item.Contains(InAppHelper.Instance.productIdList[InAppHelper.Product._8000_Bucks_2])){
			_product = InAppHelper.Product._8000_Bucks_2;
		}else if (item.Contains(InAppHelper.Instance.productIdList[InAppHelper.Product._15000_Bucks_3])){
			_product = InAppHelper.Product._15000_Bucks_3;
		}else if (item.Contains(InAppHelper.Instance.productIdList[InAppHelper.Product._50000_Bucks_4])){
			_product = InAppHelper.Product._50000_Bucks_4;
		}else if (item.Contains(InAppHelper.Instance.productIdList[InAppHelper.Product._150000_Bucks_5])){
			_product = InAppHelper.Product._150000_Bucks_5;
		}else if (item.Contains(InAppHelper.Instance.productIdList[InAppHelper.Product._420000_Bucks_6])){
			_product = InAppHelper.Product._420000_Bucks_6;
		}else if (item.Contains(InAppHelper.Instance.productIdList[InAppHelper.Product.Double_Coins_Value])){
			_product = InAppHelper.Product.Double_Coins_Value;
			
			_isStandartPurchase = false;
		}else if (item.Contains(InAppHelper.Instance.productIdList[InAppHelper.Product.Subscription_Cars])){
			_product = InAppHelper.Product.Subscription_Cars;
			
			_isStandartPurchase = false;
			_isSubscription = true;
		}
		
		if (_isStandartPurchase == true){
			int _earnedBucks = PlayerProfile.Instance.GetStat(PlayerProfile.StatType.Bucks);
			// The amount comes from the enum name. For example, "_2500_Bucks_1".Split('_') gives
			// "", "2500", "Bucks", "1", and index 1 is "2500", so 2500 bucks are taken back.
			_earnedBucks = int.Parse(_product.ToString().Split ('_')[1]);
			PlayerProfile.Instance.EarnedBucks(-_earnedBucks);
		}else if (_isSubscription){
			PlayerProfile.Instance.SetStat(PlayerProfile.StatType.Owns_Subscription_Cars, 0);
		}
		else{
			PlayerProfile.Instance.SetStat(PlayerProfile.StatType.Double_Coins_Value,0);
		}
		
		// The reversed stat is saved to disk at once.
		PlayerProfile.Instance.SaveEverythingToDisk();
	}
	
	public void OnManagerRestoredItem(string item) {
		Debug.Log("OnManagerRestoredItem: "+item);
		
		// Only the two non-bucks products are restored. The checks are separate ifs, so if both
		// ids match, Subscription_Cars wins. If neither matches, Null is passed on.
		InAppHelper.Product _p = InAppHelper.Product.Null;
		if (item.Contains(InAppHelper.Instance.productIdList[InAppHelper.Product.Double_Coins_Value])){
			_p = InAppHelper.Product.Double_Coins_Value;
		}
		if (item.Contains(InAppHelper.Instance.productIdList[InAppHelper.Product.Subscription_Cars])){
			_p = InAppHelper.Product.Subscription_Cars;
		}
		
		InAppHelper.Instance.RestoreProduct(_p);
		GameManager.DisableAds();
	}
	
	public void OnManagerPurchaseCanceledItem(string item) {
		Debug.Log("OnManagerPurchaseCanceledItem: "+item);
		GoogleAnalyticsFacade.trackEvent ("Purchased Canceled", item, string.Empty, 0);
	}
	
	
	public void OnManagerPurchaseExpiredItem(string item) {
		Debug.Log("OnManagerPurchaseExpiredItem: "+item);
		
		InAppHelper.Product _p = InAppHelper.Product.Null;
		// Only the subscription's expiry is acted on; other ids are logged and ignored.
		if (item.Contains(InAppHelper.Instance.productIdList[InAppHelper.Product.Subscription_Cars])){
			_p = InAppHelper.Product.Subscription_Cars;
			InAppHelper.Instance.ResolveSubscriptionExpired(_p);
		}
	}
	
	

	/// <summary>
	/// The type string is checked against both enum names, so one message can turn off in-app
	/// purchases, subscriptions, or both.
	/// </summary>
	public void OnManagerPurchaseNotSupported(string type) {
		if (type.Contains( InAppPurchaseFacade.InAppType.InApp.ToString() ) ){
			GameManager.instance.inappsAllowed = false;
		}
		if (type.Contains( InAppPurchaseFacade.InAppType.Subscription.ToString() ) ){
			GameManager.instance.subscriptionsAllowed = false;
		}
	}
}
