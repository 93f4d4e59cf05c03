// A run, its controls, pick-ups and hazards, and jumps; driven as the host does it.
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
	public RunTests()
	{
		StartGame();
	}

	static Vector3 CarPosition { get { return Game.playerCarTransform.position; } }
	static float Speed { get { return Game.playerCar.rigidbody.velocity.z; } }

	[Fact]
	public void TapTheCentredCar_CarDrivesOnARoadLaidAhead_WithCameraAndScore()
	{
		Play();
		LevelManager levels = GameObject.Find("LevelSpawner").GetComponent<LevelManager>();
		for (int i = 0; i < 600 && levels.currentAnchorPoint.z < 400f; i++)
			Host.Frame(Dt);

		Assert.Equal("Player Car", Game.playerCar.name);
		Assert.True(CarPosition.z > 150f, "the car did not drive: z = " + CarPosition.z);
		Assert.True(levels.currentAnchorPoint.z > CarPosition.z + 100f, "no road ahead");
		// as the fourth level is laid the car is midway through the second (laid from z 150): its standing pieces from the car on stay put
		LevelManager.Level level = levels.levelsSequenceList[0][1];
		Transform[] road = GameObject.Find("ObjectPool").GetComponentsInChildren<Transform>();
		foreach (TransformMemento piece in level.pieces) {
			Vector3 at = new Vector3(piece.px, piece.py, piece.pz - level.startZ + 149.992302f);
			if (at.z > CarPosition.z - 25f && !(piece is NPCCarMemento))
				Assert.Contains(road, t => t.name == EditorObjectPool.objectPrefabs[piece.index].name && t.position == at);
		}
		Assert.Same(Game.playerCarTransform, GameObject.Find("Car Camera").GetComponent<SimpleFollow>().target);
		Assert.True(GameObject.Find("Car Camera").transform.position.z < CarPosition.z);
		Assert.NotEqual("0", Game.gameHud.GetComponent<Game_HUD>().scoreText.Text);
		Assert.Equal("3", Under(Game.gameHud, "Lives").GetComponent<SpriteText>().Text);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void TouchBurnsNitroForSpeed_TiltSteers_JumpButtonBrakes()
	{
		Play();
		float cruise = Speed, nitro = Nitro.instance.currentNitro;
		Assert.InRange(CarSoundFX.instance.engineAudioChooser.audioSource.pitch, 0.7f, 1.3f);   // the engine at cruise
		Input.touchCount = 1;
		Host.Frames(20, Dt);
		Assert.True(Get<bool>(Game.carScript, "turbo"));
		Assert.True(Nitro.instance.currentNitro < nitro);
		Assert.True(Speed > cruise + 5f, "nitro gave no speed");
		Input.touchCount = 0;
		Host.Frames(60, Dt);

		float x = CarPosition.x;
		Input.acceleration = new Vector3(0f, 0.5f, 0f);
		Host.Frames(20, Dt);
		Assert.True(Mathf.Abs(CarPosition.x - x) > 0.5f, "tilt did not steer");
		Assert.Equal(-1.5f, Game.carScript.steer, 0.05f);    // the filtered tilt settles on the tilt itself
		Input.acceleration = Vector3.zero;

		float before = Speed;
		Host.SetButton("Jump", true);
		Host.Frames(20, Dt);
		Assert.True(Speed < before - 3f, "Jump did not brake");
		Host.SetButton("Jump", false);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void ACarMissingAnEffect_DrivesBurnsNitroAndTakesCansAndCloseShaves()
	{
		Object.Destroy(Under(Game.playerCars[0], "GasEffect"));
		Host.Frame(Dt);
		Play();
		Host.SetButton("Fire1", true);
		Host.Frames(60, Dt);
		Contact(RoadObject("nitro"));
		Program.Contact(Under(Game.playerCar, "CloseCallTrigger"), RoadObject("Car_npc"), true);
		Assert.Equal(CloseShaveBonusStatus.Active, Get<CloseShaveBonusStatus>(Game.carScript, "closeShaveBonusStatus"));
		Assert.Equal("", Errors);
	}

	[Fact]
	public void PickUpsPay_AndHazardsCostLivesUntilGameOver()
	{
		Play();
		float gas = Get<float>(Gasoline.instance, "currentGas");
		Host.Frames(30, Dt);
		float aSecond = gas - Get<float>(Gasoline.instance, "currentGas");
		Host.Frames(60, Dt / 2);                            // a second at 60 frames a second burns as much gas
		Assert.Equal(gas - 2 * aSecond, Get<float>(Gasoline.instance, "currentGas"), 0.01f);
		Contact(RoadObject("bucks"));
		Assert.Equal(1, Profile.Bucks);
		Nitro.instance.currentNitro = 10f;
		Contact(RoadObject("nitro"));
		Assert.True(Nitro.instance.currentNitro > 30f);
		Contact(RoadObject("sign"));
		Assert.Equal(3, Life.Instance.currentLives);

		GameObject side = RoadObject("Bridge_side");
		Hit(side);
		Hit(side);                                           // it bounces on the rail again at once: one crash, one life
		Host.Frames(10, Dt);
		Assert.Equal(2, Life.Instance.currentLives);
		Assert.Equal("2", Under(Game.gameHud, "Lives").GetComponent<SpriteText>().Text);
		Contact(RoadObject("KillBox"));
		Assert.Equal(GameManager.GameState.GameOver, Game.gameState);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void OneCrashIntoAnNpcCarCostsOneLife()
	{
		Play();
		GameObject npc = RoadObject("Car_npc");
		// the example's "hit car Car_npc 1" and "exit car Car_npc": a scrape the car drives on from
		void Scrape() { Program.Hit("hit", Game.playerCar, npc, 1f); Program.Hit("exit", Game.playerCar, npc, 0f); Host.Frame(Dt); }
		Scrape();
		Scrape();
		Host.Frames(26, Dt);
		Assert.Equal(2, Life.Instance.currentLives);
		Scrape();
		Host.Frames(8, Dt);
		Scrape();                 // past the first scrape's cooldown, inside the third's
		Host.Frames(5, Dt);
		Assert.Equal(2, Life.Instance.currentLives);

		// a hard crash, then a light second contact before the crash is judged
		GameObject truck = RoadObject("Truck");
		Hit(truck);
		Program.Hit("hit", Game.playerCar, truck, 1f);
		Host.Frames(5, Dt);
		Assert.Equal(1, Life.Instance.currentLives);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void HeldNitroAndTheLevelsCansReach3x_AFullRollInTheSlowedJumpPays_OneOutlivingBulletTimeDoesNot()
	{
		Play();
		Game_HUD hud = Game.gameHud.GetComponent<Game_HUD>();
		Host.SetButton("Fire1", true);
		for (int i = 0; i < 900 && hud.comboText.Text != "3x"; i++) {
			// each can on the road is taken as the car reaches it
			Transform can = Program.Pooled("ObjectPool").FirstOrDefault(t => t.gameObject.active && t.name == "nitro"
				&& t.position.z > CarPosition.z && t.position.z < CarPosition.z + 3f);
			if (can != null)
				Contact(can.gameObject);
			else
				Host.Frame(Dt);
		}
		Assert.Equal("3x", hud.comboText.Text);

		// the example's "ramp VY", steered all the way, until the car is down
		int bucks = Profile.Bucks;
		Input.acceleration = new Vector3(0f, -1f, 0f);
		void Jump(float vy)
		{
			Program.Ramp(vy);
			Host.Frames(5, Dt);
			Assert.Equal(0.5f, Time.timeScale);
			for (int i = 0; i < 600 && CarPosition.y > 0.01f; i++)
				Host.Frame(Dt);
		}
		Jump(20f);
		Host.Frames(2, Dt);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("Barrel Roll!", hud.bucksFeedbackReasonTextTop.Text);
		Assert.Equal(bucks + 3, Profile.Bucks);
		Assert.Equal(1, Get<MissionManager>(MissionAndAchievementManager.Instance, "missionManager").activeMissions[0].BarrelRolls);

		bucks = Profile.Bucks;
		Jump(22f);
		Assert.Equal(bucks, Profile.Bucks);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void PausedInSlowMotion_TheEngineIsHeardAgainAfterARestart()
	{
		Play();
		AudioSource engine = CarSoundFX.instance.engineAudioChooser.audioSource;
		Program.Ramp(20f);
		Host.Frames(5, Dt);
		Assert.True(engine.mute);
		Tap("Pause Button");
		Host.Frames(5, Dt);
		Tap("Restart");
		Host.Frames(60, Dt);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(engine.isPlaying && !engine.mute);
		Assert.Equal("", Errors);
	}
}
