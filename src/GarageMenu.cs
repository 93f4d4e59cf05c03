/*
 * Runs the garage screen: it lays out a top bar scaled to the screen, lets the player browse cars
 * through a panel manager, and shows each car's stats and whether it is owned or for sale. Owned
 * cars are saved as the chosen car in PlayerPrefs under "ChosenPlayerCar", and both Start and
 * OnEnable fall back to car 0 when the saved car is not owned. Named panels for upgrades,
 * utilities and buck packs are filled from ProductList prices and PlayerProfile levels by a
 * coroutine that waits for the end of a frame first. Each Buy method hands a product type, product
 * and price to InAppHelper.Instance.PurchaseProduct. Update rewrites the bucks label from the
 * profile every frame.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// This class contains methods for garage
/// </summary>
public class GarageMenu : MonoBehaviour {
    /// <summary>
    /// Visible screen size in world units, taken from the GUI camera in OnEnable and used to size
    /// and place the top bar.
    /// </summary>
    private Vector3 screenSize;    
    /// <summary>
    /// Transform that is the top bar in garage menu to display back button and message
    /// </summary>
    public Transform barTop;    
    /// <summary>
    /// Width of the top bar
    /// </summary>
    private float barTopWidth;
    /// <summary>
    /// Height of the top bar
    /// </summary>
    private float barTopHeight;
    /// <summary>
    /// SpriteText to display the number of bucks available
    /// </summary>
    public SpriteText bucksAvailable;
    /// <summary>
    /// Total bucks available
    /// </summary>
    private int totalBucks;
    
    /// <summary>
    /// UIPanelManager manage different panels
    /// </summary>
    public UIPanelManager panelManager;
    /// <summary>
    /// UIPanelManager to manage different panels with scene items for different cars
    /// </summary>
    public UIPanelManager carPanelManager;
    /// <summary>
    /// Transform that contains sliders along with buy button
    /// </summary>
    public Transform carStats;
    /// <summary>
    /// Slider for car stats
    /// </summary>
    public UISlider[] carStatSlider;
    /// <summary>
    /// Button to go to the next car
    /// </summary>
    public UIButton nextCarButton;
    /// <summary>
    /// Button to go to the previous car
    /// </summary>
    public UIButton previousCarButton;

    /// <summary>
    /// Keeps track of car selected
    /// </summary>
    protected int currentCar;
    /// <summary>
    /// Stores the total cars
    /// </summary>
    protected int totalCars;    
    /// <summary>
    /// Camera to display GUI
    /// </summary>
    public Camera cam;
    
    /// <summary>
    /// Profile that supplies ownership, upgrade levels, mission flags and bucks; set in Awake, and
    /// reread from PlayerProfile.Instance in UpdatePanelText if it is still null there.
    /// </summary>
    private PlayerProfile pProfile;
    
    /// <summary>
    /// Unity calls Awake before OnEnable and Start, so the profile is assigned before either of
    /// them reads it.
    /// </summary>
    private void Awake()
    {
        pProfile = PlayerProfile.Instance;
        // When neither a GameManager nor a PlayerProfile singleton exists, a PlayerProfile is
        // added to this object, which gives this menu a profile of its own.
        if (GameManager.instance == null && pProfile == null)
            pProfile = gameObject.AddComponent<PlayerProfile>();
    }
    
    /// <summary>
    /// Repeats the car selection that OnEnable performs: a saved car that is not owned resets the
    /// choice to car 0, then that car's panel and stats are shown.
    /// </summary>
    void Start()
    {
        if (pProfile.GetStat(PlayerProfile.StatType.OwnsCar, (PlayerProfile.CarType)PlayerPrefs.GetInt("ChosenPlayerCar")) == 0)
        {
            PlayerPrefs.SetInt("ChosenPlayerCar", 0);
        }
        
        currentCar = PlayerPrefs.GetInt("ChosenPlayerCar");
        carPanelManager.BringInImmediate(currentCar);
        ShowCarStats(currentCar);
    }
    
    /// <summary>
    /// Runs each time the menu is enabled, including the first time before Start. It rebuilds the
    /// top bar layout for the current screen and then reselects the saved car.
    /// </summary>
    void OnEnable()
    {
        //screen size in world unit
        screenSize = Utilities.Instance.ScreenSize(cam);

        //setting width of the bar on top
        barTopWidth = barTop.GetComponent<PackedSprite>().width = screenSize.x;
        // The bar's width was just forced to the screen width on the line above, while its height
        // keeps whatever the sprite already has.
        barTopHeight = barTop.GetComponent<PackedSprite>().height;
        // Centred vertically, this moves the bar so its top edge meets the top of the screen; with
        // a screen height of 6 and a bar height of 1 the centre goes to y = 2.5, so the top edge
        // is at 3.
        barTop.localPosition = new Vector3(0, (screenSize.y - barTopHeight) / 2, barTop.localPosition.z);

        //adjust back button		
        Transform btn = barTop.FindChild("Back Button");
        // Points the back button at this component so that its press reaches a method on
        // GarageMenu, such as PressedBack.
        btn.GetComponent<UIButton>().scriptWithMethodToInvoke = GetComponent<GarageMenu>();
        // Puts the button's left edge on the bar's left edge: with a bar width of 10 and a button
        // width of 2, x = (-10 + 2) / 2 = -4.
        btn.localPosition = new Vector3((-barTopWidth + btn.GetComponent<UIButton>().width) / 2, btn.localPosition.y, btn.localPosition.z);

        //adjust bucks
        Transform itm = barTop.FindChild("Bucks");
        // Places the bucks text toward the right end of the bar, 1.5 units in from where half the
        // bar width minus the measured text width would put it.
        itm.localPosition = new Vector3((barTopWidth - itm.GetComponent<SpriteText>().GetWidth(string.Empty)) / 2 - 1.5f, itm.localPosition.y, itm.localPosition.z);

        //adjust title
        itm = barTop.FindChild("Title");
        // The title starts 0.05 units to the right of the back button's right edge, so this must
        // run after the back button has been moved.
        itm.localPosition = new Vector3(barTop.FindChild("Back Button").localPosition.x + (barTop.FindChild("Back Button").GetComponent<UIButton>().width / 2) + 0.05f, itm.localPosition.y, itm.localPosition.z);
        
        // An unowned saved car can be left after browsing or purchases change; resetting to 0
        // means car 0 is what gets shown in that case.
        if (pProfile.GetStat(PlayerProfile.StatType.OwnsCar, (PlayerProfile.CarType)PlayerPrefs.GetInt("ChosenPlayerCar")) == 0)
        {
            PlayerPrefs.SetInt("ChosenPlayerCar", 0);
        }
        currentCar = PlayerPrefs.GetInt("ChosenPlayerCar");
        carPanelManager.BringInImmediate(currentCar);
        ShowCarStats(currentCar);
    }
    
    /// <summary>
    /// Initialises the in-app purchase facade before asking it to restore purchases, then plays the
    /// click sound if sound effects are on.
    /// </summary>
    void PressedRestore()
    {
        InAppPurchaseFacade.Instance.Init();
        InAppPurchaseFacade.Instance.RestorePurchases();
        
        if (GameManager.instance.SFXEnabled)
        {
            CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);
        }
    }
    
    /// <summary>
    /// Only plays the click sound when sound effects are enabled; nothing else happens here.
    /// </summary>
    void PressedAchievements()
    {  
        if (GameManager.instance.SFXEnabled)
        {
            CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);
        }
    }

    /// <summary>
    /// On the first panel (index 0) back leaves the garage for the main menu, passing the state the
    /// game is in. Game states other than Garage and GameOver change nothing apart from the sound.
    /// On any other panel the title is reset to "Garage" and panel 0 is brought in.
    /// </summary>
    public void PressedBack()
    {
        if (panelManager.CurrentPanel.index == 0)
        {
            switch (GameManager.instance.gameState)
            {
                case GameManager.GameState.Garage:
                    GameManager.instance.OpenMainMenuFrom(GameManager.GameState.Garage);
                    break;
                case GameManager.GameState.GameOver:
                    GameManager.instance.OpenMainMenuFrom(GameManager.GameState.GameOver);
                    break;
            }
        }
        else
        {
            barTop.FindChild("Title").GetComponent<SpriteText>().Text = "Garage";
            panelManager.BringIn(0, UIPanelManager.MENU_DIRECTION.Forwards);
        }
        
        if (GameManager.instance.SFXEnabled)
        {
            CarSoundFX.instance.buttonClickOutAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickOutAudioSource.clip);
        }
    }
    
    //start of a section allowing for seamless panel changing in garage
    public void PreviousCar()
    {
        // The previous button is greyed out and disabled by ShowCarStats when the index is 0,
        // which keeps this decrement from moving below the first car through that button.
        ShowCarStats(--currentCar);
        EquipCar(currentCar);
        carPanelManager.BringInImmediate(currentCar);
        if (GameManager.instance.SFXEnabled)
        {
            CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);
        }
    }
    
    /// <summary>
    /// Mirrors PreviousCar. The next button is disabled on the last car, so the increment stays
    /// within the panel count when used through that button.
    /// </summary>
    public void NextCar()
    {
        ShowCarStats(++currentCar);
        EquipCar(currentCar);
        carPanelManager.BringInImmediate(currentCar);
        if (GameManager.instance.SFXEnabled)
        {
            CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);
        }
    }
    
    /// <summary>
    /// Updates the browsing buttons, the owned/buy footer, the car name, the cost and the four stat
    /// sliders for the car with the given index. The index is used both as a panel position and as
    /// a PlayerProfile.CarType value.
    /// </summary>
    private void ShowCarStats(int car)
    {
        // The car count is read lazily from the car panel manager on the first call and cached; it
        // stays 0 until this runs.
        if (totalCars == 0)
            totalCars = carPanelManager.panels.Count;
        
        // Both buttons are re-enabled first so that a button disabled for an earlier car recovers
        // when the player moves away from an end.
        previousCarButton.controlIsEnabled = true;
        previousCarButton.Color = Color.white;
        nextCarButton.controlIsEnabled = true;
        nextCarButton.Color = Color.white;

        // With 4 cars, index 0 disables previous and index 3 disables next. Because of the
        // else-if, a single car (index 0 = totalCars - 1) disables only previous.
        if (car == 0)
        {
            previousCarButton.controlIsEnabled = false;
            previousCarButton.Color = Color.gray;
        }
        else if (car == totalCars - 1)
        {
            nextCarButton.controlIsEnabled = false;
            nextCarButton.Color = Color.gray;
        }
        
                
        // A car counts as owned if its own OwnsCar stat is 1 or if the subscription stat is 1; any
        // other value counts as not owned.
        bool didBuy = pProfile.GetStat(PlayerProfile.StatType.OwnsCar, (PlayerProfile.CarType)car) == 1 || pProfile.GetStat(PlayerProfile.StatType.Owns_Subscription_Cars) == 1;
        
        // Exactly one of the two footers is active: "Bottom Own" when the car is owned, "Bottom
        // Buy" when it is not.
        carStats.FindChild("Bottom Own").gameObject.SetActiveRecursively(didBuy);
        carStats.FindChild("Bottom Buy").gameObject.SetActiveRecursively(!didBuy);
        //Name Stuff
        carStats.FindChild("Car Name").gameObject.SetActiveRecursively(true);
        carStats.FindChild("Car Name").GetComponent<SpriteText>().Text = Utilities.Instance.GetCarStatForKey((PlayerProfile.CarType)car, Utilities.CarStat.LongName);
        
        // The cost text is written only for unowned cars, because the buy footer is hidden
        // otherwise.
        if (!didBuy)
        {
            string str = Utilities.Instance.GetCarStatForKey((PlayerProfile.CarType)car, Utilities.CarStat.Cost);
            carStats.FindChild("Bottom Buy").GetComponentInChildren<SpriteText>().Text = str;
        }

        //Stats
        float newValue;
        // Each stat comes back as a string, is parsed as a float and is divided by 5 to give a
        // slider value; a stat of "3" gives 0.6. The slider to fill is picked by casting a CarStat
        // value to an array index.
        newValue = float.Parse(Utilities.Instance.GetCarStatForKey((PlayerProfile.CarType)car, Utilities.CarStat.Life)) / 5.0f;
        carStatSlider[(int)CarStat.Life].Value = newValue;
        newValue = float.Parse(Utilities.Instance.GetCarStatForKey((PlayerProfile.CarType)car, Utilities.CarStat.Handling)) / 5.0f;
        carStatSlider[(int)CarStat.Handling].Value = newValue;
        newValue = float.Parse(Utilities.Instance.GetCarStatForKey((PlayerProfile.CarType)car, Utilities.CarStat.Nitro)) / 5.0f;
        carStatSlider[(int)CarStat.Nitro].Value = newValue;
        // MaxSpeed from the car data fills the slider at the Speed index of CarStat.
        newValue = float.Parse(Utilities.Instance.GetCarStatForKey((PlayerProfile.CarType)car, Utilities.CarStat.MaxSpeed)) / 5.0f;
        carStatSlider[(int)CarStat.Speed].Value = newValue;
    }
    
    /// <summary>
    /// Saves the car as the chosen one only if it is owned or covered by the subscription. Browsing
    /// onto an unowned car therefore leaves the last owned choice saved.
    /// </summary>
    public void EquipCar(int index)
    {
        // Same ownership test as ShowCarStats, so a car that shows the "Bottom Own" footer is one
        // that this method will equip.
        if (pProfile.GetStat(PlayerProfile.StatType.OwnsCar, (PlayerProfile.CarType)index) == 1 || pProfile.GetStat(PlayerProfile.StatType.Owns_Subscription_Cars) == 1)
        {
            Debug.Log("Equiped car " + index);
            PlayerPrefs.SetInt("ChosenPlayerCar", index);
            PlayerPrefs.Save();
        }
    }
    
    /// <summary>
    /// Buys the car currently shown, looking up its price in ProductList before handing it to
    /// InAppHelper.
    /// </summary>
    public void BuyCar()
    {
        int index = currentCar;
        Debug.Log("Buy car: " + index.ToString());
        
        InAppHelper.ProductType type = InAppHelper.ProductType.Car;
        // Car products are found by adding 14 to the car index and casting the sum to Product; car
        // 2 gives the Product with value 16.
        InAppHelper.Product product = (InAppHelper.Product)(index+14);
        // The dictionary entry for a car is cast to a SimpleProduct, so each car product has to be
        // stored as that type.
        ProductList.SimpleProduct SP = (ProductList.SimpleProduct)ProductList.Instance.productsDictionary[product];
        float shortPrice = SP.price;
        
        InAppHelper.Instance.PurchaseProduct(type, product, shortPrice);
        
        if (GameManager.instance.SFXEnabled)
        {
            CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);
        }
        
    }
    
    //! Buy Close Shave Bonus
    void BuyCloseShaveBonus()
    {
		// Upgrade purchase: the player's current level for the upgrade is read from the profile
		// and used as an index into the product's list of levels, and that level's price is passed
		// to PurchaseProduct. BuyJumpBonus, BuyLifeIncrease, BuyMileageBonus, BuyNitroSize and
		// BuyNitroSpeed follow the same steps for their own stats and products.
		InAppHelper.ProductType type = InAppHelper.ProductType.Upgrade;
		InAppHelper.Product product = InAppHelper.Product.Close_Shave_Bonus;
        
        int gamesPlayed = pProfile.GetStat(PlayerProfile.StatType.Close_Shave_Bonus);
        ProductList.ProductWithLevels PWL = (ProductList.ProductWithLevels)ProductList.Instance.productsDictionary[product];
        ProductList.SimpleProduct SP = PWL.levelsProducts[gamesPlayed];
			
        float shortPrice = SP.price;
        
        // A purchase is made only while the level is below the number of levels; at level 2 of 3
        // the level-2 price is charged.
        if (gamesPlayed < PWL.levelsProducts.Count)
        {
		    InAppHelper.Instance.PurchaseProduct(type, product, shortPrice);
        }
        else
        {
            // When the level has reached the count, Debug.Break pauses the editor and no purchase
            // is made.
            Debug.Break();
        }
    }
    
    void BuyJumpBonus()
    {
		InAppHelper.ProductType type = InAppHelper.ProductType.Upgrade;
		InAppHelper.Product product = InAppHelper.Product.Jump_Bonus;
		
        int gamesPlayed = pProfile.GetStat(PlayerProfile.StatType.Jump_Bonus);
        ProductList.ProductWithLevels PWL = (ProductList.ProductWithLevels)ProductList.Instance.productsDictionary[product];
        ProductList.SimpleProduct SP = PWL.levelsProducts[gamesPlayed];
			
        float shortPrice = SP.price;
        
        if (gamesPlayed < PWL.levelsProducts.Count)
        {
		    InAppHelper.Instance.PurchaseProduct(type, product, shortPrice);
        }
        else
        {
            Debug.Break();
        }
    }
    
    void BuyLifeIncrease()
    {
		InAppHelper.ProductType type = InAppHelper.ProductType.Upgrade;
		InAppHelper.Product product = InAppHelper.Product.Life_Increase;
		
        int gamesPlayed = pProfile.GetStat(PlayerProfile.StatType.Life_Increase);
        ProductList.ProductWithLevels PWL = (ProductList.ProductWithLevels)ProductList.Instance.productsDictionary[product];
        ProductList.SimpleProduct SP = PWL.levelsProducts[gamesPlayed];
		
        float shortPrice = SP.price;

        if (gamesPlayed < PWL.levelsProducts.Count)
        {
		    InAppHelper.Instance.PurchaseProduct(type, product, shortPrice);
        }
        else
        {
            Debug.Break();
        }
    }

    void BuyMileageBonus()
    {
		InAppHelper.ProductType type = InAppHelper.ProductType.Upgrade;
		InAppHelper.Product product = InAppHelper.Product.Mileage_Bonus;
		
        int gamesPlayed = pProfile.GetStat(PlayerProfile.StatType.Mileage_Bonus);
        ProductList.ProductWithLevels PWL = (ProductList.ProductWithLevels)ProductList.Instance.productsDictionary[product];
        ProductList.SimpleProduct SP = PWL.levelsProducts[gamesPlayed];
			
        float shortPrice = SP.price;

        if (gamesPlayed < PWL.levelsProducts.Count)
        {
		    InAppHelper.Instance.PurchaseProduct(type, product, shortPrice);
        }
        else
        {
            Debug.Break();
        }
    }

    void BuyNitroSize()
    {
		InAppHelper.ProductType type = InAppHelper.ProductType.Upgrade;
		InAppHelper.Product product = InAppHelper.Product.Max_Nitro_Size_Bonus;
		
        int gamesPlayed = pProfile.GetStat(PlayerProfile.StatType.Max_Nitro_Size_Bonus);
        ProductList.ProductWithLevels PWL = (ProductList.ProductWithLevels)ProductList.Instance.productsDictionary[product];
        ProductList.SimpleProduct SP = PWL.levelsProducts[gamesPlayed];
        
        float shortPrice = SP.price;
        
        if (gamesPlayed < PWL.levelsProducts.Count)
        {
		    InAppHelper.Instance.PurchaseProduct(type, product, shortPrice);
        }
        else
        {
            Debug.Break();
        }
    }

    void BuyNitroSpeed()
    {
		InAppHelper.ProductType type = InAppHelper.ProductType.Upgrade;
		InAppHelper.Product product = InAppHelper.Product.Nitro_Speed_Bonus;
		
        int gamesPlayed = pProfile.GetStat(PlayerProfile.StatType.Nitro_Speed_Bonus);
        ProductList.ProductWithLevels PWL = (ProductList.ProductWithLevels)ProductList.Instance.productsDictionary[product];
        ProductList.SimpleProduct SP = PWL.levelsProducts[gamesPlayed];
			
        float shortPrice = SP.price;

        if (gamesPlayed < PWL.levelsProducts.Count)
        {
		    InAppHelper.Instance.PurchaseProduct(type, product, shortPrice);
        }
        else
        {
            Debug.Break();
        }
    }
    
    /// <summary>
    /// Head Start is priced from its level list like the upgrades, but the purchase is allowed only
    /// while the stat is below 1.
    /// </summary>
    void BuyHeadStart()
    {
		InAppHelper.ProductType type = InAppHelper.ProductType.Utility;
		InAppHelper.Product product = InAppHelper.Product.Head_Start;
		
        int gamesPlayed = pProfile.GetStat(PlayerProfile.StatType.Head_Start);
        ProductList.ProductWithLevels PWL = (ProductList.ProductWithLevels)ProductList.Instance.productsDictionary[product];
        ProductList.SimpleProduct SP = PWL.levelsProducts[gamesPlayed];
			
        float shortPrice = SP.price;

        if (gamesPlayed < 1)
        {
		    InAppHelper.Instance.PurchaseProduct(type, product, shortPrice);
        }
        else
        {
            Debug.Break();
        }
    }

    /// <summary>
    /// Double Coins Value is purchased with a price of 0 and is allowed only while its stat is
    /// below 1; ProductList is not read here.
    /// </summary>
    void BuyDoubleCoinsValue()
    {
		InAppHelper.ProductType type = InAppHelper.ProductType.Upgrade;
        InAppHelper.Product product = InAppHelper.Product.Double_Coins_Value;
	
        int gamesPlayed = pProfile.GetStat(PlayerProfile.StatType.Double_Coins_Value);
        
        float shortPrice = 0;
        
        if (gamesPlayed < 1)
        {
            InAppHelper.Instance.PurchaseProduct(type, product, shortPrice);
        }
        else
        {
            Debug.Break();
        }
    }
    
    /// <summary>
    /// Second Chance is a single SimpleProduct rather than a list of levels, and it can be bought
    /// only while its stat is below 1.
    /// </summary>
    void BuySecondChance()
    {
		InAppHelper.ProductType type = InAppHelper.ProductType.Utility;
		InAppHelper.Product product = InAppHelper.Product.Second_Chance;
		
        int gamesPlayed = pProfile.GetStat(PlayerProfile.StatType.Second_Chance);
        ProductList.SimpleProduct SP = (ProductList.SimpleProduct)ProductList.Instance.productsDictionary[product];
			
        float shortPrice = SP.price;
        
       	if (gamesPlayed < 1)
        {
            InAppHelper.Instance.PurchaseProduct(type, product, shortPrice);
        }
        else
        {
            Debug.Break();
        }
    }
    
    /// <summary>
    /// Skip Mission 1 is bought only if the profile has not already marked the first mission as
    /// force-completed. BuyMission2 and BuyMission3 do the same with slots 1 and 2 of
    /// forceCompleteMission.
    /// </summary>
    void BuyMission1()
    {
        InAppHelper.ProductType type = InAppHelper.ProductType.Utility;
        InAppHelper.Product product = InAppHelper.Product.Skip_Mission_1;
		ProductList.SimpleProduct SP = (ProductList.SimpleProduct)ProductList.Instance.productsDictionary[product];
			
        float shortPrice = SP.price;
    
        if(!pProfile.forceCompleteMission[0])
        {
            InAppHelper.Instance.PurchaseProduct(type,product,shortPrice);
        }
        else
        {
        }	
    }
    
    void BuyMission2()
    {
        InAppHelper.ProductType type = InAppHelper.ProductType.Utility;
        InAppHelper.Product product = InAppHelper.Product.Skip_Mission_2;
		ProductList.SimpleProduct SP = (ProductList.SimpleProduct)ProductList.Instance.productsDictionary[product];
			
        float shortPrice = SP.price;
    
        if(!pProfile.forceCompleteMission[1])
        {
            InAppHelper.Instance.PurchaseProduct(type,product,shortPrice);
        }
        else
        {
        }	
    }
    
    void BuyMission3()
    {
        InAppHelper.ProductType type = InAppHelper.ProductType.Utility;
        InAppHelper.Product product = InAppHelper.Product.Skip_Mission_3;
		ProductList.SimpleProduct SP = (ProductList.SimpleProduct)ProductList.Instance.productsDictionary[product];
			
        float shortPrice = SP.price;
    
        if(!pProfile.forceCompleteMission[2])
        {
            InAppHelper.Instance.PurchaseProduct(type,product,shortPrice);
        }
        else
        {
        }	
    }
    
    /// <summary>
    /// Buck packs are bought through the overload without a price, one method per pack from Pack 1
    /// to Pack 6.
    /// </summary>
    void BuyBucks1(){
	    InAppHelper.Instance.PurchaseProduct(InAppHelper.ProductType.Buck, InAppHelper.Product._2500_Bucks_1);
    }
    void BuyBucks2(){
	    InAppHelper.Instance.PurchaseProduct(InAppHelper.ProductType.Buck, InAppHelper.Product._8000_Bucks_2);
    }
    void BuyBucks3(){
	    InAppHelper.Instance.PurchaseProduct(InAppHelper.ProductType.Buck, InAppHelper.Product._15000_Bucks_3);
    }
    void BuyBucks4(){
	    InAppHelper.Instance.PurchaseProduct(InAppHelper.ProductType.Buck, InAppHelper.Product._50000_Bucks_4);
    }
    void BuyBucks5(){
	    InAppHelper.Instance.PurchaseProduct(InAppHelper.ProductType.Buck, InAppHelper.Product._150000_Bucks_5);
    }
    void BuyBucks6(){
	    InAppHelper.Instance.PurchaseProduct(InAppHelper.ProductType.Buck, InAppHelper.Product._420000_Bucks_6);
    }
    
    /// <summary>
    /// Refreshes the current panel without moving its scroll list.
    /// </summary>
    public void UpdatePanel()
    {
        UpdatePanel(false);
    }

    /// <summary>
    /// Both public overloads route to OpenPanel, so refreshing also plays the click sound when
    /// sound effects are on.
    /// </summary>
    public void UpdatePanel(bool scrollToTop)
    {
        OpenPanel(scrollToTop);
    }

    /// <summary>
    /// The overload without arguments scrolls the current panel's list back to its first item.
    /// </summary>
    void OpenPanel()
    {
        OpenPanel(true);
    }

    void OpenPanel(bool scrollToTop)
    {
        string panel = panelManager.CurrentPanel.gameObject.name;

        // A panel without a "Scroll List" child, such as the main car panel, skips the scroll
        // step.
        Transform ScrollList = panelManager.CurrentPanel.transform.FindChild("Scroll List");
        if (scrollToTop && ScrollList != null)
        {
            ScrollList.GetComponent<UIScrollList>().ScrollToItem(0, 0);
        }

        // The panel's name is captured before the coroutine starts, so the coroutine works on that
        // panel even if another panel is brought in while it waits.
        StartCoroutine(UpdatePanelText(panel));
        
        if (GameManager.instance.SFXEnabled)
        {
            CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);
        }
    }

    /// <summary>
    /// Selects what to fill by panel name: "Main Panel" reshows the car stats, while "Upgrades
    /// Panel", "Utilities Panel" and "Bucks Panel" walk the scene items of their scroll lists and
    /// set the buttons, prices and levels. Any other name only updates the title.
    /// </summary>
    IEnumerator UpdatePanelText(string panel)
    {
        //need to wait for a while to let all text mesh position updates ...
        yield return new WaitForEndOfFrame();

        // The title is the panel name without " Panel", so "Upgrades Panel" shows as "Upgrades".
        barTop.FindChild("Title").GetComponent<SpriteText>().Text = panel.Replace(" Panel", string.Empty);

        // A second end-of-frame wait comes before any item text is written.
        yield return new WaitForEndOfFrame();

        if (pProfile == null)
            pProfile = PlayerProfile.Instance;

        if (panel.CompareTo("Main Panel") == 0)
        {
            ShowCarStats(currentCar);
        }
        else
        {
            GameObject scrollList = panelManager.transform.FindChild(panel).FindChild("Scroll List").gameObject;

            if (panel.CompareTo("Upgrades Panel") == 0)
            {
                // Items are matched by their GameObject name. An item whose name matches no branch
                // keeps level 0 and numLevels 0, so its buy button ends up disabled below.
                foreach (GameObject item in scrollList.GetComponent<UIScrollList>().sceneItems)
                {
                    // attach buy method
                    GetItemBuyButton(item).scriptWithMethodToInvoke = gameObject.GetComponent<GarageMenu>();

                    // Price stays 0 when the player is at the top level, which SetItemPrice later
                    // shows as "N.A.".
                    int level = 0;
                    float price = 0f;
                    int numLevels = 0;

                    if (item.name.CompareTo("CloseShave") == 0)
                    {
                        InAppHelper.Product product = InAppHelper.Product.Close_Shave_Bonus;
                        
                        level = pProfile.GetStat(PlayerProfile.StatType.Close_Shave_Bonus);
                        ProductList.ProductWithLevels PWL = (ProductList.ProductWithLevels)ProductList.Instance.productsDictionary[product];
                        // The price shown is the one for the player's next level; with 5 levels
                        // and a stat of 5 the price stays 0.
                        if (level < PWL.levelsProducts.Count)
                        {
                            ProductList.SimpleProduct SP = PWL.levelsProducts[level];
			                price = SP.price;
			            }
                        numLevels = PWL.levelsProducts.Count;
                    }
                    else if (item.name.CompareTo("Jump") == 0)
                    {
                        InAppHelper.Product product = InAppHelper.Product.Jump_Bonus;
                        
                        level = pProfile.GetStat(PlayerProfile.StatType.Jump_Bonus);
                        ProductList.ProductWithLevels PWL = (ProductList.ProductWithLevels)ProductList.Instance.productsDictionary[product];
                        
                        if (level < PWL.levelsProducts.Count)
                        {
                            ProductList.SimpleProduct SP = PWL.levelsProducts[level];
			                price = SP.price;
			            }
                        numLevels = PWL.levelsProducts.Count;
                    }
                    else if (item.name.CompareTo("Life") == 0)
                    {
                        InAppHelper.Product product = InAppHelper.Product.Life_Increase;
                        level = pProfile.GetStat(PlayerProfile.StatType.Life_Increase);
                        ProductList.ProductWithLevels PWL = (ProductList.ProductWithLevels)ProductList.Instance.productsDictionary[product];
                        
                        if (level < PWL.levelsProducts.Count)
                        {
                            ProductList.SimpleProduct SP = PWL.levelsProducts[level];
			                price = SP.price;
			            }
                        numLevels = PWL.levelsProducts.Count;
                    }
                    else if (item.name.CompareTo("Mileage") == 0)
                    {
                        InAppHelper.Product product = InAppHelper.Product.Mileage_Bonus;
                        level = pProfile.GetStat(PlayerProfile.StatType.Mileage_Bonus);
                        ProductList.ProductWithLevels PWL = (ProductList.ProductWithLevels)ProductList.Instance.productsDictionary[product];
                        if (level < PWL.levelsProducts.Count)
                        {
                            ProductList.SimpleProduct SP = PWL.levelsProducts[level];
			                price = SP.price;
			            }
                        numLevels = PWL.levelsProducts.Count;
                    }
                    else if (item.name.CompareTo("NitroSize") == 0)
                    {
                        InAppHelper.Product product = InAppHelper.Product.Max_Nitro_Size_Bonus;
                        level = pProfile.GetStat(PlayerProfile.StatType.Max_Nitro_Size_Bonus);
                        ProductList.ProductWithLevels PWL = (ProductList.ProductWithLevels)ProductList.Instance.productsDictionary[product];
                        if (level < PWL.levelsProducts.Count)
                        {
                            ProductList.SimpleProduct SP = PWL.levelsProducts[level];
			                price = SP.price;
			            }
                        numLevels = PWL.levelsProducts.Count;
                    }
                    else if (item.name.CompareTo("NitroSpeed") == 0)
                    {
                        InAppHelper.Product product = InAppHelper.Product.Nitro_Speed_Bonus;
                        level = pProfile.GetStat(PlayerProfile.StatType.Nitro_Speed_Bonus);
                        ProductList.ProductWithLevels PWL = (ProductList.ProductWithLevels)ProductList.Instance.productsDictionary[product];
                        if (level < PWL.levelsProducts.Count)
                        {
                            ProductList.SimpleProduct SP = PWL.levelsProducts[level];
			                price = SP.price;
			            }
                        numLevels = PWL.levelsProducts.Count;
                    }
                    else if (item.name.CompareTo("Double Coins Value") == 0)
                    {
                        InAppHelper.Product product = InAppHelper.Product.Double_Coins_Value;

                        level = pProfile.GetStat(PlayerProfile.StatType.Double_Coins_Value);
                        ProductList.ProductWithLevels PWL = (ProductList.ProductWithLevels)ProductList.Instance.productsDictionary[product];
                        
                        // The restore button is wired and, when the upgrade is already owned,
                        // greyed out, but it is hidden a few lines later in every case.
                        GetItemRestoreButton(item).scriptWithMethodToInvoke = gameObject.GetComponent<GarageMenu>();
                        
                        // Only level 0 gets a price here; any other level keeps a price of 0.
                        if (level == 0)
                        {
                            ProductList.SimpleProduct SP = PWL.levelsProducts[level];
			                price = SP.price;
			            }
			            else
			            {
			                GetItemRestoreButton(item).controlIsEnabled = false;
                            GetItemRestoreButton(item).Color = Color.gray;
			            }
                            
                        numLevels = PWL.levelsProducts.Count;
                        
                        GetItemRestoreButton(item).gameObject.active = false;
                    }

                    // Reaching the level count greys out and disables the buy button; with 3
                    // levels this happens at level 3.
                    if (level == numLevels)
                    {
                        GetItemBuyButton(item).controlIsEnabled = false;
                        GetItemBuyButton(item).Color = Color.gray;
                    }

                    // Items whose names contain "Coins" have no level slider set and show their
                    // price in the bucks dollar format; all others get a locked slider and the
                    // plain price.
                    if (item.name.Contains("Coins") == false)
                    {
                        GetItemLevelSlider(item).controlIsEnabled = false;
                        // The slider level is capped at 5 to match the division by 5 in
                        // SetItemLevel, so levels 5 and 7 both fill the slider.
                        SetItemLevel(item, Mathf.Min(level, 5));
                        SetItemPrice(item, price);
                    }
                    else
                    {
                        SetBucksPrice(item, price);
                    }
                }
            }
            else if (panel.CompareTo("Utilities Panel") == 0)
            {
                // Utility items have no levels; a price of 0 after the checks below means the item
                // cannot be bought now.
                foreach (GameObject item in scrollList.GetComponent<UIScrollList>().sceneItems)
                {
                    // attach buy method
                    GetItemBuyButton(item).scriptWithMethodToInvoke = gameObject.GetComponent<GarageMenu>();

                    float price = 0f;
                    int level = 0;

                    if (item.name.CompareTo("Head Start") == 0)
                    {
                        InAppHelper.Product product = InAppHelper.Product.Head_Start;

                        level = pProfile.GetStat(PlayerProfile.StatType.Head_Start);
                        ProductList.ProductWithLevels PWL = (ProductList.ProductWithLevels)ProductList.Instance.productsDictionary[product];
                        if (level < PWL.levelsProducts.Count)
                        {
                            ProductList.SimpleProduct SP = PWL.levelsProducts[level];
			                price = SP.price;
			            }
                    }
                    if (item.name.CompareTo("Second Chance") == 0)
                    {
                        InAppHelper.Product product = InAppHelper.Product.Second_Chance;
                        if (pProfile.GetStat(PlayerProfile.StatType.Second_Chance) == 0)
                        {
                            ProductList.SimpleProduct SP = (ProductList.SimpleProduct)ProductList.Instance.productsDictionary[product];
			                price = SP.price;
			            }
                    }
                    if (item.name.CompareTo("Complete Mission 1") == 0)
                    {
                        InAppHelper.Product product = InAppHelper.Product.Skip_Mission_1;
                        
                        // A skip-mission item gets a price only when that mission slot holds a
                        // real mission and has not been force-completed; otherwise it stays at 0
                        // and is disabled.
                        if (MissionAndAchievementManager.Instance.GetCurrentMissions()[0].MType != Mission.MissionType.Null && !pProfile.forceCompleteMission[0])
                        {
                            ProductList.SimpleProduct SP = (ProductList.SimpleProduct)ProductList.Instance.productsDictionary[product];
			                price = SP.price;
			            }
                    }
                    if (item.name.CompareTo("Complete Mission 2") == 0)
                    {
                        InAppHelper.Product product = InAppHelper.Product.Skip_Mission_2;
                        if (MissionAndAchievementManager.Instance.GetCurrentMissions()[1].MType != Mission.MissionType.Null && !pProfile.forceCompleteMission[1])
                        {
                            ProductList.SimpleProduct SP = (ProductList.SimpleProduct)ProductList.Instance.productsDictionary[product];
			                price = SP.price;
			            }
                    }
                    if (item.name.CompareTo("Complete Mission 3") == 0)
                    {
                        InAppHelper.Product product = InAppHelper.Product.Skip_Mission_3;
                        if (MissionAndAchievementManager.Instance.GetCurrentMissions()[2].MType != Mission.MissionType.Null && !pProfile.forceCompleteMission[2])
                        {
                            ProductList.SimpleProduct SP = (ProductList.SimpleProduct)ProductList.Instance.productsDictionary[product];
			                price = SP.price;
			            }
                    }

                    // disable buy button if item already bought (check for price == 0)
                    if (price == 0)
                    {
                        // Greys out the buy button for zero-priced items; the same zero makes
                        // SetItemPrice show "N.A.".
                        GetItemBuyButton(item).controlIsEnabled = false;
                        GetItemBuyButton(item).Color = Color.gray;
                    }

                    SetItemPrice(item, price);
                }
            }
            else if (panel.CompareTo("Bucks Panel") == 0)
            {
                // Each buck pack shows its price and a description built from the product's
                // effect.
                foreach (GameObject item in scrollList.GetComponent<UIScrollList>().sceneItems)
                {
                    // attach buy method
                    GetItemBuyButton(item).scriptWithMethodToInvoke = gameObject.GetComponent<GarageMenu>();

                    // Starts at 1 rather than 0, so an item whose name matches no pack shows "$ 1"
                    // and an empty description.
                    double price = 1;
                    string description = string.Empty;

                    if (item.name.CompareTo("Pack 1") == 0)
                    {
                        InAppHelper.Product product = InAppHelper.Product._2500_Bucks_1;
                        ProductList.SimpleProduct SP = (ProductList.SimpleProduct)ProductList.Instance.productsDictionary[product];
			            price = SP.price;
			            // The description is built from the product's effect, so an effect of 2500
			            // reads "Get 2500 Bucks!".
			            description = "Get "+SP.effect.ToString()+" Bucks!";
                    }
                    if (item.name.CompareTo("Pack 2") == 0)
                    {
                        InAppHelper.Product product = InAppHelper.Product._8000_Bucks_2;
                        ProductList.SimpleProduct SP = (ProductList.SimpleProduct)ProductList.Instance.productsDictionary[product];
			            price = SP.price;
			            description = "Get "+SP.effect.ToString()+" Bucks!";
                    }
                    if (item.name.CompareTo("Pack 3") == 0)
                    {
                        InAppHelper.Product product = InAppHelper.Product._15000_Bucks_3;
                        ProductList.SimpleProduct SP = (ProductList.SimpleProduct)ProductList.Instance.productsDictionary[product];
			            price = SP.price;
			            description = "Get "+SP.effect.ToString()+" Bucks!";
                    }
                    if (item.name.CompareTo("Pack 4") == 0)
                    {
                        InAppHelper.Product product = InAppHelper.Product._50000_Bucks_4;
                        ProductList.SimpleProduct SP = (ProductList.SimpleProduct)ProductList.Instance.productsDictionary[product];
			            price = SP.price;
			            description = "Get "+SP.effect.ToString()+" Bucks!";
                    }
                    if (item.name.CompareTo("Pack 5") == 0)
                    {
                        InAppHelper.Product product = InAppHelper.Product._150000_Bucks_5;
                        ProductList.SimpleProduct SP = (ProductList.SimpleProduct)ProductList.Instance.productsDictionary[product];
			            price = SP.price;
			            description = "Get "+SP.effect.ToString()+" Bucks!";
                    }
                    if (item.name.CompareTo("Pack 6") == 0)
                    {
                        InAppHelper.Product product = InAppHelper.Product._420000_Bucks_6;
                        ProductList.SimpleProduct SP = (ProductList.SimpleProduct)ProductList.Instance.productsDictionary[product];
			            price = SP.price;
			            description = "Get "+SP.effect.ToString()+" Bucks!";
                    }
                    
                    SetBucksPrice(item, price);
                    SetItemDescription(item, description);
                }
            }
        }
    }

    // helper methods
    #region helper methods
    SpriteText GetItemPriceText(GameObject item)
    {
        // These helpers find a fixed child by name under each scroll item ("Price", "Description",
        // "Level", "Buy", "Restore", "Background"), so every item prefab must have those children
        // for the lookups to succeed.
        return item.transform.FindChild("Price").GetComponent<SpriteText>();
    }

    SpriteText GetItemDescriptionText(GameObject item)
    {
        return item.transform.FindChild("Description").GetComponent<SpriteText>();
    }


    /// <summary>
    /// Shows a plain price, or "N.A." when the price is exactly 0, which is how panels mark maxed
    /// or unavailable items.
    /// </summary>
    void SetItemPrice(GameObject item, float price)
    {
        SpriteText t = GetItemPriceText(item);
        if (price != 0)
        {
            t.Text = price.ToString();
        }
        else
        {
            t.Text = "N.A.";
        }
    }

    void SetBucksPrice(GameObject item, double price)
    {
        SpriteText t = GetItemPriceText(item);
        // The "0.##" format drops trailing zeros and keeps at most two decimals: 0.99 gives "$
        // 0.99", 2.5 gives "$ 2.5" and 3 gives "$ 3".
        t.Text = string.Format("$ {0:0.##}", price);
    }
    
    void SetItemDescription(GameObject item, string description)
    {
        SpriteText t = GetItemDescriptionText(item);
        t.Text = description;
    }



    UISlider GetItemLevelSlider(GameObject item)
    {
        return item.transform.FindChild("Level").GetComponent<UISlider>();
    }

    void SetItemLevel(GameObject item, int level)
    {
        UISlider s = GetItemLevelSlider(item);
        // Maps a level to a 0..1 slider value in fifths: level 3 gives 0.6 and level 5 fills the
        // slider.
        s.Value = (float)level / 5;
    }

    UIButton GetItemBuyButton(GameObject item)
    {
        return item.transform.FindChild("Buy").GetComponent<UIButton>();
    }
    
    UIButton GetItemRestoreButton(GameObject item)
    {
        return item.transform.FindChild("Restore").GetComponent<UIButton>();
    }

    PackedSprite GetItemBackground(GameObject item)
    {
        return item.transform.FindChild("Background").GetComponent<PackedSprite>();
    }
    #endregion
    
    /// <summary>
    /// Rewrites the bucks label every frame. The label must already read "$ " followed by an
    /// integer, which is the form this method writes.
    /// </summary>
    void Update()
    {
        // The parsed label value is kept only while there is no profile; once a profile exists its
        // Bucks value replaces it.
        totalBucks = int.Parse(bucksAvailable.Text.Replace("$ ", string.Empty));
        if (pProfile != null)
            totalBucks = pProfile.Bucks;
        bucksAvailable.Text = "$ " + totalBucks;
    }

    /// <summary>
    /// Car stats shown on the sliders
    /// </summary>
    protected enum CarStat
    {
        /// <summary>
        /// Each value is the index of a slider in carStatSlider, so that array has to hold at least
        /// four sliders in this order.
        /// </summary>
        Life = 0,
        Speed = 1,
        Nitro = 2,
        Handling = 3,
    }
}
