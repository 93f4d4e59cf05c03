/*
 * Turns the reply from an in-app purchase dialog into a purchase or a cancellation report. The
 * message is "YES" or "NO" followed by underscore-separated integers, and the last three are read
 * as product type, product, and a type value passed on to InAppHelper. Upgrades, utilities and
 * cars are bought through InAppHelper and reported as successes. Double_Coins_Value instead starts
 * a store purchase through InAppPurchaseFacade. Bucks and subscriptions go straight to InAppHelper
 * without a report.
 */
using UnityEngine;

public class InAppAlertDialog : MonoBehaviour {

	void Start () {
	}
	
	void OnClick(string message)
	{
		if (message.StartsWith(Button.YES.ToString())) {
			// Tokens are counted from the end, so extra leading fields are ignored; for example,
			// "YES_2_5_1" gives productType 2, product 5 and type 1. Fewer than three tokens ends
			// the handler.
			string[] token = message.Replace("YES_", string.Empty).Split(new char[]{'_'});
			if(token.Length < 3)
			    return;
			int productType = int.Parse(token[token.Length - 3]);
			int product = int.Parse(token[token.Length - 2]);
			int type = int.Parse(token[token.Length - 1]);
			InAppHelper.ProductType pType = (InAppHelper.ProductType) productType;
			InAppHelper.Product p = (InAppHelper.Product) product;
			
			switch(pType){
			case InAppHelper.ProductType.Upgrade:
				if(p == InAppHelper.Product.Double_Coins_Value){
					InAppPurchaseFacade.Instance.Init(this.gameObject.name);
					InAppPurchaseFacade.Instance.RequestPurchase(InAppHelper.Instance.productIdList[p]);
				}
				else
				{
					InAppHelper.Instance.PurchaseUpgrade(p, type);
					TrackPurchaseSuccess(p);
				}
				break;
			case InAppHelper.ProductType.Utility:
				InAppHelper.Instance.PurchaseUtility(p, type);
				TrackPurchaseSuccess(p);
				break;
			case InAppHelper.ProductType.Car:
				InAppHelper.Instance.PurchaseCar(p, type);
				TrackPurchaseSuccess(p);
				break;
			case InAppHelper.ProductType.Buck:
				InAppHelper.Instance.PurchaseBuck(p);
				break;
			case InAppHelper.ProductType.Subscription:
				InAppHelper.Instance.PurchaseSubscription(p);
				break;
			}
			
		} else if (message.StartsWith(Button.NO.ToString())) {
			Debug.Log("Look, I clicked " + Button.NO.ToString());
			string[] token = message.Replace(Button.NO.ToString() + "_", string.Empty).Split(new char[]{'_'});
			if(token.Length >= 3)
			{
				int productType = int.Parse(token[token.Length - 3]);
				int product = int.Parse(token[token.Length - 2]);
				int type = int.Parse(token[token.Length - 1]);
				InAppHelper.ProductType pType = (InAppHelper.ProductType) productType;
				InAppHelper.Product p = (InAppHelper.Product) product;
				
				// Matches the cases that report a success in the YES branch, so only those get a
				// cancellation report.
				if(p != InAppHelper.Product.Double_Coins_Value && pType != InAppHelper.ProductType.Buck && pType != InAppHelper.ProductType.Subscription)
					TrackPurchaseCancelled(p);
			}
			
			// In the subscription state, declining a subscription offer closes the subscription
			// screen.
			if(GameManager.instance.gameState == GameManager.GameState.Subscription)
			{
				// This reads the second token of the raw message, "NO" included, so it is the
				// productType field of "NO_productType_product_type".
				int pType = int.Parse(message.Split(new char[]{'_'})[1]);
				if(pType == (int)InAppHelper.ProductType.Subscription)
					GameManager.instance.subscriptionManager.CloseSubscription();
			}
		}
	}
		
	private void TrackPurchaseSuccess(InAppHelper.Product product){
		string pName = product.ToString();
		int amount = 0;
		if(pName.StartsWith("Car")){
			// Car product names are read as "Car<n>_<name>". The number after "Car" is made
			// zero-based, so Car3_x gives CarType index 2, and the ownership stat for that car
			// becomes the reported amount.
			int newIndex = int.Parse(product.ToString().Split(new char[]{'_'})[0].Replace("Car", string.Empty));
			newIndex--;
			amount = PlayerProfile.Instance.GetStat(PlayerProfile.StatType.OwnsCar, (PlayerProfile.CarType)newIndex);
			pName = pName.Split(new char[]{'_'})[1];
		}else{
		    // Other products are cast to a StatType by their numeric value, so the two enums'
		    // values must line up.
		    amount = PlayerProfile.Instance.GetStat((PlayerProfile.StatType) product);
		}
		pName = pName.Replace("_", " ");
		GoogleAnalyticsFacade.trackEvent("Purchased With Bucks", product + " purchased.", string.Empty, amount);
	}
	
	private void TrackPurchaseCancelled(InAppHelper.Product product){
		string pName = product.ToString();
		int amount = 0;
		if(pName.StartsWith("Car")){
			int newIndex = int.Parse(product.ToString().Split(new char[]{'_'})[0].Replace("Car", string.Empty));
			newIndex--;
			amount = PlayerProfile.Instance.GetStat(PlayerProfile.StatType.OwnsCar, (PlayerProfile.CarType)newIndex);
			pName = pName.Split(new char[]{'_'})[1];
		}else{
		    amount = PlayerProfile.Instance.GetStat((PlayerProfile.StatType) product);
		}
		pName = pName.Replace("_", " ");
		GoogleAnalyticsFacade.trackEvent("Purchased With Bucks Canceled", product + " purchase cancelled.", string.Empty, amount);
	}
    
    private enum Button {
    	YES, NO
    }
}
