// Starting the game (scene 0 loads).
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StartGameTests : GameTest
{
	[Fact]
	public void SceneZero_LoadsTheGame_LaysTheFirstLevels_AndShowsTheMainMenu()
	{
		StartGame();

		Assert.Equal(GameManager.GameState.Menu, Game.gameState);
		// No object named "Main Camera" may remain once the game has loaded.
		Assert.Null(GameObject.Find("Main Camera"));
		LevelManager levels = GameObject.Find("LevelSpawner").GetComponent<LevelManager>();
		// There is one loaded list per tier, and none of them is empty.
		Assert.Equal(levels.levelSequencerInstance.numTiers, levels.loadedLevelsList.Count);
		Assert.All(levels.loadedLevelsList, tier => Assert.NotEmpty(tier));
		Assert.Equal(2, levels.currentLevelListOrderIndex);
		// An order index of 2 and an anchor point beyond z 100 show that the first levels have
		// already been laid.
		Assert.True(levels.currentAnchorPoint.z > 100f);
		Assert.True(ChildCount(GameObject.Find("ObjectPool")) > 0);
		Assert.NotNull(ProductList.Instance.productsDictionary);
		Assert.True(Game.SFXEnabled && Game.MusicEnabled);
		Assert.Equal(1, PlayerPrefs.GetInt("SFXEnabled"));
		Assert.Equal(3, MissionAndAchievementManager.Instance.GetCurrentMissions().Count);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void AGameSceneWithoutBGMusic_StartsAndPlaysARun()
	{
		// Sets up the scenes by hand: scene 2 runs the non-public static Scene.Game builder and
		// then renames BG_Music, so the game scene has no object by that name.
		Scene.Setup(persistent);
		// CreateDelegate throws if Game is missing or is not a parameterless void method.
		Action game = (Action)typeof(Scene).GetMethod("Game", BindingFlags.Static | BindingFlags.NonPublic).CreateDelegate(typeof(Action));
		Host.RegisterScene(2, () => { game(); GameObject.Find("BG_Music").name = "Music"; });
		Host.LoadScene(0);
		// Waits up to 300 frames, checking Game for null first because the GameManager may not
		// exist yet.
		for (int i = 0; i < 300 && !(Game != null && Game.mainMenu.active); i++)
			Host.Frame(Dt);
		Host.Frames(30, Dt);
		Play();
		Host.Frames(30, Dt);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void SavedCar_IsBroughtToTheCentreOfTheCarSprites()
	{
		PlayerPrefs.SetInt("OwnsCar_Lully", 1);
		PlayerPrefs.SetInt("ChosenPlayerCar", 4);    // three back from 0 on the seven-sprite ring
		// Saved before StartGame so the chosen car is already stored when the game reads it.
		PlayerPrefs.Save();
		StartGame();

		MenuSpriteControl sprites = Under(Game.mainMenu, "Car Sprites").GetComponent<MenuSpriteControl>();
		// The 3 compares to three decimal places.
		Assert.Equal(0f, sprites.sprites[4].transform.localPosition.x, 3);
		Assert.Equal(sprites.centralSpriteScale, sprites.sprites[4].transform.localScale.x, 3);
	}
}
