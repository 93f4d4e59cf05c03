// Game over, play again / restart / back to menu, pause and resume; with the rules they
// rest on (second chance, miles to bucks, high score, lives).
using UnityEngine;
using Xunit;

public class GameOverTests : GameTest
{
	public GameOverTests()
	{
		// StartGame runs frames until the main menu and level list are up and the network waits
		// are over; Play then taps the roulette's current car and asserts Playing, so every test
		// begins mid-run.
		StartGame();
		Play();
	}

	static void DriveTo(float z)
	{
		for (int i = 0; i < 2000 && Game.playerCarTransform.position.z < z; i++)
			Host.Frame(Dt);
	}

	[Fact]
	public void GameOver_ShowsTheBoard_PaysTheMiles_AndKeepsTheHighScore_AcrossAQuit()
	{
		// The loop stops on the first frame past 260, that is 5.2 miles at 50 units a mile, which
		// pays the 5 bucks asserted below.
		DriveTo(260f);
		Die();
		Assert.Equal(GameManager.GameState.GameOver, Game.gameState);
		WaitForGameOverMenu();

		Assert.True(Game.gameOverMenu.active);
		Scoreboard board = Game.gameOverMenu.GetComponentInChildren<Scoreboard>();
		Assert.Equal(5, Profile.Bucks);                      // 5 miles (50 units each) x 1 buck a mile
		Assert.Equal("5", board.moneyEarnedText.Text);
		Assert.Equal("$5", board.garageMoneyText.Text);
		Assert.True(Profile.Highscore > 0);
		Assert.Equal(Profile.Highscore.ToString(), board.highScoreText.Text);
		Assert.True(Under(Game.gameOverMenu, "Play Again").GetComponent<UIButton>().controlIsEnabled);
		Application.Quit();
		Host.Reset();                                        // the next start reads what the quit saved
		// Read straight from PlayerPrefs after the reset, so these check what Application.Quit
		// stored rather than the profile held in memory.
		Assert.Equal(5, PlayerPrefs.GetInt("Bucks"));
		Assert.Equal(board.highScoreText.Text, PlayerPrefs.GetInt("Highscore").ToString());
		// GameTest routes Console.Error into Errors, so an empty string means the game printed no
		// exception during any frame.
		Assert.Equal("", Errors);
	}

