/*
 * Runs the game loop of a Unity scene as a singleton. It preloads the playable cars, keeps a
 * GameState that SmartUpdate reads five times per second, and swaps menus through coroutines timed
 * to a fade animation. During play it watches the player car for being stuck, upside down, out of
 * bounds or out of lives, and sends all of these into GameOver. GameOver either spends a second
 * chance and rewinds the level, or saves, shows end-of-run popups and opens the game over menu.
 * Start must run before play, because it creates the cars, reads the audio settings and starts the
 * repeating update.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Diagnostics;
using System.Collections;
using Debug = UnityEngine.Debug; //pisses off GA static debug class
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	//interval for InvokeRepeating optimization
	private const float _updateInterval = 0.2f; //smart updates occour 5x per second
	/// <summary>
	/// Awake sets this to the newest instance, so static members such as DisableAds work only after
	/// a GameManager has woken.
	/// </summary>
	public static GameManager instance;
	/// <summary>
	/// When true, SmartUpdate quits the app on four touches and forces GameOver on three.
	/// </summary>
	public bool debugMode = true; //change this to remove features for testing only in editor
	/// <summary>
	/// Null is passed to OpenMainMenuFrom and OpenGarageMenuFrom to skip the replay reset.
	/// </summary>
	public enum GameState {Menu,Playing,Paused,Garage,GameOver,Subscription,Null};
	#region ASYNC SCENE
	private bool asyncDone = false;
	private AsyncOperation asyncLoad;
	/// <summary>
	/// Filled lazily from the "LevelSpawner" object by GameOver, GameOverWithSecondChance and
	/// PrepareToReplay.
	/// </summary>
	private LevelManager levelManager;
#endregion
//game over checks
#region GAME OVER
	private bool carGotStuck = false; //check if car is stuck...
	/// <summary>
	/// Stays 0 until ChooseCar sets it to 3. CheckForGameOverConditions compares its square with
	/// the total speed squared, but CheckForStuckCar compares it only with the forward velocity z.
	/// </summary>
	private float stuckCarThresholdVelocity; //...by checking again if speed was below this number
	#endregion
	#region MENUS
	public GameObject gamePlayStructure;
	public GameObject mainMenu,garageMenu,gameOverMenu,gameHud,credits;
	private PauseScreen pauseScreen;
	public RouletteControl rouletteControl;
	public SubscriptionManager subscriptionManager;
	#endregion
	#region AD SYSTEM LISTENER
	internal AdSystemListener adSystemListener;
	#endregion
	#region STATE CONTROL VARS
	public GameState gameState = GameState.Menu;
	/// <summary>
	/// Only SwitchGameState writes this, so the direct gameState assignments in
	/// SetupGameOverWithDelay leave it unchanged.
	/// </summary>
	public GameState lastGameState;
	/// <summary>
	/// checkingForGameOver is true while a CheckForStuckCar chain runs, which keeps a second chain
	/// from starting; allowCheckStuckCar opens 1.2 s after EnableCarMovement and closes on any
	/// reset or a confirmed stuck car.
	/// </summary>
	private bool checkingForGameOver = false,allowCheckStuckCar = false;
	public bool playerCarWasSet = false;
	/// <summary>
	/// Lets only one CheckForLoopsidedCar run at a time.
	/// </summary>
	private bool checkingForLoopsidedCar = false;
	#endregion
	#region META SYSTEM VARS
	/// <summary>
	/// Start copies this value into NPCCarActivationDistanceFromPlayer, so the NPC field's own
	/// initializer is overwritten.
	/// </summary>
	internal float obstaclesActivationDistanceFromPlayerCar=100f;
	internal float NPCCarActivationDistanceFromPlayer=100f;
	internal float cameraDistanceToSetObjectsInnactive=30f;
	#endregion
	#region REFERENCES
	//public references
	public GameObject playerCar;
	/// <summary>
	/// InstantiatePlayerCars fills this by index, and ChooseCar indexes it with the roulette's car,
	/// which must lie in 0..totalCars-1.
	/// </summary>
	public GameObject[] playerCars;
	public Transform playerCarTransform;
	/// <summary>
	/// Captured in ChooseCar after the car is placed at (0.9, 0, 5); both replay resets move the
	/// car back here.
	/// </summary>
	internal Vector3 initialPlayerCarPosition;
	public JControlledCar carScript;
	//private references
	private PlayerProfile profileScript;
	private MissionAndAchievementManager maaInstance;
	#endregion
	#region BACKGROUND MUSIC
	GameObject bgMusic;
	
	/// <summary>
	/// Caches the "BG_Music" lookup and retries the Find while nothing is found, so it returns null
	/// until such an object exists.
	/// </summary>
	GameObject BgMusic ()
	{
		if (bgMusic == null) {
			bgMusic = GameObject.Find ("BG_Music");
		}
		return bgMusic;
	}
#endregion
	#region SOUND METASYSTEM
	/// <summary>
	/// Number of car prefabs that Start loads, named "Player Car 0" up to "Player Car 9" under
	/// Resources.
	/// </summary>
	private int totalCars = 10;
	/// <summary>
	/// Holds -1 until Start reads ChosenPlayerCar; PlayGame then replaces it with the roulette's
	/// choice.
	/// </summary>
	private int currentCar = -1;
	internal bool inappsAllowed = true; //use this switch to allow in apps to be used in case there's a rule compliance issue
	internal bool subscriptionsAllowed = true;
	#endregion
	#region AWAKE
	void Awake () {
		instance = this;
		Application.targetFrameRate=60;
		if ( !GameObject.Find("LevelSpawner")) {
			var spawner = Instantiate (Resources.Load("LevelSpawner")) as GameObject;
			spawner.name = "LevelSpawner";
		}
		ProductList.Instance.parseCSV();
		EditorObjectPool.InitPrefabs(GameObject.Find("LevelSpawner"));
		EditorObjectPool.Start();
	}
	#endregion
	
	#region START
	//background music
	public bool SFXEnabled=true;
	public bool MusicEnabled=true;
	public bool levelCreationScene;
	/// <summary>
	/// Start is called after every Awake; its order matters because the menu coroutine and the car
	/// lookups need the references set above them.
	/// </summary>
	void Start () {
		// Uses the Android Java bridge to get the current activity for the install registration;
		// AndroidJavaClass only works on an Android build.
		using (var unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
		{
		    using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity"))
		    {
		        RevMob.Advertiser.RegisterInstall (activity, PlayerProfile.BCFAdsAppId);
		    }
		}
		
		//instantiate all of the players cars inactive
		if (!levelCreationScene) {
			// Allocated before InstantiatePlayerCars writes into it by index.
			playerCars = new GameObject[totalCars];
			InstantiatePlayerCars(totalCars);
		}
		profileScript=PlayerProfile.Instance;
		// Replaces any inspector value. If "Game HUD" is not found, gameHud and pauseScreen stay
		// null, and the back button and app pause skip their pause actions.
		gameHud = GameObject.Find("Game HUD");
		if (gameHud) {
			pauseScreen=gameHud.GetComponentInChildren<PauseScreen>();
		}
		var adListenerObject = GameObject.Find("AdSystemListener");
		if (adListenerObject) {
			adSystemListener=adListenerObject.GetComponent<AdSystemListener>();
		}
		Screen.sleepTimeout=0;//screen never sleeps
		NPCCarActivationDistanceFromPlayer=obstaclesActivationDistanceFromPlayerCar;
		// Missing keys default to 1, so sound and music start on at first launch. The lines after
		// it turn 1 into true and any other value into false.
		if (!PlayerPrefs.HasKey("SFXEnabled")) {
			PlayerPrefs.SetInt("SFXEnabled",1);
		} 
		if (!PlayerPrefs.HasKey("MusicEnabled")) {
			PlayerPrefs.SetInt("MusicEnabled",1);
		} 
		SFXEnabled = (PlayerPrefs.GetInt("SFXEnabled")==1) ? true : false;
		MusicEnabled=  (PlayerPrefs.GetInt("MusicEnabled")==1) ? true : false;

		if (BgMusic()!=null) {
			// BgMusic() has just cached the object into bgMusic, so the field is safe to use here.
			bgMusic.audio.mute = !(MusicEnabled);
		}
		currentCar = PlayerPrefs.GetInt("ChosenPlayerCar");
		StartCoroutine(ChangeMainMenuStateIfNeeded(true));
		maaInstance=MissionAndAchievementManager.Instance;
		SwitchGameState(GameState.Menu);
		// A level creation scene has no preloaded cars, so an existing "Player Car" in the scene
		// is used instead. It is marked as set so that replay resets apply to it.
		if (levelCreationScene) {
			playerCarWasSet=true;
			playerCar = GameObject.Find("Player Car");
			carScript=playerCar.GetComponent<JControlledCar>();
			carScript.SetInitialValues();
			playerCarTransform = playerCar.transform;
			playerCar.GetComponentInChildren<PlayerProperties>().UpdateValues();
		}
		//use updates optimization at 5 times per second instead of every frame update
		InvokeRepeating("SmartUpdate",_updateInterval,_updateInterval);
	}
#endregion
	#region SMART UPDATES
	//fixed interval updates
	void SmartUpdate () {
		// Only Playing does game work. Paused forces timeScale to 0 and Playing forces it back to
		// 1, so a wrong timeScale is corrected on the next tick.
		switch(gameState) {
		case GameState.Menu:
			break;
		case GameState.Paused:
			if (Time.timeScale==1) {
				Time.timeScale=0;
			}
			break;
		case GameState.Playing:
			// Mission and achievement updates run at the 5 Hz tick, not every frame.
			maaInstance.Update();
			if (Time.timeScale==0) {
				Time.timeScale=1;
			}
			CheckForGameOverConditions();
			break;
		case GameState.GameOver:
			break;
		}
		//debug checks for quitting and finishing
		if (debugMode) {
			// The touch counts are checked every tick in any state while debugMode is on.
			if (Input.touchCount==4) {
				Application.Quit();
			} else if (Input.touchCount == 3) {
				GameOver();
			}
		}
	}
	#endregion
	#region UPDATE
	/// <summary>
	/// Escape is polled every frame because Unity reports the Android back button as
	/// KeyCode.Escape.
	/// </summary>
	void Update () { 
		if (Input.GetKeyDown(KeyCode.Escape)) {
			BackButtonPressed();
		}
	}
#endregion
	#region state feedback
#region SUBSCRIPTION
	/// <summary>
	/// BackButtonPressed names this callback by string, so a rename must be matched there. It quits
	/// only when the reply starts with the YES button's name.
	/// </summary>
	private void OnAcceptQuitDialog (string message) {
		if (message.StartsWith(AlertDialogFacade.Button.YES.ToString())) {
			Application.Quit();
		}
	}
	//back button needs to be controlled depending on the game state
	void BackButtonPressed () {
		// Each state decides what back means: quit prompt, resume, pause, main menu, garage back
		// or closing the subscription. Garage needs a GarageMenu component on garageMenu.
		switch (gameState) {
		case GameState.Menu:
			AlertDialogFacade.ShowAlertDialog("Don't go!",
				                                  "Do you want to quit the game?",
				                                  "GameManager",
				                                  "OnAcceptQuitDialog",
				                                  "Yes",
				                                  "No",
				                                  string.Empty, string.Empty);
			break;
		case GameState.Paused:
			if (pauseScreen) {
				pauseScreen.PressedResume();
			}
			break;
		case GameState.Playing:
			if (pauseScreen) {
				pauseScreen.PressedPause();
			}
			break;
		case GameState.GameOver:
			OpenMainMenuFrom(gameState);
			break;
		case GameState.Garage:
			garageMenu.GetComponent<GarageMenu>().PressedBack ();
			break;
		case GameState.Subscription :
			if (subscriptionManager) {
				subscriptionManager.CloseSubscription();
			}
			break;
		}
	}
	/// <summary>
	/// A pause only acts during Playing. A resume resets the timed-ad counters whatever the state
	/// is.
	/// </summary>
	void OnApplicationPause (bool pause) {
		if (pause) {
			if (gameState==GameState.Playing) {
				if (pauseScreen) {
					pauseScreen.PauseInstantly();
				}
			}
		} else {
			//reset all counters for timedads, cause game has been resumed
			TimedAds.ResetAllCounters();
		}
	}
#endregion
	/// <summary>
	/// The previous state is kept in lastGameState before the new one is set.
	/// </summary>
	public void SwitchGameState (GameState state) {
		lastGameState=gameState;
		gameState = state;
	}
#endregion
	/// <summary>
	/// Turns on the parent camera, plays the fade once if it is not already playing, and schedules
	/// that camera's shutdown after one clip length. It returns the full clip length even when the
	/// fade was already playing, and 0 when there is no "Transition Background", so waits on it
	/// become zero.
	/// </summary>
	float FadeTransition () {
		var transitionBg = GameObject.Find("Transition Background");
		if (transitionBg!=null) {
			transitionBg.transform.parent.camera.enabled=true;
			var anim = transitionBg.animation;
			if (!anim.isPlaying) {
				anim.Play();
				StartCoroutine(DisableFadeTransitionCamera(transitionBg.transform.parent.camera,anim.clip.length));
			}
			return anim.clip.length;
		} return 0;
	}
	private IEnumerator DisableFadeTransitionCamera (Camera transitioncamera,float duration) {
		yield return new WaitForSeconds(duration);
		transitioncamera.enabled=false;
	}
	/// <summary>
	/// Shared by all menu coroutines. Show branches store the latest fade length, and hide branches
	/// wait on whatever value was stored last.
	/// </summary>
	float fadeT;
	/// <summary>
	/// Showing waits a third of the fade, so the menu appears partway into the animation. Hiding
	/// runs only if an active "Game Over Menu" exists, because GameObject.Find skips inactive
	/// objects.
	/// </summary>
	private IEnumerator ChangeGameOverMenuStateIfNeeded (bool willActivate) {
		if (gameOverMenu!=null) {
			if (willActivate) {
			    fadeT=FadeTransition() ;
				yield return new WaitForSeconds(fadeT/3);
				gameOverMenu.SetActiveRecursively(true);
			} else if (GameObject.Find("Game Over Menu")) {
				yield return new WaitForSeconds(fadeT/3);
				gameOverMenu.SetActiveRecursively(false);
			}
		}
	}
#region MENUS
	/// <summary>
	/// Shows at once without waiting. Hiding goes through HideMainMenu, which staggers it.
	/// </summary>
	private void ChangeMainMenuStateIfNeededInstantly (bool willActivate) {
		if (mainMenu!=null) {
			if (willActivate) {
				FadeTransition() ;
				mainMenu.SetActiveRecursively(true);
			} else if (GameObject.Find("Main Menu")) {
				StartCoroutine(HideMainMenu());
			}
		}
	}
	/// <summary>
	/// Turns off children 0.1 s apart and then the root. Five children take about 0.5 s before the
	/// menu itself goes inactive.
	/// </summary>
	IEnumerator HideMainMenu () {
		foreach (Transform child in mainMenu.transform) {
			child.gameObject.SetActiveRecursively(false);
			yield return new WaitForSeconds(0.1f);
		}
		mainMenu.active=false;
	}
	/// <summary>
	/// Same pattern as the game over version, but the animated cameras are reset before the menu
	/// shows.
	/// </summary>
	private IEnumerator ChangeMainMenuStateIfNeeded (bool willActivate) {
		if (mainMenu!=null) {
			if (willActivate) {
				fadeT=FadeTransition() ;
				yield return new WaitForSeconds(fadeT/3);
	 			 AnimatedCamera.instance.SetCamerasToDefaultValues ();
				mainMenu.SetActiveRecursively(true);
			} else if (GameObject.Find("Main Menu")) {
				yield return new WaitForSeconds(fadeT/3);
				mainMenu.SetActiveRecursively(false);
			}
		}
	}
	private IEnumerator ChangeCreditsStateIfNeeded (bool willActivate) {
		if (credits!=null) {
			if (willActivate) {
				fadeT=FadeTransition() ;
				yield return new WaitForSeconds(fadeT/3);
				credits.SetActiveRecursively(true);
			} else if (GameObject.Find("Credits")) {
				yield return new WaitForSeconds(fadeT/3);
				credits.SetActiveRecursively(false);
			}
		}
	}
	private IEnumerator ChangeGarageStateIfNeeded (bool willActivate) {
		if (garageMenu!=null) {
			if (willActivate) {
				fadeT=FadeTransition() ;
				yield return new WaitForSeconds(fadeT/3);
				garageMenu.SetActiveRecursively(true);
			} else if (GameObject.Find("Garage Menu")) {
				yield return new WaitForSeconds(fadeT/3);
				garageMenu.SetActiveRecursively(false);
			}
		}
	}
#endregion
#region GAMEOVER CHECKS
	/// <summary>
	/// Runs at 5 Hz during Playing. Several checks can call GameOver in one tick; GameOver ignores
	/// calls once the state is already GameOver.
	/// </summary>
	private void CheckForGameOverConditions () {
		//****CHECKS 1 SPECIFIC CONDITIONS
		//car velocity is below the stucked car treshold
		if (playerCar.rigidbody.velocity.sqrMagnitude <= stuckCarThresholdVelocity*stuckCarThresholdVelocity) {
			//car wasnt checked for stuck before in last seconds
			if (!checkingForGameOver && allowCheckStuckCar) {
				//Start the coroutine for checking the car twice
				StartCoroutine(CheckForStuckCar(1,10));
			}
			//finish double checking the stucked condition
			if (carGotStuck) {
				Life.Instance.ChangeCurrentLives(Life.Instance.currentLives,0);
				carScript.cameraScript.shakeAmplitude=2;
				GameOver(); 
			}
		}//do one last check, if the car is upside down it's loopsided
		// The roll check applies only near the ground (y < 2). A z rotation of 140 to 220 degrees
		// is about half a turn, and CheckForLoopsidedCar confirms it after half a second.
		if (playerCarTransform.position.y < 2) {
			if (playerCar.transform.rotation.eulerAngles.z >= 140) {
				if (playerCar.transform.rotation.eulerAngles.z <= 220) {
					if (!checkingForLoopsidedCar) {
						StartCoroutine(CheckForLoopsidedCar());
					}
				}
			}
		}
		// x squared above 400 means |x| > 20. For example, x = -21 gives 441 and ends the run, as
		// does y below -2 or above 25.
		if ( playerCarTransform.position.y < -2
			|| playerCarTransform.position.x*playerCarTransform.position.x > 400
			|| playerCarTransform.position.y > 25) {
				GameOver();
		}
		
		if (Life.Instance.currentLives<=0) {
				carScript.cameraScript.shakeAmplitude=2;
				GameOver();
		} 
	}
	
	/// <summary>
	/// Rechecks the same height and roll after 0.5 s and only then ends the run. The flag is
	/// cleared whether or not the roll was confirmed, so a later tick can start another check.
	/// </summary>
	private IEnumerator CheckForLoopsidedCar () {
		checkingForLoopsidedCar = true;
		yield return new WaitForSeconds(0.5f);
		if ( playerCarTransform.position.y < 2) {
			if (playerCar.transform.rotation.eulerAngles.z >= 140) {
				if (playerCar.transform.rotation.eulerAngles.z <= 220) {
					GoogleAnalytics.Instance.LoopsidedCar+=1;
					carScript.cameraScript.shakeAmplitude=2;
					Life.Instance.ChangeCurrentLives(Life.Instance.currentLives,0);
					GameOver();
				}
			}
		}//positive check, loopsided car condition confirmed
		checkingForLoopsidedCar = false;
	}
	/// <summary>
	/// Each step waits 0.02 s and calls itself with step + 1. Started as (1, 10), the forward speed
	/// must stay at or below the threshold for ten checks in a row, about 0.2 s or more at frame
	/// granularity. Any check above the threshold clears the chain.
	/// </summary>
	private IEnumerator CheckForStuckCar ( int step, int steps) {
		checkingForGameOver=true;
		yield return new WaitForSeconds(0.02f);
		if (!checkingForGameOver) yield break; //a replay or second chance called the check off meanwhile
		if ( playerCar.rigidbody.velocity.z > stuckCarThresholdVelocity) {
//control condition to see if car is moving forward again
			carGotStuck=false; //ininterruped steps? cancell flag
			checkingForGameOver=false;
		} else if (step < steps) {
			//continue going through the steps for double check if no
			StartCoroutine(CheckForStuckCar(step+1,steps));
		} else {
			//finished steps, stucked condition confirmed
			carGotStuck=true;
			checkingForGameOver=false;
			// Blocks new chains until EnableCarMovement opens the check again.
			allowCheckStuckCar=false;
		}
	}
#endregion
	/// <summary>
	/// Loads "Prefabs/Playable Cars/Player Car i" for i from 0 to numberOfCars - 1 and leaves every
	/// copy inactive until ChooseCar picks one.
	/// </summary>
	private void InstantiatePlayerCars (int numberOfCars) {
		for (int i=0;i<numberOfCars;i++) {
			playerCars[i] = Instantiate (Resources.Load("Prefabs/Playable Cars/Player Car "+i)) as GameObject;
			playerCars[i].SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Puts back each car's indexed name, because ChooseCar renames the chosen car to "Player Car".
	/// </summary>
	private void DeactivatePlayerCars () {
		var i=0;
		foreach (GameObject car in playerCars) {
			car.SetActiveRecursively(false);
			car.name="Player Car "+i;
			i++;
		}
	}
	/// <summary>
	/// The parameters hide the fields of the same name. Activates the chosen car, places it at its
	/// start point, sets the stuck threshold, sizes the life bar from PlayerProperties.maxLives and
	/// aims the camera at it.
	/// </summary>
	private void ChooseCar (int currentCar, int totalCars) {
			//uses index numbering for Camera AND Player properties
			playerCars[currentCar].active=true;
			playerCars[currentCar].SetActiveRecursively(true);
			playerCar=playerCars[currentCar];
			playerCarWasSet=true;
		//set special counters stats
		if (playerCar!=null) {
			carScript = playerCar.GetComponent<JControlledCar>();
			carScript.SetInitialValues();
			//set name and position for properties
			playerCar.name="Player Car";
			playerCar.transform.position = new Vector3(0.9f,0,5);
			playerCarTransform=playerCar.transform;
			initialPlayerCarPosition=playerCarTransform.position;
			stuckCarThresholdVelocity=3;
		} else {
			playerCar = GameObject.Find("Player Car");
		}
		//build car lives based on upgrades so far
		var lifeTreshold = playerCar.GetComponentInChildren<PlayerProperties>().maxLives;
		Life.Instance.lifeMeter.UpdateLifeBar(lifeTreshold.ToString());
		carScript.cameraScript.SetupCameraTarget();
	}
	//called from main menu only!
	public void PlayGame () {
				// The car is chosen from the roulette after the main menu starts hiding, and then
				// made kinematic until EnableCarMovement releases it.
				CarSoundFX.instance.playGameSFX();
		ScoreCalculator.instance.ResetCalculator();
		// Stores the current bucks under playerStartingBucks; PlayAgain writes the same key.
		PlayerPrefs.SetInt ("playerStartingBucks",PlayerProfile.Instance.Bucks);
		//get the current car from the roulette by default
		currentCar=rouletteControl.currentCar;
		//deactivate the main menu
		ChangeMainMenuStateIfNeededInstantly(false);
		//activate the choosen car
		ChooseCar(currentCar,totalCars);
		// Runs after ChooseCar, so it acts on the newly activated car.
		playerCar.GetComponentInChildren<PlayerProperties>().UpdateValues();
		//reset rotation
		playerCar.transform.rotation=Quaternion.identity;
		//reset velocities if car moved when it shouldnt be
		if (!playerCar.rigidbody.isKinematic) {
			// Velocities are cleared before the body is made kinematic; EnableCarMovement then
			// makes it non-kinematic again.
			playerCar.rigidbody.velocity=Vector3.zero;
			playerCar.rigidbody.angularVelocity=Vector3.zero;
			playerCar.rigidbody.isKinematic=true;
		}
		//re-enable car movement
		
		StartCoroutine(EnableCarMovement());
		// Starts invincibility from Life's default threshold for each new run.
		StartCoroutine(Life.Instance.KeepInvincible(Life.Instance.defaultLifeTreshold, 1));
	}
	/// <summary>
	/// Order: release the physics, enter Playing, start the camera transition, then wait 1.2 s
	/// before allowing stuck checks, so the car's start from rest cannot count as stuck.
	/// </summary>
	IEnumerator EnableCarMovement () {
		GoogleAnalytics.Instance.StartedPlayingGame();
		playerCar.rigidbody.isKinematic=false;
		SwitchGameState(GameState.Playing);
		AnimatedCamera.instance.BeginCameraTransition (Time.time);
		yield return new WaitForSeconds(1.2f);
		allowCheckStuckCar = true;
	}
	/// <summary>
	/// Pausing unloads unused assets and requests a banner if an ad listener exists. Resuming only
	/// restores Playing and timeScale 1.
	/// </summary>
	public void PauseGame (bool pause) {
		if (pause) {
			//clear garbage just a little bit for optimization
			Resources.UnloadUnusedAssets();
			SwitchGameState(GameState.Paused);
			Time.timeScale=0;
			if (adSystemListener) {
				adSystemListener.RequestAdmobBanner();
			}
		}
		else {
			SwitchGameState(GameState.Playing);
			Time.timeScale=1;
		}
	}
	/// <summary>
	/// Second chances leave the state unchanged and rewind at once. Otherwise the death level is
	/// logged at order index - 1, clamped to 0: index 3 logs entry 2, and index 0 logs entry 0.
	/// </summary>
	public void GameOver () {
		//just so it doesnt get called in update() when its under the right state
		if (gameState != GameState.GameOver) {
			if (profileScript.secondChances>0) {
			//player died, check if player has second chances!
				profileScript.secondChances --;
				profileScript.SaveEverythingToDisk();
				GameOverWithSecondChance();
			} else {
				PlayerPrefs.Save();
				//store the level of death for the day
				if (levelManager==null) {
					levelManager = GameObject.Find("LevelSpawner").GetComponent<LevelManager>();
				} 
				var s = levelManager.levelList[(levelManager.currentLevelListOrderIndex-1)<0?
				                               0:
				                               (levelManager.currentLevelListOrderIndex-1)].name;
				AnalyticsVars.Instance.levelOfDeathList.Add(s);
				SwitchGameState(GameState.GameOver);
				GoogleAnalytics.Instance.StoppedPlayingGame();
				StartCoroutine(SetupGameOverWithDelay (0.5f));//safety delay so theres no infinite death loops
			}
		}
	}
	
	/// <summary>
	/// Unlike PrepareToReplay, this steps back only one level in the order, keeps nitro at least at
	/// startNitro, skips levelManager.Init and the highscore marker, and re-enables movement right
	/// away.
	/// </summary>
	public void GameOverWithSecondChance () {
		//the core behaviour is pretty much the same as prepare to replay, just with some first time variables (secondsChances left, etc)
		carGotStuck = false; //ininterruped steps? cancel flag
		checkingForGameOver=false;
		allowCheckStuckCar=false;
		StopCoroutine("CheckForStuckCar");
		GameManager.instance.carScript.guardRailCollision=false;
			if (playerCarWasSet) { 
			carScript.ResetBarrelRoll();
			//reset car velocities
			playerCar.rigidbody.isKinematic=false;
			playerCar.rigidbody.velocity = Vector3.zero;
			playerCar.rigidbody.angularVelocity = Vector3.zero;
			playerCar.rigidbody.isKinematic=true;
			playerCarTransform.position=initialPlayerCarPosition;
			playerCarTransform.rotation=Quaternion.identity;
				Life.Instance.ChangeCurrentLives (Life.Instance.currentLives,InAppSetup.Instance.SetupInitialLives(Life.Instance.startLives));
			Nitro.instance.currentNitro=Mathf.Max(Nitro.instance.startNitro,Nitro.instance.currentNitro);//reset nitro! At least "startNitro"
			}
		//reorder the level manager, objectpool and STUFF
		if (levelManager==null) {
			levelManager = GameObject.Find("LevelSpawner").GetComponent<LevelManager>();
		}
		if (levelManager) {			
			levelManager.StopAllCoroutines();
			levelManager.currentAnchorPoint=new Vector3(0,0,49.992302f);//reset it to avoid errors on future road gens
			foreach (Transform objectPooled in GameObject.Find("ObjectPool").transform) {
				if (objectPooled.gameObject.active) {
					EditorObjectPool.PoolObject(objectPooled.gameObject);
				}
			}
			// Destroy instantiated meshes
			foreach ( Transform t in levelManager.extraLevelMeshesParent.transform )
 					 Destroy( t.gameObject );
			//HIDE ALL LEVEL MESHES
			foreach (Transform level in levelManager.gameObject.transform) {
				level.renderer.enabled=false;
			}
			//reset the level SEQUENCE and ORDER indexes to the beginning of the old sequence
			if (levelManager.currentLevelListOrderIndex>0) {
				levelManager.currentLevelListOrderIndex-=1;
			} else if (levelManager.currentLevelSequence > 0) {
				levelManager.currentLevelSequence-=1;
				levelManager.currentLevelListOrderIndex = levelManager.levelsSequenceList[levelManager.currentLevelSequence].Count;
			}
			levelManager.loadNextLevel(0);
			levelManager.loadNextLevel(0);
		}
		if (gameHud) {
			gameHud.GetComponent<Game_HUD>().UpdateSecondChanceFeedback();
		}
		// Wheels are put back in driving mode before EnableCarMovement gives back control.
		playerCar.GetComponent<JCar>().SetAllWheelsToDrivingMode();
		StartCoroutine(EnableCarMovement());
		StartCoroutine(Life.Instance.KeepInvincible(Life.Instance.defaultLifeTreshold, 1));
	}
	/// <summary>
	/// carZ is read before any waiting, because PrepareToReplay moves the car back to its start and
	/// the subscription screen and game over HUD need the distance reached.
	/// </summary>
	private IEnumerator SetupGameOverWithDelay (float delay) {
		float carZ = playerCar.transform.position.z;
		yield return new WaitForSeconds(delay);
		var dt=FadeTransition() ;
		yield return new WaitForSeconds(dt/3);
		PrepareToReplay();
		bool allowSubscriptions = false;
		// Priority: the rating dialog first, then the subscription screen if allowed and no
		// subscription car is owned, then a fullscreen ad if ShowAds is on. Without a
		// RatingDialogMetaSystem the rating step is skipped.
		bool allowRevMob = RevMobMetaSystem.Instance && RevMobMetaSystem.Instance.ShouldShowPopupOnGameEnd();
		allowSubscriptions = SubscriptionMetaSystem.Instance && SubscriptionMetaSystem.Instance.ShouldShowPopupOnGameEnd() && subscriptionsAllowed && PlayerProfile.Instance.ownsSubscriptionCars<1;
		//show feedback screen requesting review if player is qualified
		if (RatingDialogMetaSystem.Instance) {
			if (RatingDialogMetaSystem.Instance.ShouldShowPopupOnGameEnd(PlayerProfile.Instance.PurchasedAnyCar()&&!PlayerProfile.Instance.RatedApp)) {
				RatingAlertDialog.ShowRatingDialogIfNotYetRated();
			} else {
				if (allowSubscriptions) {
					// Set directly rather than through SwitchGameState, so lastGameState still
					// holds GameOver. From here the back button closes the subscription screen.
					gameState = GameState.Subscription;
					subscriptionManager.carZ=carZ;
					if (adSystemListener) {
						adSystemListener.HideBannerAds();
					}
					subscriptionManager.gameObject.SetActiveRecursively(true);
				}else if (allowRevMob && PlayerProfile.Instance.ShowAds) {
					Debug.Log ("REVMOB FULLSCREEN");
					RevMob.SDK.ShowFullscreen(PlayerProfile.BCFAdsAppId);
				}
			}
		} else {
			if (allowSubscriptions) {
				gameState = GameState.Subscription;
				subscriptionManager.carZ=carZ;
				if (adSystemListener) {
					adSystemListener.HideBannerAds();
				}
				subscriptionManager.gameObject.SetActiveRecursively(true);
			} else if (allowRevMob && PlayerProfile.Instance.ShowAds) {
				Debug.Log ("REVMOB FULLSCREEN");
				RevMob.SDK.ShowFullscreen(PlayerProfile.BCFAdsAppId);
			}
		}
		if (adSystemListener && PlayerProfile.Instance.ShowAds) {
			adSystemListener.RequestAdmobBanner();
		}
		// The game over menu opens only when subscriptions were not allowed, with its buttons set
		// to false.
		if (gameOverMenu && !allowSubscriptions) {
			gameOverMenu.SetActiveRecursively(true);
			gameOverMenu.GetComponent<GameOverMenu>().UpdateHUD(carZ);
			gameOverMenu.GetComponent<GameOverMenu>().SetGameOverButtonsState(false);
			
		}
		//save properties to disk
		profileScript.SaveEverythingToDisk();
	}
	/// <summary>
	/// Expects that PrepareToReplay already ran in SetupGameOverWithDelay, so it only hides the
	/// menu and restarts movement.
	/// </summary>
	public void PlayAgain () {
		PlayerPrefs.SetInt ("playerStartingBucks",PlayerProfile.Instance.Bucks);
		playerCar.GetComponent<JCar>().SetAllWheelsToDrivingMode();
		if (gameOverMenu!=null) {
			gameOverMenu.SetActiveRecursively(false);
		}
		StartCoroutine(EnableCarMovement());
		StartCoroutine(Life.Instance.KeepInvincible(Life.Instance.defaultLifeTreshold, 1));
	}
	public void OpenCredits () {
		// The hide starts first and reads the old fadeT before the credits show stores a new one,
		// because a coroutine runs until its first yield inside StartCoroutine.
		StartCoroutine(ChangeMainMenuStateIfNeeded(false));
		StartCoroutine(ChangeCreditsStateIfNeeded(true));
	}
	public void OpenMainMenuFromCredits () {
		StartCoroutine(ChangeMainMenuStateIfNeeded(true));
		StartCoroutine(ChangeCreditsStateIfNeeded(false));
	}
	/// <summary>
	/// Leaving Paused or GameOver moves the car camera to the origin and resets the level. All cars
	/// are then deactivated, and the menus are swapped with coroutines.
	/// </summary>
	public void OpenMainMenuFrom (GameState state) {
		SwitchGameState(GameState.Menu);
		if (state !=GameState.Null) {
		if (state==GameState.Paused || state==GameState.GameOver) {
			GameObject.Find("Car Camera").transform.position=Vector3.zero;
			PrepareToReplay();
			}
		}
		DeactivatePlayerCars();
		//coroutine fixes bug where main menu still overlaps garage cause it was called in the same method earlier
		StartCoroutine(ChangeMainMenuStateIfNeeded(true));
		StartCoroutine(ChangeGarageStateIfNeeded(false));
		StartCoroutine(ChangeGameOverMenuStateIfNeeded(false));
	}
	private void DestroyCar ()  {
		// Clears the flag so later resets skip the car part.
		playerCarWasSet=false;
		Destroy(playerCar);
	}
	/// <summary>
	/// Static and persisted to disk; the banner change needs the instance set in Awake.
	/// </summary>
	public static void DisableAds () {
		PlayerProfile.Instance.ShowAds=false;
		PlayerProfile.Instance.SaveEverythingToDisk();
		if (instance.adSystemListener) {
			instance.adSystemListener.HideBannerAds();
		}
	}
	public static void EnableAds () {
		PlayerProfile.Instance.ShowAds=true;
		PlayerProfile.Instance.SaveEverythingToDisk();
		if (instance.adSystemListener) {
			instance.adSystemListener.ShowBannerAds();
		}
	}
	/// <summary>
	/// Only GameOver triggers the reset here, while OpenMainMenuFrom also resets from Paused.
	/// </summary>
	public void OpenGarageMenuFrom (GameState state) {
		GoogleAnalyticsFacade.trackEvent("Buttons Pressed","Garage button pressed");
		SwitchGameState(GameState.Garage);
		if (state !=GameState.Null && state==GameState.GameOver) {
			GameObject.Find("Car Camera").transform.position=Vector3.zero;
			PrepareToReplay();
		}
		DeactivatePlayerCars();
		StartCoroutine(ChangeMainMenuStateIfNeeded(false));
		StartCoroutine(ChangeGarageStateIfNeeded(true));
		StartCoroutine(ChangeGameOverMenuStateIfNeeded(false));
	}
	
	/// <summary>
	/// Full reset to the level start: car, lives and nitro return to start values, the pool is
	/// emptied, and the level order and sequence go back to 0 before the first levels load.
	/// </summary>
	public void PrepareToReplay () {
		carGotStuck = false; //ininterruped steps? cancel flag
		//be sure to clean up overshake
		carScript.cameraScript.shakeAmplitude=0;
		checkingForGameOver=false;
		allowCheckStuckCar=false;
		StopCoroutine("CheckForStuckCar");
		GameManager.instance.carScript.guardRailCollision=false;
		//deactivate local highscore
		GameObject.FindGameObjectWithTag("HIGHSCORE_LEVEL").transform.localPosition = new Vector3(0,0,-1000);
		if (playerCarWasSet) { 
			carScript.ResetBarrelRoll();
			//reset car velocities
			playerCar.rigidbody.isKinematic=false;
			playerCar.rigidbody.velocity = Vector3.zero;
			playerCar.rigidbody.angularVelocity = Vector3.zero;
			playerCar.rigidbody.isKinematic=true;
			playerCarTransform.position=initialPlayerCarPosition;
			playerCarTransform.rotation=Quaternion.identity;
			Life.Instance.ChangeCurrentLives (Life.Instance.currentLives,InAppSetup.Instance.SetupInitialLives(Life.Instance.startLives));
			Nitro.instance.currentNitro=Nitro.instance.startNitro;//reset nitro!
		}
		if (levelManager==null) {
			levelManager = GameObject.Find("LevelSpawner").GetComponent<LevelManager>();
		}
		if (levelManager) {
			levelManager.Init();
			levelManager.StopAllCoroutines();
			levelManager.currentAnchorPoint=new Vector3(0,0,49.992302f);//reset it to avoid errors on future road gens
			foreach (Transform objectPooled in GameObject.Find("ObjectPool").transform) {
				if (objectPooled.gameObject.active) {
					EditorObjectPool.PoolObject(objectPooled.gameObject);
				}
			}
			// Destroy instantiated meshes
			foreach ( Transform t in levelManager.extraLevelMeshesParent.transform )
 					 Destroy( t.gameObject );
			//HIDE ALL LEVEL MESHES
			foreach (Transform level in levelManager.gameObject.transform) {
				level.renderer.enabled=false;
			}
			levelManager.currentLevelListOrderIndex=0;
			levelManager.currentLevelSequence=0;
			// levelList must be rebuilt for sequence 0 after the indexes reset, before the
			// loadNextLevel calls read it.
			levelManager.levelList=levelManager.levelSequencerInstance.LevelSequenceForIndex(0);
			levelManager.loadNextLevel(0);
			levelManager.loadNextLevel(0);
		}
	}
	/// <summary>
	/// Stores the new value with SetInt but does not call PlayerPrefs.Save, unlike ToggleMusic. The
	/// click sound plays only when turning SFX on.
	/// </summary>
	public void ToggleSFX () {
		SFXEnabled = !(SFXEnabled);
		PlayerPrefs.SetInt("SFXEnabled",SFXEnabled?1:0);
		if (SFXEnabled) {
			GoogleAnalyticsFacade.trackEvent("Sound","SFX Enabled");
			if (instance.SFXEnabled) {
				CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);
			}
		} else {
			GoogleAnalyticsFacade.trackEvent("Sound","SFX Disabled");
		}
	}
	public void ToggleMusic () {
		MusicEnabled=!(MusicEnabled);
		if (BgMusic()!=null) {
			BgMusic().audio.mute=!(MusicEnabled);
		}
		PlayerPrefs.SetInt("MusicEnabled",MusicEnabled?1:0);
		PlayerPrefs.Save();
		GoogleAnalyticsFacade.trackEvent("Sound",MusicEnabled?"Music Enabled":"Music Disabled");
		// The click plays only when both SFX and music end up enabled.
		if (SFXEnabled && MusicEnabled) {
			if (instance.SFXEnabled) {
				CarSoundFX.instance.buttonClickInAudioSource.PlayOneShot(CarSoundFX.instance.buttonClickInAudioSource.clip);
			}
		}
	}
}
