// The shop's rules: InAppHelper's confirmations and pack offers, InAppAlertDialog's
// YES and NO answers, and InAppManager's callbacks, sent as the store plug-in sends them.
using UnityEngine;
using Xunit;
using P = InAppHelper.Product;
using T = InAppHelper.ProductType;

public class StoreRulesTests : GameTest
{
	public StoreRulesTests()
	{
		StartGame();
	}

	static string Id(P product)
	{
		// The product's store id as listed by InAppHelper.
		return InAppHelper.Instance.productIdList[product];
	}

	// The store plug-in's callback to the object InAppPurchaseFacade.Init was given.
	static void Store(string message, string arg)
	{
		// Reads the private callbackObject name, sends the message to that object, then runs one
		// frame so the reaction can take effect.
		GameObject.Find(Get<string>(InAppPurchaseFacade.Instance, "callbackObject")).SendMessage(message, arg);
		Host.Frame(Dt);
	}

	[Fact]
	public void Confirmations_NameTheProduct_AndCarryTypeProductPrice()
	{
		// 10000 bucks covers both prices, so confirmations open instead of pack offers.
		Profile.Bucks = 10000;
		InAppHelper.Instance.PurchaseProduct(T.Buck, P._2500_Bucks_1);
		// The payload joins type, product and price with underscores; the price is 0 when none is
		// passed.
		Check("Confirm Purchase!", "Do you want to buy 2500 Bucks?", "3_24_0");
		InAppHelper.Instance.PurchaseProduct(T.Utility, P.Second_Chance, 2000);
		Check("Confirm Purchase!", "Do you want to buy Second Chance?", "1_9_2000");
	}

	static void Check(string title, string message, string payload)
	{
		Assert.Equal(title, AlertDialogFacade.OpenDialog.title);
		Assert.Equal(message, AlertDialogFacade.OpenDialog.message);
		Assert.Equal(payload, AlertDialogFacade.OpenDialog.payload);
		// The dialog's answer goes to the object named InAppPurchasePlugin.
		Assert.Equal("InAppPurchasePlugin", AlertDialogFacade.OpenDialog.target);
	}

