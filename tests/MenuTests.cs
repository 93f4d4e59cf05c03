// The car roulette, sound and music, credits, the back button, and the
// menus' motion (played as animations); driven as the host does it.
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the started game through its menus with taps, key presses and frames: the car roulette's
/// locks, prices and play, the music playlist and the sound toggles, the credits, the Escape key in
/// each state, and the side tab's mission panel. The constructor starts the game for every test, so
/// each begins at the menu with only car 0 owned, which the roulette test relies on. Each test ends
/// by requiring Errors to be empty.
/// </summary>
public class MenuTests : GameTest
{
	public MenuTests()
	{
		StartGame();
	}

	static RouletteControl Roulette { get { return Game.rouletteControl; } }

	static GameObject RouletteItem(int car)
	{
		return Roulette.list.GetItem(car).gameObject;
	}

	[Fact]
	public void OnlyUnownedCarsAreLocked_SnappingOneShowsItsPrice_TappingTheCentredOwnedCarPlays()
	{
		for (int i = 0; i < Scene.Cars; i++) {
			// Only car 0 shows no lock, and only car 0 shows the play overlay.
			Assert.Equal(i > 0, Under(RouletteItem(i), "Lock").active);
			Assert.Equal(i == 0, Under(RouletteItem(i), "PlayOverlay").active);
		}
		Assert.False(Roulette.priceBg.active);
		// Scrolling with 0f, followed by ten frames, lets car 3 settle as the current car.
		Roulette.list.ScrollToItem(3, 0f);
		Host.Frames(10, Dt);
		Assert.Equal(3, Get<int>(Roulette, "currentCar"));
		Assert.True(Roulette.priceBg.active);
		Assert.Equal("240", Under(Roulette.priceBg, "PriceF").GetComponent<SpriteText>().Text);
		Assert.True(Under(RouletteItem(3), "Lock").active);
		// Centring a car does not choose it: the stored car stays 0.
		Assert.Equal(0, PlayerPrefs.GetInt("ChosenPlayerCar"));

		Tap("0/ItemButton");              // not centred: the roulette scrolls to it
		Host.Frames(10, Dt);
		Assert.Equal(0, Get<int>(Roulette, "currentCar"));
		Assert.False(Roulette.priceBg.active);
		Assert.Equal(GameManager.GameState.Menu, Game.gameState);
		Tap("0/ItemButton");              // centred and owned: play
		// Sixty frames give the run time to start before the state is checked.
		Host.Frames(60, Dt);
		Assert.Equal(GameManager.GameState.Playing, Game.gameState);
		Assert.Same(Game.playerCars[0], Game.playerCar);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void SoundAndMusicToggles_AreKept_AndThePlaylistGoesOn()
	{
		AudioSource music = GameObject.Find("BG_Music").audio;
		AudioClip first = music.clip;
		// 160 one-second frames run past the end of the first track.
		Host.Frames(160, 1f);                             // longer than any track: the next one plays
		Assert.NotSame(first, music.clip);
		Assert.True(music.isPlaying);
		AudioClipsChooser playlist = GameObject.Find("BG_Music").GetComponent<AudioClipsChooser>();
		AudioClip[] tracks = playlist.audioClips;
		playlist.audioClips = new AudioClip[] { music.clip };     // a one-track playlist plays its track again
		Host.Frames(160, 1f);
		Assert.True(music.isPlaying);
		// The full playlist is restored after the one-track check.
		playlist.audioClips = tracks;

		Tap("SFX");
		Tap("Music");
		// Each tap flips its setting; the music setting is stored as 0.
		Assert.False(Game.SFXEnabled);
		Assert.True(music.mute);
		Assert.Equal(0, PlayerPrefs.GetInt("MusicEnabled"));

		Play();
		Tap("Pause Button");
		Host.Frames(5, Dt);
		// The pause menu's music toggle flips the same setting back to 1, while SFX stays off.
		Tap("Music Pause");
		Assert.False(music.mute);
		Assert.False(Game.SFXEnabled);
		Assert.Equal(1, PlayerPrefs.GetInt("MusicEnabled"));
		Assert.Equal("", Errors);
	}

	[Fact]
	public void CreditsOpenFromTheSideTab_AndCloseBackToTheMenu()
	{
		Tap("Show Credits");
		Host.Frames(30, Dt);
		Assert.True(Game.credits.active);
		Assert.False(Game.mainMenu.active);

		Tap("Close");
		Host.Frames(30, Dt);
		Assert.False(Game.credits.active);
		Assert.True(Game.mainMenu.active);
		Assert.Equal("", Errors);
	}

	static void Escape()
	{
		Host.PressKey(KeyCode.Escape);
		// One frame lets the game read the key press.
		Host.Frame(Dt);
	}

	[Fact]
	public void BackButton_PausesAndResumes_LeavesTheGarage_AndAsksBeforeQuitting()
	{
		Play();
		Escape();
		Assert.Equal(GameManager.GameState.Paused, Game.gameState);
		// A second Escape resumes, so Escape toggles between playing and paused.
		Escape();
		Assert.Equal(GameManager.GameState.Playing, Game.gameState);
		Tap("Pause Button");
		Tap("Quit Run");
		Host.Frames(60, Dt);
		Tap("Garage");
		Host.Frames(30, Dt);
		// From the garage, Escape returns to the main menu in the Menu state.
		Escape();
		Host.Frames(30, Dt);
		Assert.Equal(GameManager.GameState.Menu, Game.gameState);
		Assert.True(Game.mainMenu.active);

		Escape();
		Assert.Equal("Do you want to quit the game?", AlertDialogFacade.OpenDialog.message);
		Answer(1);
		Assert.False(Host.QuitRequested);
		Escape();
		Answer(0);
		Assert.True(Host.QuitRequested);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void SideTabAndMissionsSlideIn_WithTheCurrentMissions()
	{
		GameObject missions = Game.mainMenu.GetComponent<MainMenu>().missionHud.gameObject;
		Tap("Tab");
		Host.Frames(30, Dt);
		Assert.Equal(0, Game.mainMenu.GetComponent<MainMenu>().tabControl.tabButton.StateNum);
		Tap("Missions");
		Host.Frame(Dt);

		// The name of the playing animation shows which way the panel is moving.
		Assert.Equal("MissionsMoveIn", Get<string>(missions.animation, "playingName"));
		Assert.Equal("Collect 10 bucks in a single run.", Under(Under(missions, "Mission 1"), "Text").GetComponent<SpriteText>().Text);
		Assert.True(Under(Under(missions, "Mission 2"), "MissionIconDriveNMiles").active);
		Tap("Missions");
		Host.Frame(Dt);
		Assert.Equal("MissionsMoveOut", Get<string>(missions.animation, "playingName"));
		Assert.Equal("", Errors);
	}
}
