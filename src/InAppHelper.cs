/*
 * Turns shop requests into either an in-game bucks spend or a real-money store request, and
 * applies the results to the player profile. PurchaseProduct plays a click sound and, if the price
 * exceeds the balance, offers a bucks package. Otherwise it shows a confirmation dialog tagged
 * with type, product and price. PurchaseUpgrade, PurchaseUtility and PurchaseCar change stats,
 * deduct Bucks, save, and refresh the garage panel and car roulette. PurchaseBuck and
 * PurchaseSubscription only start a store request through the product id table; the Resolve
 * methods apply the store outcome. The lazily built singleton captures the profile, garage menu
 * and roulette once, on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class InAppHelper {
	
	private static InAppHelper instance;
	/// <summary>
	/// Store ids come out as "com." + user + "." + game + "." + suffix, using the values assigned
	/// last, so only the second pair of assignments reaches the table.
	/// </summary>
	private InAppHelper ()
	{
		string user = "Norvolin";
		string game = "CarRoadTrip";
		user = "mitetia";
		game = "roadtrip";
		
		// Only the six bucks packages, Double_Coins_Value and Subscription_Cars get store ids;
		// looking up any other product here throws KeyNotFoundException.
		productIdList = new Dictionary<Product, string>();
		productIdList.Add(Product._2500_Bucks_1, "com." + user + "." + game + ".coin_pkg_1");
		productIdList.Add(Product._8000_Bucks_2, "com." + user + "." + game + ".coin_pkg_2");
		productIdList.Add(Product._15000_Bucks_3, "com." + user + "." + game + ".coin_pkg_3c");
		productIdList.Add(Product._50000_Bucks_4, "com." + user + "." + game + ".coin_pkg_4b");
		productIdList.Add(Product._150000_Bucks_5, "com." + user + "." + game + ".coin_pkg_5");
		productIdList.Add(Product._420000_Bucks_6, "com." + user + "." + game + ".coin_pkg_6");
		productIdList.Add(Product.Double_Coins_Value, "com." + user + "." + game + ".double_coins");
		productIdList.Add(Product.Subscription_Cars, "com." + user + "." + game + ".cars_subscription");
		
		// These references are read once, so the first Instance access must come after
		// GameManager.instance exists and its garage menu and roulette are set up.
		pProfile = PlayerProfile.Instance;
		garage = GameManager.instance.garageMenu.GetComponent<GarageMenu>();
		roulette = GameManager.instance.rouletteControl;
	}
	public static InAppHelper Instance
	{
		get {
			if (instance == null) {
				instance = new InAppHelper();
			}		
			return instance;
		}
	}

	
	/// <summary>
	/// Several methods cast a Product to PlayerProfile.StatType by its integer value, so member
	/// order matters: Close_Shave_Bonus is 0, Car1_Marcatto 14, _2500_Bucks_1 24 and Null 30.
	/// </summary>
	public enum Product
    {
        Close_Shave_Bonus,
        Jump_Bonus,
        Life_Increase,
        Mileage_Bonus,
        Money_Bonus,
        Nitro_Speed_Bonus,
		Max_Nitro_Size_Bonus,
		Double_Coins_Value,
		Head_Start,
		Second_Chance,
        Skip_Mission_1,
        Skip_Mission_2,
        Skip_Mission_3,
		Subscription_Cars,
        Car1_Marcatto,
        Car2_Leonardo,
        Car3_RatRod,
        Car4_Manero,
        Car5_Lully,
        Car6_DeVille,
        Car7_Sasha56,
        Car8_WatsonWeiller,
        Car9_LittleAnnie,
        Car10_Cameron,
		_2500_Bucks_1,
		_8000_Bucks_2,
		_15000_Bucks_3,
		_50000_Bucks_4,
		_150000_Bucks_5,
		_420000_Bucks_6,
		Null
				
    }
	public enum ProductType
	{
		Upgrade,
		Utility,
		Car,
		Buck,
		Subscription,
		Null
	}
	//products Ids List
	public Dictionary<Product, string> productIdList;

    
	//COMP
	PlayerProfile pProfile;
	GarageMenu garage;
	RouletteControl roulette;

    /// <summary>
    /// Only the Buck and Subscription types are accepted without a price; they forward with price
    /// 0, which passes the balance check whenever Bucks is not negative. Any other type logs a
    /// message and pauses the editor through Debug.Break.
    /// </summary>
    public void PurchaseProduct(ProductType type, Product product)
    {
		if (type == ProductType.Buck)
		{
			PurchaseProduct(type,product,0);
		} else if (type == ProductType.Subscription)
		{
			PurchaseProduct(type,product,0);
		} else {
			Debug.Log("FODEU, ISSO NAO DEVERIA APARECER");
			Debug.Break();
		}
	}
	
	/// <summary>
	/// The final dialog argument packs type, product and price into one underscore-separated tag.
	/// For example, Car3_RatRod (16) as type Car (2) at price 5000 becomes "2_16_5000".
	/// </summary>
	public void PurchaseProduct(ProductType type, Product product, float price)
    {
		if (GameManager.instance.SFXEnabled){
			CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);
		}
		if (price > pProfile.Bucks)
		{
			OfferBucksForPrice(price);
		} else if (type == ProductType.Buck)
		{
			 // For _2500_Bucks_1 the underscores become spaces, giving " 2500 Bucks 1". Removing
			 // the last two characters leaves " 2500 Bucks". The length is taken from the original
			 // name, which Replace does not change.
			 AlertDialogFacade.ShowAlertDialog(
				"Confirm Purchase!",
				"Do you want to buy"+product.ToString().Replace("_"," ").Remove(product.ToString().ToCharArray().Length-2,2)+"?",
				"InAppPurchasePlugin",
				"OnClick",
				"Yes",
				"No",
				string.Empty,
	            ((int)type)+"_"+((int)product)+"_"+price,
				false
				);
		}  else if (type == ProductType.Subscription)
		{
			 AlertDialogFacade.ShowAlertDialog(
				"Confirm Subscription!",
				"Do you want to subscribe to current and upcoming cars?",
				"InAppPurchasePlugin",
				"OnClick",
				"Yes",
				"No",
				string.Empty,
	            ((int)type)+"_"+((int)product)+"_"+price,
				false
				);
		} else {
			string productName = product.ToString();
			// Car names keep only the part after the first underscore, so Car3_RatRod is shown as
			// "RatRod".
			if (productName.StartsWith("Car")){
				productName = productName.Split('_')[1];
				
			} else {
				productName = productName.Replace("_"," ");
			}
			AlertDialogFacade.ShowAlertDialog(
				"Confirm Purchase!",
				"Do you want to buy "+productName+"?",
				"InAppPurchasePlugin",
				"OnClick",
				"Yes",
				"No",
				string.Empty,
	            ((int)type)+"_"+((int)product)+"_"+price,
				false
				);
		}
    }

    /// <summary>
    /// The level is raised by one without touching Bucks. This relies on the product's number
    /// matching the intended StatType member.
    /// </summary>
    public void RestoreProduct(Product product)
    {
		int origValue = pProfile.GetStat((PlayerProfile.StatType)product);
		origValue++;
        Debug.Log("RestoreProduct: " + product.ToString() + "\nLevel: " + origValue);
		pProfile.SetStat((PlayerProfile.StatType)product, origValue);
		string productName = product.ToString().Replace("_"," ");
		
		AlertDialogFacade.ShowAlertDialog(
								"Purchase Restored!",
								"Your purchase \""+productName+"\" has been restored!",
								"null",
								"OnClick",
								"Back",
								string.Empty,
								string.Empty,
								string.Empty,
								false);
			UpdatePanel();
    }

	/// <summary>
	/// The stat level rises by one and the price is taken from Bucks before saving. Only
	/// Double_Coins_Value gets an extra confirmation dialog.
	/// </summary>
	public void PurchaseUpgrade(Product product, int price)
	{
		int origValue = pProfile.GetStat((PlayerProfile.StatType)product);
		origValue++;
		pProfile.SetStat((PlayerProfile.StatType)product, origValue);
		pProfile.Bucks -= price;
		pProfile.SaveEverythingToDisk();
		if (product == Product.Double_Coins_Value)
		{
			AlertDialogFacade.ShowAlertDialog(
								"Double Bucks purchased!",
								"Every buck you ride over is now worth twice as much!",
								"null",
								"OnClick",
								"Back",
								string.Empty,
								string.Empty,
								string.Empty,
								false);
		}
		
			UpdatePanel();
	}

	public void PurchaseUtility(Product product, int price)
	{
		int origValue = pProfile.GetStat((PlayerProfile.StatType)product);
		origValue++;
		// Any product whose name contains "Mission" skips the stat change. It marks a current
		// mission as force-completed instead.
		if (!product.ToString().Contains("Mission")){
			pProfile.SetStat((PlayerProfile.StatType)product, origValue);
		} else {
			// Skip_Mission_2 becomes "Skip_2" and then "2", giving index 1 into the current
			// missions list and into forceCompleteMission.
			int mID = (int.Parse(product.ToString().Replace("Mission_","").Replace("Skip_","")))-1;
			Mission boughtMission = MissionAndAchievementManager.Instance.GetCurrentMissions()[mID];
			pProfile.forceCompleteMission[mID] = true;
			string missionName = boughtMission.GetName();
			// The last character of the mission name is dropped before it is quoted in the dialog.
			missionName = missionName.Remove(missionName.Length-1);
			
			AlertDialogFacade.ShowAlertDialog(
								"Purchase Complete!",
								"Next time you play the game, \""+missionName+"\" will be completed!",
								"InAppPurchasePlugin",
								"OnClick",
								"Back",
								string.Empty,
								string.Empty,
								string.Empty,
								false);
		}
		pProfile.Bucks -= price;
		pProfile.SaveEverythingToDisk();
		UpdatePanel();
	}

	public void PurchaseCar(Product product, int price)
	{
		if (product.ToString().StartsWith("Car")){
			// The digits after "Car" give a 1-based id, so Car10_Cameron becomes 10 and then index
			// 9.
			int carId = int.Parse(product.ToString().Split('_')[0].Replace("Car",string.Empty));
			//	fix from 1-10 to 0-9
			carId--;
			if (!PlayerProfile.Instance.PurchasedAnyCar())
			{
				// The counter is added only when no car has been bought yet, so it is credited
				// once, on the first car purchase.
				RatingDialogMetaSystem.Instance.InitialGame += RatingDialogMetaSystem.Instance.gamesPlayedInSession;
			}
			pProfile.SetStat(PlayerProfile.StatType.OwnsCar,(PlayerProfile.CarType) carId ,1);
			pProfile.Bucks -= price;
			pProfile.SaveEverythingToDisk();
			
			string name = product.ToString().Split('_')[1];
			AlertDialogFacade.ShowAlertDialog(
								name + " purchased!",
								"You can now play with "+name+"!",
								"null",
								"OnClick",
								"Back",
								string.Empty,
								string.Empty,
								string.Empty,
								false);
			UpdatePanel();
			UpdateCarRoulette(carId);
		} else {
			Debug.Log("FODEU, ISSO NAO DEVERIA APARECER");
		}
	}

	/// <summary>
	/// Init runs before every request; the store id comes from productIdList, so the product must
	/// be one of the six bucks packages.
	/// </summary>
	public void PurchaseBuck(Product product)
	{
		if (product.ToString().Contains("Bucks")){
			
			string productString = productIdList[product];
			InAppPurchaseFacade.Instance.Init();
			InAppPurchaseFacade.Instance.RequestPurchase(productString);
		} else {
			Debug.Log("FODEU, ISSO NAO DEVERIA APARECER");
		}
	}

	public void PurchaseSubscription(Product product)
	{
		if (product.ToString().Contains("Subscription")){
			
			string productString = productIdList[product];
			InAppPurchaseFacade.Instance.Init();
			InAppPurchaseFacade.Instance.RequestPurchase(productString,InAppPurchaseFacade.InAppType.Subscription);
		} else {
			Debug.Log("FODEU, ISSO NAO DEVERIA APARECER");
		}
	}

	public void ResolvePurchaseBuck(Product product)
	{
		if (product.ToString().Contains("Bucks")){
			ProductList.SimpleProduct bought = ProductList.Instance.productsDictionary[product] as ProductList.SimpleProduct;
			// The package's effect value is turned to text and parsed as an int. A whole number
			// such as 2500 gives "2500"; an effect with a fractional part would make int.Parse
			// throw.
			pProfile.EarnedBucks(int.Parse(bought.effect.ToString()));
			pProfile.SaveEverythingToDisk();
			AlertDialogFacade.ShowAlertDialog(
								"Bucks purchased!",
								"You just received "+int.Parse(bought.effect.ToString())+" bucks!",
								"null",
								"OnClick",
								"Back",
								string.Empty,
								string.Empty,
								string.Empty,
								false);
			UpdatePanel();
		} else {
			Debug.Log("FODEU, ISSO NAO DEVERIA APARECER");
		}
	}

	/// <summary>
	/// The product entry is looked up, but only the ownsSubscriptionCars flag (set to 1) changes
	/// the profile.
	/// </summary>
	public void ResolvePurchaseSubscription(Product product)
	{
		if (product.ToString().Contains("Subscription")){
			ProductList.SimpleProduct bought = ProductList.Instance.productsDictionary[product] as ProductList.SimpleProduct; 
			
			pProfile.ownsSubscriptionCars = 1;
			pProfile.SaveEverythingToDisk();
			AlertDialogFacade.ShowAlertDialog(
								"Subscription Confirmed!",
								"now you can play with any car!",
								"null",
								"OnClick",
								"Back",
								string.Empty,
								string.Empty,
								string.Empty,
								false);
			UpdatePanel();
			// Roulette items 2 through 9 are re-priced and re-locked. Each item's PlayOverlay is
			// active only for the index stored in the ChosenPlayerCar preference.
			for (int i = 2; i < 10; i++) {
				UpdateCarRoulette(i);
				roulette.list.GetItem(i).transform.FindChild("PlayOverlay").gameObject.SetActiveRecursively(i==PlayerPrefs.GetInt("ChosenPlayerCar"));
			}
		} else {
			Debug.Log("FODEU, ISSO NAO DEVERIA APARECER");
		}
	}
	
	public void ResolveSubscriptionExpired(Product product)
	{
		if (product.ToString().Contains("Subscription")){
			ProductList.SimpleProduct bought = ProductList.Instance.productsDictionary[product] as ProductList.SimpleProduct;
			// Clearing the flag to 0 and repeating the same roulette refresh undoes what
			// ResolvePurchaseSubscription set up.
			pProfile.ownsSubscriptionCars = 0;
			pProfile.SaveEverythingToDisk();
			AlertDialogFacade.ShowAlertDialog(
								"Subscription Expired",
								"renew it to play with any car!",
								"null",
								"OnClick",
								"Back",
								string.Empty,
								string.Empty,
								string.Empty,
								false);
			UpdatePanel();
			for (int i = 2; i < 10; i++) {
				UpdateCarRoulette(i);
				roulette.list.GetItem(i).transform.FindChild("PlayOverlay").gameObject.SetActiveRecursively(i==PlayerPrefs.GetInt("ChosenPlayerCar"));
			}
		} else {
			Debug.Log("FODEU, ISSO NAO DEVERIA APARECER");
		}
	}

	/// <summary>
	/// The garage panel is refreshed only while the game is in the Garage state.
	/// </summary>
	private void UpdatePanel()
	{
		if (GameManager.instance.gameState == GameManager.GameState.Garage)
			garage.UpdatePanel(false);
	}
	private void UpdateCarRoulette(int car)
	{
		roulette.SetupCarPrice(car, true, true);
		roulette.SetupCarLock(car);
	}

	/// <summary>
	/// The effect values of every product whose name contains "BUCKS" are collected in the
	/// dictionary's enumeration order. Position i is then matched to a package by the switch, so
	/// that order must run from _2500_Bucks_1 to _420000_Bucks_6.
	/// </summary>
	private void OfferBucksForPrice(float price)
	{
		Product productNeeded = Product.Null;
		List<float> buckPrices = new List<float>();
		
		foreach(Product p in ProductList.Instance.productsDictionary.Keys)
		{
			if (p.ToString().ToUpper().Contains("BUCKS"))
			{
				ProductList.SimpleProduct pProduct = ProductList.Instance.productsDictionary[p] as ProductList.SimpleProduct;
				buckPrices.Add(pProduct.effect);
			}
		}
		
		// The loop runs one step past the end. The first package whose effect covers the price is
		// offered in a dialog, and break exits the loop. Reaching i == Count means no package was
		// large enough.
		for(int i=0; i<=buckPrices.Count; i++)
		{
			if (i < buckPrices.Count)
			{
				if (price <= buckPrices[i])
				{

					switch(i)
					{
						case 0 :
							productNeeded = Product._2500_Bucks_1;
							break;
						case 1 :
							productNeeded = Product._8000_Bucks_2;
							break;
						case 2 :
							productNeeded = Product._15000_Bucks_3;
							break;
						case 3 :
							productNeeded = Product._50000_Bucks_4;
							break;
						case 4 :
							productNeeded = Product._150000_Bucks_5;
							break;
						case 5 :
							productNeeded = Product._420000_Bucks_6;
							break;
					}
					
					// This uses the same name trimming as the bucks confirmation, and the tag
					// reuses the Buck type with the shortfall price.
					AlertDialogFacade.ShowAlertDialog("Not enough bucks!", "Buy"+productNeeded.ToString().Replace("_"," ").Remove(productNeeded.ToString().ToCharArray().Length-2,2)+" now!", "InAppPurchasePlugin", "OnClick", "Ok!", "No", string.Empty, ((int)ProductType.Buck)+"_"+((int)productNeeded)+"_"+price, false);
					break;
				}
			} else {
				// Here productNeeded is still Product.Null, whose name lacks "Bucks". PurchaseBuck
				// therefore only logs and starts no request.
				PurchaseBuck(productNeeded);
			}
		}
	}
}
