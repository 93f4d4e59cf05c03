// The garage, buying with bucks, buying with money (the store answers unpaid unless a
// test says otherwise), and the subscription offer; with the shop's branches.
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	public ShopTests()
	{
		// Every test starts at the main menu with no run under way.
		StartGame();
	}

	static string Text(GameObject root, string name)
	{
		// Finds the named child under root and returns its SpriteText's text.
		return Under(root, name).GetComponent<SpriteText>().Text;
	}

	static void OpenGarage()
	{
		Tap("Garage");
		// Thirty frames give the menu change time to finish.
		Host.Frames(30, Dt);
	}

	[Fact]
	public void Garage_ShowsEachCarsStats_OpensPanels_AndGoesBack_ToOnePanelOnTheNextVisit()
	{
		OpenGarage();
		Assert.Equal(GameManager.GameState.Garage, Game.gameState);
		Assert.True(Game.garageMenu.active);
		Assert.False(Game.mainMenu.active);
		// Next from the first car shows Leonardo at 60 bucks, and Previous returns to Marcatto.
		Tap("Next");
		Host.Frames(5, Dt);
		Assert.Equal("Leonardo Sedan", Text(Game.garageMenu, "Car Name"));
		Assert.Equal("60", Text(Game.garageMenu, "Cost"));
		Tap("Previous");
		Host.Frames(5, Dt);
		Assert.Equal("Marcatto Coupe", Text(Game.garageMenu, "Car Name"));

		Tap("Upgrades");
		Host.Frames(5, Dt);
		Assert.Equal("Upgrades", Text(Game.garageMenu, "Title"));
		Assert.Equal("40", Text(Under(Game.garageMenu, "Life"), "Price"));
		// The first Back goes from Upgrades to the Garage panel, the second leaves the garage for
		// the main menu.
		Tap("Back Button");
		Host.Frames(5, Dt);
		Assert.Equal("Garage", Text(Game.garageMenu, "Title"));
		Tap("Back Button");
		Host.Frames(30, Dt);
		Assert.Equal(GameManager.GameState.Menu, Game.gameState);
		Assert.True(Game.mainMenu.active);
		Assert.False(Game.garageMenu.active);
		OpenGarage();
		// On the next visit only one UIPanel may sit under Panels, so no panel from the last visit
		// is left open.
		Assert.Single(Under(Game.garageMenu, "Panels").GetComponentsInChildren<UIPanel>());
		Assert.Equal("", Errors);
	}

	[Fact]
	public void BuyACarAndAnUpgradeWithBucks_TheNextRunHasThem()
	{
		// 100 bucks pays exactly for the 60-buck car and the 40-buck Life upgrade, which leaves 0.
		Profile.Bucks = 100;
		OpenGarage();
		Tap("Next");
		Host.Frames(5, Dt);
		Tap("Buy Car");
		Assert.Equal("Do you want to buy Leonardo?", AlertDialogFacade.OpenDialog.message);
		// Answer 0 is YES in the confirmation dialog.
		Answer(0);
		Assert.Equal(1, Profile.GetStat(PlayerProfile.StatType.OwnsCar, PlayerProfile.CarType.Leonardo));
		Assert.Equal(40, Profile.Bucks);
		Assert.Equal("Leonardo purchased!", AlertDialogFacade.OpenDialog.title);
		Answer(0);

		Tap("Upgrades");
		Host.Frames(5, Dt);
		Tap("Life/Buy");
		Answer(0);
		Assert.Equal(1, Profile.GetStat(PlayerProfile.StatType.Life_Increase));
		Assert.Equal(0, Profile.Bucks);
		// Both purchases must also be written to PlayerPrefs under these keys.
		Assert.Equal(1, PlayerPrefs.GetInt("OwnsCar_Leonardo"));
		Assert.Equal(1, PlayerPrefs.GetInt("Life_Increase"));

		Tap("Back Button");
		Tap("Back Button");
		Host.Frames(30, Dt);
		// Selects roulette item 1, the slot the assertion below matches to playerCars[1].
		Game.rouletteControl.list.ScrollToItem(1, 0f);
		Host.Frames(5, Dt);
		Play();
		Assert.Same(Game.playerCars[1], Game.playerCar);
		// The bought Life upgrade must show in the run as 4 lives, both in Life and on the HUD.
		Assert.Equal(4, Life.Instance.currentLives);
		Assert.Equal("4", Under(Game.gameHud, "Lives").GetComponent<SpriteText>().Text);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void BucksPackAndDoubleCoins_PaidOnlyWhenTheStoreSaysSo()
	{
		OpenGarage();
		Tap("Bucks");
		Host.Frames(5, Dt);
		// The store answers unpaid here, so no bucks arrive, ads stay on, and a cancel event
		// carrying the pack's product id is logged.
		Tap("Pack 1/Buy");
		Answer(0);
		Assert.Equal(0, Profile.Bucks);
		Assert.True(Profile.ShowAds);
		Assert.Contains("Purchased Canceled / " + InAppHelper.Instance.productIdList[InAppHelper.Product._2500_Bucks_1] + " /  / 0", GoogleAnalyticsFacade.events);

		// The finally block puts the store back to unpaid answers even when an assertion inside
		// throws.
		InAppPurchaseFacade.Instance.SetAnswersPaidForTest(true);
		try {
			Tap("Pack 1/Buy");
			Answer(0);
			Assert.Equal(2500, Profile.Bucks);
			Assert.False(Profile.ShowAds);
			Assert.Equal("You just received 2500 bucks!", AlertDialogFacade.OpenDialog.message);
			Answer(0);
			Tap("Back Button");
			Tap("Upgrades");
			Host.Frames(5, Dt);
			Tap("Double Coins Value/Buy");
			Answer(0);
			Assert.Equal(1, Profile.coinsValueLevel);
			// With coinsValueLevel at 1, each bucks pickup is worth 2.
			Assert.Equal(2, InAppSetup.Instance.SetupBucksValue());
			// Buying Double Coins spends no bucks: the saved total is still 2500.
			Assert.Equal(2500, PlayerPrefs.GetInt("Bucks"));
		} finally {
			InAppPurchaseFacade.Instance.SetAnswersPaidForTest(false);
		}
		Assert.Equal("", Errors);
	}

	/// <summary>
	/// Plays a run, lets it settle, takes all three lives, then waits up to 90 frames for the
	/// subscription offer and 5 more for it to show.
	/// </summary>
	void GameOver()
	{
		Play();
		Host.Frames(30, Dt);
		Life.Instance.ChangeCurrentLives(-3);
		for (int i = 0; i < 90 && Game.gameState != GameManager.GameState.Subscription; i++)
			Host.Frame(Dt);
		Host.Frames(5, Dt);
	}

	[Fact]
	public void SubscriptionOffer_AfterGameOver_NoClosesIt_YesAsksTheStore()
	{
		GameOver();
		Assert.Equal(GameManager.GameState.Subscription, Game.gameState);
		Assert.True(Game.subscriptionManager.gameObject.active);

		Tap("Subscription");
		Assert.Equal("Confirm Subscription!", AlertDialogFacade.OpenDialog.title);
		// Answer 1 is NO; it closes the offer and goes on to the game-over menu.
		Answer(1);
		Assert.Equal(GameManager.GameState.GameOver, Game.gameState);
		Assert.False(Game.subscriptionManager.gameObject.active);
		Assert.True(Game.gameOverMenu.active);

		// Waits for the game-over menu to finish, then repeats the GameOver steps through Play
		// Again instead of Play.
		Host.Frames(120, Dt);
		Tap("Play Again");
		Host.Frames(30, Dt);
		Life.Instance.ChangeCurrentLives(-3);
		for (int i = 0; i < 90 && Game.gameState != GameManager.GameState.Subscription; i++)
			Host.Frame(Dt);
		Host.Frames(5, Dt);
		InAppPurchaseFacade.Instance.SetAnswersPaidForTest(true);
		try {
			Tap("Subscription");
			Answer(0);
		} finally {
			InAppPurchaseFacade.Instance.SetAnswersPaidForTest(false);
		}
		Assert.Equal(1, Profile.ownsSubscriptionCars);
		Assert.Equal(GameManager.GameState.GameOver, Game.gameState);
		// With the subscription owned, the Lock on roulette item 5 is hidden.
		Assert.False(Under(Game.rouletteControl.list.GetItem(5).gameObject, "Lock").active);
		Assert.Equal("", Errors);
	}
}