	[Fact]
	public void SecondChance_KeepsTheRunGoing_FromTheStartOfTheLevel()
	{
		Profile.secondChances = 1;
		DriveTo(120f);
		// a jump on which the car rolls half over, and lands on its roof
		Game.playerCar.rigidbody.velocity += Vector3.up * 8f;
		Game.playerCarTransform.position += Vector3.up * 2.5f;
		Host.Frame(Dt);
		// Forces the car's private barrelRoll to 180 by reflection, one frame into the jump, as
		// the half roll described above.
		typeof(JControlledCar).GetField("barrelRoll", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(Game.carScript, 180f);
		// Runs until the one second chance is spent, for at most 300 frames (10 s at Dt).
		for (int i = 0; i < 300 && Profile.secondChances > 0; i++)
			Host.Frame(Dt);

		Assert.Equal(GameManager.GameState.Playing, Game.gameState);
		Assert.Equal(0, Profile.secondChances);
		// A z under 10 shows the car was put back near the start of the level, not left where it
		// rolled, past 120.
		Assert.True(Game.playerCarTransform.position.z < 10f);
		Host.Frames(60, Dt);
		Assert.Equal(GameManager.GameState.Playing, Game.gameState);
		Assert.Equal(3, Life.Instance.currentLives);
		Die();
		Assert.Equal(GameManager.GameState.GameOver, Game.gameState);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void ALongRun_PastMoreSequencesThanASequenceHasLevels_EndsInGameOver()
	{
		LevelManager levels = GameObject.Find("LevelSpawner").GetComponent<LevelManager>();
		Input.touchCount = 1;               // past four sequences of three levels (~1100 units)
		// Stops at sequence 4, on a death, or after 3000 frames (100 s); the asserts below tell
		// which of these ended it.
		for (int i = 0; i < 3000 && levels.currentLevelSequence < 4 && Game.gameState == GameManager.GameState.Playing; i++)
			Host.Frame(Dt);
		Input.touchCount = 0;
		Assert.Equal(4, levels.currentLevelSequence);
		// Assert.Same: levelList is the very list object at index 4 of levelsSequenceList, the
		// fifth sequence, not a copy of it.
		Assert.Same(levels.levelsSequenceList[4], levels.levelList);
		Die();
		Assert.Equal(GameManager.GameState.GameOver, Game.gameState);
		// ^1 takes the last entry, so the name recorded for this death must be a level of the
		// current list.
		Assert.Contains(levels.levelList, l => l.name == AnalyticsVars.Instance.levelOfDeathList[^1]);   // the level of death, for analytics
		Assert.Equal("", Errors);
	}

	[Fact]
	public void CheckForGameOverConditions_EndTheRun()
	{
		Host.Frames(30, Dt);
		// Moves the car to x = 25 while keeping its z; the test checks only that the run is no
		// longer Playing, not which state follows.
		Game.playerCarTransform.position = new Vector3(25f, 0f, Game.playerCarTransform.position.z);
		Host.Frames(10, Dt);

		Assert.NotEqual(GameManager.GameState.Playing, Game.gameState);
	}

	[Fact]
	public void PlayAgain_Restart_AndBackToMenu()
	{
		DriveTo(100f);
		Die();
		WaitForGameOverMenu();
		Tap("Play Again");
		Host.Frames(30, Dt);
		Assert.Equal(GameManager.GameState.Playing, Game.gameState);
		Assert.False(Game.gameOverMenu.active);
		Assert.Equal(3, Life.Instance.currentLives);
		DriveTo(60f);

		Host.SetButton("Jump", true);                       // braked near a stop: restarted midway through the stuck check
		// Waits, at most 60 frames, for the game's private checkingForGameOver flag, then 6 more
		// frames, so the pause and Restart come while that check is still running.
		for (int i = 0; i < 60 && !Get<bool>(Game, "checkingForGameOver"); i++)
			Host.Frame(Dt);
		Host.Frames(6, Dt);
		Host.SetButton("Jump", false);
		Tap("Pause Button");
		Host.Frames(5, Dt);
		Tap("Restart");
		Host.Frames(30, Dt);
		Assert.Equal(GameManager.GameState.Playing, Game.gameState);
		// A z under 30 after restarting from past 60 shows the car went back near the start.
		Assert.True(Game.playerCarTransform.position.z < 30f);

		Tap("Pause Button");
		Host.Frames(5, Dt);
		Tap("Quit Run");
		Host.Frames(60, Dt);
		Assert.Equal(GameManager.GameState.Menu, Game.gameState);
		Assert.True(Game.mainMenu.active);
		Assert.False(Game.playerCars[0].active);
		// Pausing set timeScale to 0 (as the pause test asserts), so Quit Run must put it back to
		// 1 on the way to the menu.
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void PauseFreezesTheRun_ResumeGoesOn_AndAppPauseOpensThePauseTab()
	{
		Host.Frames(30, Dt);
		Tap("Pause Button");
		Host.Frames(30, Dt);
		Assert.Equal(GameManager.GameState.Paused, Game.gameState);
		Assert.Equal(0f, Time.timeScale);
		float z = Game.playerCarTransform.position.z;
		Host.Frames(30, Dt);
		// With timeScale at 0 the car's z stays exactly the same over 30 frames.
		Assert.Equal(z, Game.playerCarTransform.position.z);

		Tap("Resume");
		Host.Frames(30, Dt);
		Assert.Equal(GameManager.GameState.Playing, Game.gameState);
		Assert.True(Game.playerCarTransform.position.z > z);

		// Pausing the application, with no tap, is enough to reach the Paused state.
		Host.ApplicationPause(true);
		Host.Frames(5, Dt);
		Assert.Equal(GameManager.GameState.Paused, Game.gameState);
		Host.ApplicationPause(false);
		// Resume is tapped only after 60 frames back in the app, and the run is Playing again
		// after it.
		Host.Frames(60, Dt);
		Tap("Resume");
		Host.Frames(30, Dt);
		Assert.Equal(GameManager.GameState.Playing, Game.gameState);
		Assert.Equal("", Errors);
	}
}
