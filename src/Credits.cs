/*
 * Sizes a full-screen credits panel and sends its close button back to the main menu. Awake reads
 * the screen size from this object's camera once, stretches the background sprite to it, moves the
 * close button into the top-left corner and widens the scroll list. OnEnable runs on each
 * activation and makes this script the button's invoke target, so a click reaches RemoveCredits.
 */
using UnityEngine;

public class Credits : MonoBehaviour {

	private Vector3 screenSize;	

		private static string[] titles =
		    {	
				"Game Design",
					"\n",
					"\n",
				"Level Design\n",
					"\n",
				"Programming\n",
					"\n",
					"\n",
					"\n",
				"2D Art\n",
					"\n",
					"\n",
				"3D Art\n",
					"\n",
				"Sound Design\n",
					"\n",
				"QA\n",
					"\n",
				"Bunny"
		    };
		
		private static string[] names =
		    {	"\n\n",
					"Jordan Pike\n",
					"\n",
				"\n\n",
					"Robin Hale\n",
					"\n",
				"\n\n",
					"Casey Moor",
					"\n",
					"Drew Lane",
					"\n",
					"Morgan Ford",
					"\n",
					"Taylor Reed",
					"\n",
				"\n\n",
				"\n\n",
				
					"Jamie Cole",
					"\n",
					"Riley Stone",
					"\n",
				"\n\n",
				"\n\n",
					
					
					"Avery Brook\n",
					"\n",
				"\n\n",
					"Quinn Hart\n",
					"\n",
				"\n\n",
					"Sam Vale\n",
					"\n",
				"\n\n",
					"Kai North"
		    };
	

	void Awake()
	{
		screenSize = Utilities.Instance.ScreenSize(gameObject.camera);
		// Children are searched with inactive ones included. The first sprite is used if its
		// object's name contains Background, otherwise the second is used, so the background must
		// be one of the first two sprites found.
		PackedSprite background = (transform.GetComponentsInChildren<PackedSprite>(true)[0].gameObject.name.Contains("Background"))
			? transform.GetComponentsInChildren<PackedSprite>(true)[0] : transform.GetComponentsInChildren<PackedSprite>(true)[1];
		background.width = screenSize.x;
		background.height = screenSize.y;

		
		UIButton closeButton = transform.GetComponentsInChildren<UIButton>(true)[0];	
		// With a screen 10 by 6 and a button 2 by 1, this gives (-4, 2.5), which puts the button's
		// left and top edges on the screen's edges when the origin is at the screen's centre.
		closeButton.transform.localPosition = new Vector3((-screenSize.x + closeButton.width)/2,
															(screenSize.y - closeButton.height)/2,
															closeButton.transform.localPosition.z);
		
		UIScrollList scrollList = GetComponentsInChildren<UIScrollList>(true)[0];
		// Only the width follows the screen; the list keeps the height it was set up with.
		scrollList.viewableArea = new Vector2(screenSize.x, scrollList.viewableArea.y);
		
	}
	
	void OnEnable () 
	{
		
  		gameObject.GetComponentInChildren<UIButton>().scriptWithMethodToInvoke = this;
		
	}
	
	public void RemoveCredits() 
	{
		GameManager.instance.OpenMainMenuFromCredits();
		
		// The click plays only when effects are on and a sound object exists.
		if(GameManager.instance.SFXEnabled && CarSoundFX.instance)
			CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);
	}
	
}