	[Theory]
	[InlineData(2500f, "Buy 2500 Bucks now!", "3_24_2500")]
	[InlineData(2501f, "Buy 8000 Bucks now!", "3_25_2501")]
	[InlineData(420000f, "Buy 420000 Bucks now!", "3_29_420000")]
	[InlineData(420001f, null, null)]                              // no pack covers it: nothing is offered
	public void ShortOfBucks_OffersTheFirstPackCoveringTheWholePrice(float price, string message, string payload)
	{
		// 100 bucks is short of every price in the cases; 2501 passes over the 2500 pack, which
		// doesn't cover the whole price, and gets the 8000 offer.
		Profile.Bucks = 100;
		InAppHelper.Instance.PurchaseProduct(T.Car, P.Car10_Cameron, price);

		// The ?. gives null when no dialog opened, which is what the last case expects.
		Assert.Equal(message, AlertDialogFacade.OpenDialog?.message);
		Assert.Equal(payload, AlertDialogFacade.OpenDialog?.payload);
		// An offer spends nothing.
		Assert.Equal(100, Profile.Bucks);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void AlertAnswers_YesBuysASkip_ShortYesDoesNothing_NoTracksOnlyBucksPurchases()
	{
		Profile.Bucks = 3000;
		string skipped = MissionAndAchievementManager.Instance.GetCurrentMissions()[1].GetName();
		InAppHelper.Instance.PurchaseProduct(T.Utility, P.Skip_Mission_2, 1000);
		// YES on a 1000-buck skip marks mission index 1 complete and leaves 3000 - 1000 = 2000
		// bucks.
		Answer(0);
		Assert.True(Profile.forceCompleteMission[1]);
		Assert.Equal(2000, Profile.Bucks);
		Assert.Equal("Purchase Complete!", AlertDialogFacade.OpenDialog.title);
		// The message quotes the mission name without its last character.
		Assert.Contains("\"" + skipped.Remove(skipped.Length - 1) + "\" will be completed", AlertDialogFacade.OpenDialog.message);
		Assert.Contains("Purchased With Bucks / Skip_Mission_2 purchased. /  / 0", GoogleAnalyticsFacade.events);
		Answer(0);                                                   // "YES" alone: no product
		Assert.Null(AlertDialogFacade.OpenDialog);
		Assert.Equal(2000, Profile.Bucks);

		InAppHelper.Instance.PurchaseProduct(T.Car, P.Car3_RatRod, 1000);
		// NO on a car priced in bucks buys nothing and logs a cancel event.
		Answer(1);
		Assert.Equal(0, Profile.GetStat(PlayerProfile.StatType.OwnsCar, PlayerProfile.CarType.RatRod));
		Assert.Contains("Purchased With Bucks Canceled / Car3_RatRod purchase cancelled. /  / 0", GoogleAnalyticsFacade.events);
		int events = GoogleAnalyticsFacade.events.Count;
		InAppHelper.Instance.PurchaseProduct(T.Buck, P._2500_Bucks_1);
		// NO on a bucks pack logs no event at all, so the event count stays the same.
		Answer(1);
		Assert.Equal(events, GoogleAnalyticsFacade.events.Count);
		Assert.Equal(2000, Profile.Bucks);
		Assert.Equal("", Errors);
	}

	[Theory]
	[InlineData(50000, 100000, 0)]      // the store's test id stands for the 50000 pack...
	[InlineData(50001, 50001, 1)]       // ...or, above 50000 bucks, for the subscription
	public void Purchased_TestId_IsThe50000Pack_OrTheSubscription_AndAdsGoOff(int bucks, int bucksAfter, int subscription)
	{
		Profile.Bucks = bucks;
		// android.test.purchased is Google Play's static test product id.
		Store("OnPurchasedItem", "android.test.purchased");

		// At 50000 bucks the 50000 pack is added (100000); at 50001 the bucks stay and the
		// subscription is granted instead.
		Assert.Equal(bucksAfter, Profile.Bucks);
		Assert.Equal(subscription, Profile.ownsSubscriptionCars);
		Assert.False(Profile.ShowAds);
		Assert.Equal(bucksAfter, PlayerPrefs.GetInt("Bucks"));
		Assert.Contains("Purchased / " + Id(subscription == 1 ? P.Subscription_Cars : P._50000_Bucks_4) + " /  / 0", GoogleAnalyticsFacade.events);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void Refund_TakesBackThePacksBucks_TheSubscription_OrDoubleCoins()
	{
		Profile.Bucks = 10000;
		Profile.ownsSubscriptionCars = 1;
		Profile.coinsValueLevel = 1;
		// Refunding the 8000 pack takes 8000 from 10000, leaving 2000, and touches no other
		// product.
		Store("OnPurchaseRefunded", Id(P._8000_Bucks_2));
		Assert.Equal(2000, Profile.Bucks);
		Assert.Equal(1, Profile.ownsSubscriptionCars);
		Store("OnPurchaseRefunded", Id(P.Subscription_Cars));
		Assert.Equal(0, Profile.ownsSubscriptionCars);
		Assert.Equal(1, Profile.coinsValueLevel);
		// Each refund undoes only its own product; the bucks stay at 2000 and the saved
		// Double_Coins_Value becomes 0.
		Store("OnPurchaseRefunded", Id(P.Double_Coins_Value));
		Assert.Equal(0, Profile.coinsValueLevel);
		Assert.Equal(2000, Profile.Bucks);
		Assert.Equal(2000, PlayerPrefs.GetInt("Bucks"));
		Assert.Equal(0, PlayerPrefs.GetInt("Double_Coins_Value"));
		Assert.Equal("", Errors);
	}

	[Fact]
	public void Restore_RaisesTheProductOneLevel_ExpiryEndsOnlyTheSubscription()
	{
		// A restore raises the product by one level, turns ads off, and opens a dialog naming the
		// product.
		Store("OnRestoredItem", Id(P.Double_Coins_Value));
		Assert.Equal(1, Profile.coinsValueLevel);
		Assert.False(Profile.ShowAds);
		Assert.Equal("Your purchase \"Double Coins Value\" has been restored!", AlertDialogFacade.OpenDialog.message);
		Answer(0);

		Store("OnRestoredItem", Id(P.Subscription_Cars));
		Assert.Equal(1, Profile.ownsSubscriptionCars);
		Answer(0);
		// Expiry of Double Coins changes nothing and opens no dialog; only the subscription's
		// expiry ends it and tells the player.
		Store("OnPurchaseExpired", Id(P.Double_Coins_Value));
		Assert.Null(AlertDialogFacade.OpenDialog);
		Assert.Equal(1, Profile.coinsValueLevel);
		Store("OnPurchaseExpired", Id(P.Subscription_Cars));
		Assert.Equal(0, Profile.ownsSubscriptionCars);
		Assert.Equal(0, PlayerPrefs.GetInt("Owns_Subscription_Cars"));
		Assert.Equal("Subscription Expired", AlertDialogFacade.OpenDialog.title);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void NotSupported_TurnsOffOnlyTheNamedKind()
	{
		// "Subscription" clears only subscriptionsAllowed; in-app purchases stay allowed until
		// "InApp" arrives.
		Store("OnPurchaseNotSupported", "Subscription");
		Assert.False(Get<bool>(Game, "subscriptionsAllowed"));
		Assert.True(Get<bool>(Game, "inappsAllowed"));
		Store("OnPurchaseNotSupported", "InApp");
		Assert.False(Get<bool>(Game, "inappsAllowed"));
		Assert.Equal("", Errors);
	}
}
