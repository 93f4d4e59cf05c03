/*
 * Handles a subscription offer panel whose own button and close button both target this component.
 * A click starts a purchase of the car subscription. Closing switches the game to GameOver, hides
 * this panel, shows the game-over menu with carZ, and may show banner ads.
 */
using UnityEngine;

public class SubscriptionManager : MonoBehaviour {
	
	public UIButton closeButton;
	
	private bool hasFocus = true;
	
	internal float carZ;
	
	
	// Use this for initialization
	void Start ()
	{
		GetComponent<UIButton>().scriptWithMethodToInvoke = this;
		closeButton.scriptWithMethodToInvoke = this;
	}
	
	private void ClickedSubscription() {
		InAppHelper.ProductType type = InAppHelper.ProductType.Subscription;
		InAppHelper.Product product = InAppHelper.Product.Subscription_Cars;
		
        // The cast requires the dictionary entry for this product to be a SimpleProduct.
        ProductList.SimpleProduct prod = (ProductList.SimpleProduct)ProductList.Instance.productsDictionary[product];
		float finalPrice = prod.price; 
		
		InAppHelper.Instance.PurchaseProduct(type, product);
		if(GameManager.instance.SFXEnabled)
			CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot (CarSoundFX.instance.buttonClickInAudioSource.clip);
	}
	
	public void CloseSubscription()
	{
		// The state becomes GameOver before the panel hides, and the game-over menu is updated
		// from carZ, which must be set before closing.
		GameManager.instance.gameState = GameManager.GameState.GameOver;
		if(GameManager.instance.SFXEnabled)
			CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot (CarSoundFX.instance.buttonClickOutAudioSource.clip);
		gameObject.SetActiveRecursively(false);
		if(GameManager.instance.gameOverMenu) {
		  GameManager.instance.gameOverMenu.SetActiveRecursively(true);
		  GameManager.instance.gameOverMenu.GetComponent<GameOverMenu>().UpdateHUD(carZ);
			GameManager.instance.gameOverMenu.GetComponent<GameOverMenu>().SetGameOverButtonsState(false);
		}
		// Banners are shown only when an ad listener exists and the profile allows ads.
		if(GameManager.instance.adSystemListener && PlayerProfile.Instance.ShowAds) GameManager.instance.adSystemListener.ShowBannerAds();
	}
	
	
	
}
