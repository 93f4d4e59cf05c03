/*
 * Runs a car selection roulette on a scroll list. It tracks the centred car, scales and animates
 * the items, shows a lock or play overlay by ownership, shows a price banner for unowned cars and
 * brings in the matching car panel. The saved "ChosenPlayerCar" falls back to 0 when the profile
 * reports that car unowned, and only owned or subscription-covered cars are saved. List snaps and
 * InitialSetup both go through SetCar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RouletteControl : MonoBehaviour
{
	public GameObject priceBg;
	public RouletteMenu currentMenu;
	public UIPanelManager carPanelManager;
	public UIScrollList list;
	
	public Vector3 selectedItemScale;
	public Vector3 otherItemsScale;
	
	public Vector3 selectedItemNamePosition;
	public Vector3 otherItemNamePosition;
		
	internal int currentCar;
	internal int totalCars;
			
	/// <summary>
	/// SetCar reads GoToItem to scroll the list to the car, and AnimateSprite to play the pop and
	/// panel animations instead of setting scales at once.
	/// </summary>
	enum Params
	{
		GoToItem,
		AnimateCar,
		AnimateSprite
	}
	public enum RouletteMenu
	{
		Garage,
		Main
	}

	PlayerProfile pProfile = null;
	/// <summary>
	/// Cleared on pause and set on resume; ToggleRouletteControl copies it onto the list.
	/// </summary>
	protected bool rouletteIsEnabled = true;

	void Start ()
	{
		
		pProfile = PlayerProfile.Instance;
		
		if (pProfile.GetStat(PlayerProfile.StatType.OwnsCar, (PlayerProfile.CarType)PlayerPrefs.GetInt("ChosenPlayerCar")) == 0)
		{
			PlayerPrefs.SetInt("ChosenPlayerCar", 0);
		}

		int chosenCar = PlayerPrefs.GetInt("ChosenPlayerCar");		
		list.GetItem(chosenCar).transform.FindChild("PlayOverlay").gameObject.SetActiveRecursively(true);
		list.AddItemSnappedDelegate(ItemJustSnapped);
		StartCoroutine(InitialSetup(chosenCar));
	}
	
	/// <summary>
	/// Repeats the ownership check and setup from Start on each enable, once PlayerProfile exists
	/// and the list returns the saved item.
	/// </summary>
	void OnEnable ()
	{
		int chosenCar = PlayerPrefs.GetInt("ChosenPlayerCar");
		if (PlayerProfile.Instance && list.GetItem(chosenCar) != null)
		{
			
			pProfile = PlayerProfile.Instance;

			if (pProfile.GetStat(PlayerProfile.StatType.OwnsCar, (PlayerProfile.CarType)PlayerPrefs.GetInt("ChosenPlayerCar")) == 0)
			{
				PlayerPrefs.SetInt("ChosenPlayerCar", 0);
			}

			list.GetItem(chosenCar).transform.FindChild("PlayOverlay").gameObject.SetActiveRecursively(true);
			StartCoroutine(InitialSetup(chosenCar));
		}
	}
	
	void OnDisable ()
	{
		ResetCarSprites();
	}

	/// <summary>
	/// Walks all items, inactive ones included, and resets child sprites by name substring. Play
	/// overlay and background go to selectedItemScale, the lock to 0.7, and the car name to zero
	/// scale at the origin.
	/// </summary>
	public void ResetCarSprites ()
	{
		RouletteItem[] rouletteItems;
		rouletteItems = transform.GetComponentsInChildren<RouletteItem>(true);
		foreach (RouletteItem rouletteItem in rouletteItems) 
		{
			PackedSprite[] packedSprites;
			packedSprites = rouletteItem.transform.GetComponentsInChildren<PackedSprite>(true);
			foreach (PackedSprite packedSprite in packedSprites)
			{
				if (packedSprite.name.Contains("PlayOverlay"))
				{
					packedSprite.transform.localScale = selectedItemScale;
				}
				if (packedSprite.name.Contains("Lock"))
				{
					packedSprite.transform.localScale = new Vector3(0.7f, 0.7f);
				}
				if (packedSprite.name.Contains("Background"))
				{
					packedSprite.transform.localScale = selectedItemScale;
				}
				if (packedSprite.name.Contains("CarName"))
				{
					packedSprite.transform.localScale = Vector3.zero;
					packedSprite.transform.localPosition = Vector3.zero;
				}
				
			}
		}
	}
	
	/// <summary>
	/// Divides the camera's screen width by this object's x scale so the viewable area spans the
	/// screen in the list's local units, e.g. width 10 at scale 2 gives 5.
	/// </summary>
	void SetScreenSize ()
	{
		Camera uiCamera = null;
		switch (currentMenu)
		{
			case RouletteMenu.Main:
				uiCamera = GameObject.Find("Main Menu Ortho Camera").camera;
				break;
			case RouletteMenu.Garage:
				uiCamera = GameObject.Find("Garage Camera").camera;
				break;
		}
		float screenWidth = Utilities.Instance.ScreenSize(uiCamera).x;
		list.viewableArea.x = screenWidth / transform.localScale.x;
	}
	
	/// <summary>
	/// Waits for the end of the frame, then jumps to the car without animation or sound. The loop
	/// sets the locks first, and the overlay line after it leaves the play overlay active only on
	/// the given car, whatever the ownership.
	/// </summary>
	public IEnumerator InitialSetup (int car)
	{
		yield return new WaitForEndOfFrame();
		totalCars = list.sceneItems.Length;
		List<Params> p = new List<Params>();
		p.Add(Params.GoToItem);
		SetCar (car, p, false);
		SetScreenSize();

		for (int i = 0; i < totalCars; ++i)
		{
			SetupCarLock(i);
			list.GetItem(i).transform.FindChild("PlayOverlay").gameObject.SetActiveRecursively(i == car);
		}
	}
	
	/// <summary>
	/// Snaps onto the current car are ignored; other snaps select with animation and sound but no
	/// scroll.
	/// </summary>
	void ItemJustSnapped (IUIListObject item)
	{
		int car = item.Index;
		if (car != currentCar)
		{
			List<Params> p = new List<Params>();
			p.Add(Params.AnimateCar);
			p.Add(Params.AnimateSprite);
			SetCar (car, p, true);
		}
	}
	
	/// <summary>
	/// A tap on another car only scrolls to it in 0.5 s, and the snap then selects it. On the
	/// centred car, an owned car starts the game from the main menu and an unowned car starts a
	/// purchase.
	/// </summary>
	public void ClickedCar (int index)
	{
		if (currentCar != index)
		{
			list.ScrollToItem(index, 0.5f);
		}
		else
		{
			if (pProfile.GetStat(PlayerProfile.StatType.OwnsCar, (PlayerProfile.CarType)index) > 0 || pProfile.GetStat(PlayerProfile.StatType.Owns_Subscription_Cars) > 0)
			{
				if (currentMenu == RouletteMenu.Main)
				{
					ResetCarSprites();
					GameManager.instance.mainMenu.GetComponent<MainMenu>().PlayGame();
				}
			}
			else
			{
				InAppHelper.ProductType prodType = InAppHelper.ProductType.Car;
				// Car index i maps to product value i + 14, the same offset used in ClickedPriceBG
				// and SetupCarPrice.
				InAppHelper.Product prod = (InAppHelper.Product)(index + 14);
				ProductList.SimpleProduct prodSimple = (ProductList.SimpleProduct)ProductList.Instance.productsDictionary[prod];
				float prodPrice = prodSimple.price;
				InAppHelper.Instance.PurchaseProduct(prodType, prod, prodPrice);
			}
			if (GameManager.instance.SFXEnabled && currentMenu == RouletteMenu.Garage)
			{
				CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);		
			}
		}
	}

	public void ClickedPriceBG ()
	{
		InAppHelper.ProductType prodType = InAppHelper.ProductType.Car;
		InAppHelper.Product prod = (InAppHelper.Product)(currentCar + 14);
		ProductList.SimpleProduct prodSimple = (ProductList.SimpleProduct)ProductList.Instance.productsDictionary[prod];
		float prodPrice = prodSimple.price;
		InAppHelper.Instance.PurchaseProduct(prodType, prod, prodPrice);
		if (GameManager.instance.SFXEnabled && currentMenu == RouletteMenu.Garage)
		{
			CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);		
		}
	}
	
	void SetCar (int car)
	{
		List<Params> p = new List<Params>();
		p.Add(Params.GoToItem);
		p.Add(Params.AnimateCar);
		p.Add(Params.AnimateSprite);
		SetCar (car, p, true);
	}
	
	/// <summary>
	/// Sets currentCar first, saves the choice only if owned, then updates item scales, price, lock
	/// and panel. Animated mode scrolls in 0.8 s; otherwise the panel appears immediately and the
	/// scroll takes 0 s.
	/// </summary>
	void SetCar (int car, List<Params> p, bool playSound)
	{
		currentCar = car;
		bool owns = pProfile.GetStat(PlayerProfile.StatType.OwnsCar, (PlayerProfile.CarType)car) > 0 || pProfile.GetStat(PlayerProfile.StatType.Owns_Subscription_Cars) > 0;
		bool animated = p.Contains(Params.AnimateSprite);
		bool goToItem = p.Contains(Params.GoToItem);

		if (owns)
		{
			PlayerPrefs.SetInt("ChosenPlayerCar", car);
			PlayerPrefs.Save ();
		}
		list.SetSelectedItem(car);
		UpdateCarSprite(car, animated);
		// owns is passed as hide, so the price shows only for unowned cars.
		SetupCarPrice(car, owns, animated);
		 SetupCarLock(car);
		float scrollSpeed;
		if (animated)
		{
			carPanelManager.BringIn(car, UIPanelManager.MENU_DIRECTION.Forwards);
			scrollSpeed = 0.8f;
		}
		else
		{
			carPanelManager.BringInImmediate(car);
			scrollSpeed = 0f;
		}
		if (goToItem)
		{
			list.ScrollToItem(car, scrollSpeed);			
		}
		// Clears the caller's list, so a passed-in list is empty afterwards.
		p.Clear();
		if (playSound)
		{
			if (CarSoundFX.instance)
			{
				CarSoundFX.instance.carSelectionSFXPlay();
			}
		}		
	}

	/// <summary>
	/// Hiding plays the out animation and deactivates the banner after that clip's length, or with
	/// no delay when not animated. Showing reactivates the banner, plays the in animation and
	/// writes the product price into both text sprites.
	/// </summary>
	public void SetupCarPrice (int car, bool hide, bool animated)
	{
		Transform priceHudTransform = priceBg.transform;
		if (hide)
		{
			priceBg.animation.Play("PriceBgOut");
			Invoke("DisablePriceHud", animated ? priceBg.animation.GetClip("PriceBgOut").length : 0);
		}
		else
		{
			priceBg.SetActiveRecursively(true);
			priceBg.animation.Play("PriceBgIn");
			SpriteText ctf, ctb;
			ctf = priceHudTransform.FindChild("PriceF").GetComponent<SpriteText>();
			ctb = priceHudTransform.FindChild("PriceB").GetComponent<SpriteText>();
			InAppHelper.Product prod = (InAppHelper.Product)(14 + car);
			ProductList.SimpleProduct prodSimple = (ProductList.SimpleProduct)ProductList.Instance.productsDictionary[prod];
			ctf.Text = prodSimple.price.ToString();
			ctb.Text = prodSimple.price.ToString();
		}
	}

	void DisablePriceHud ()
	{
		priceBg.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Only items with a Lock child change, and for them ownership makes either the play overlay or
	/// the lock active, never both.
	/// </summary>
	public void SetupCarLock (int car)
	{
		IUIListObject carObj = list.GetItem(car);
		Transform lockSprite = carObj.transform.FindChild("Lock");
		if (lockSprite)
		{
			bool owns = pProfile.GetStat(PlayerProfile.StatType.OwnsCar, (PlayerProfile.CarType)carObj.Index) > 0 || pProfile.GetStat(PlayerProfile.StatType.Owns_Subscription_Cars) > 0;
			
			carObj.transform.FindChild("PlayOverlay").gameObject.SetActiveRecursively(owns);
			lockSprite.gameObject.SetActiveRecursively(!owns);
		}
	}
	
	/// <summary>
	/// Without animation, the selected item gets selectedItemScale and a full-size name at
	/// selectedItemNamePosition, and the others get otherItemsScale and a zero-size name. With
	/// animation, the selected item plays PopIn plus Main or Garage, and PopOut runs only on items
	/// whose background is still above 0.9 x scale.
	/// </summary>
	public void UpdateCarSprite (int car, bool animated)
	{
		for (int i = 0; i < totalCars; ++i)
		{
			IUIListObject carObj = list.GetItem(i);
			Vector3 backgroundScale;
			Vector3 carNameScale;
			Vector3 carNamePosition;
			if (carObj.Index == car)
			{
				backgroundScale = selectedItemScale;
				carNameScale = new Vector3(1, 1f, 1);
				carNamePosition = selectedItemNamePosition;
			}
			else
			{
				backgroundScale = otherItemsScale;
				carNameScale = new Vector3(0, 0, 1);
				carNamePosition = otherItemNamePosition;
				
			}
			
			Transform carNameB = carObj.transform.FindChild("CarName");
			
			if (animated)
			{
				string type = currentMenu == RouletteMenu.Main ? "Main" : "Garage";
				if (carObj.Index == car)
				{
					carObj.gameObject.animation.Play("PopIn" + type);
				}
				else if (carObj.transform.FindChild("Background").localScale.x > 0.9f)
				{
					carObj.gameObject.animation.Play("PopOut" + type);
				}
				
			}
			else
			{
				carObj.transform.FindChild("Background").localScale = backgroundScale;
				carNameB.localScale = carNameScale;
				carNameB.localPosition = carNamePosition;
			}
		}
	}
	
	void ToggleRouletteControl ()
	{
		if (list != null)
			list.controlIsEnabled = rouletteIsEnabled;
		else
			Invoke("ToggleRouletteControl", 1f);
	}
	
	/// <summary>
	/// Input is cut at once on pause, but it is restored only 2 s after resume.
	/// </summary>
	void OnApplicationPause ( bool pause ) 
	{
		if (pause)
		{
			rouletteIsEnabled = false;
			ToggleRouletteControl();
		}
		else
		{
			rouletteIsEnabled = true;
			Invoke("ToggleRouletteControl", 2f);
		}
	}
}
