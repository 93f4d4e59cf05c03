// The run's rules: ScoreCalculator's combo, Scoreboard's mileage and pay,
// Game_HUD's bucks feedback, Life's invincible window, Nitro's limits.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScoreRulesTests : GameTest
{
	/// <summary>
	/// xUnit builds a new instance for every test, so each one begins from a freshly started game
	/// with a run already under way.
	/// </summary>
	public ScoreRulesTests()
	{
		StartGame();
		Play();
	}

	/// <summary>
	/// Looked up again on every access, so it always reads the HUD of the current Game.
	/// </summary>
	static Game_HUD Hud { get { return Game.gameHud.GetComponent<Game_HUD>(); } }

	[Fact]
	public void Combo_StepsUpEveryTenIntervalsAtTurbo_CapsAtFive_AndDropsBelowTurbo()
	{
		ScoreCalculator score = ScoreCalculator.instance;
		score.distanceIncrementInterval = 5;          // shorter intervals (a scene value), same steps and cap
		// Starts at 1 and records a value only when the multiplier changes, so the list ends up
		// holding the order of the steps, not how many frames each lasted.
		List<int> multipliers = new List<int> { 1 };
		// The touch stays held for the whole loop, and the tank is refilled at the top of every
		// frame so the press never runs dry.
		Input.touchCount = 1;
		// The loop stops as soon as the combo reaches 60; the 400-frame bound only keeps a broken
		// combo from looping forever.
		for (int i = 0; i < 400 && Get<int>(score, "currentCombo") < 60; i++) {
			Nitro.instance.currentNitro = Nitro.instance.maxNitro;
			int before = Get<int>(score, "currentScore");
			Host.Frame(Dt);
			int multiplier = Get<int>(score, "comboMultiplier");
			// Each frame may add nothing, the base amount or the boosted amount, all scaled by the
			// multiplier; with a multiplier of 3 the gain must be 0, 15 or 30.
			Assert.Contains(Get<int>(score, "currentScore") - before, new[] { 0, 5 * multiplier, 10 * multiplier });   // (5, +5 above cruise) x combo
			if (multiplier != multipliers[multipliers.Count - 1])
				multipliers.Add(multiplier);
		}
		Assert.Equal(60, Get<int>(score, "currentCombo"));
		// Climbing to 60 must pass through 1 to 5 once each and in order, and no sixth value may
		// appear.
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, multipliers);
		// One more frame lets the HUD pick up the last multiplier before its text is read.
		Host.Frame(Dt);
		Assert.Equal("5x", Hud.comboText.Text);

		// Releasing the touch for 30 frames must bring the multiplier back to 1 and empty the
		// combo text.
		Input.touchCount = 0;
		Host.Frames(30, Dt);
		Assert.Equal(1, Get<int>(score, "comboMultiplier"));
		Assert.Equal("", Hud.comboText.Text);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void GameOverBoard_ShowsTheMilesInFourDigits_AndPaysThemAtTheMileageBonus()
	{
		Profile.SetStat(PlayerProfile.StatType.Mileage_Bonus, 1);    // 1.2 bucks a mile
		Game.playerCarTransform.position = new Vector3(0.9f, 0f, 9876 * 50f + 25f);
		Die();
		// Waits up to 60 frames for the game-over board; a subscription offer may come first, so
		// it is given 5 frames to settle and then closed.
		for (int i = 0; i < 60 && !Game.gameOverMenu.active; i++) {
			Host.Frame(Dt);
			if (Game.gameState == GameManager.GameState.Subscription) {
				Host.Frames(5, Dt);
				Tap("Close Offer");
			}
		}
		Scoreboard board = Game.gameOverMenu.GetComponentInChildren<Scoreboard>();
		// Each digit sits in its own SpriteText, thousands first.
		Assert.Equal(new[] { "6", "7", "8", "9" }, System.Array.ConvertAll(board.mileageText, t => t.Text));
		Assert.Equal(11851, Profile.Bucks);                          // floor(9876 x 1.2), credited at once
		WaitForGameOverMenu();
		// After the board's count-down, the last digit reads 0.
		Assert.Equal("0", board.mileageText[3].Text);                // the miles counted down into bucks
		Assert.Equal("", Errors);
	}

	[Fact]
	public void BucksFeedback_AddsUpTheSameRewardWhileShown_AnotherRewardOrAHiddenPopupRestarts()
	{
		Contact(RoadObject("bucks"));                     // two bucks on the road, run over by the car
		Contact(RoadObject("bucks"));
		// Two pickups with the same reason while the popup is showing add up to one total.
		Assert.Equal("+2", Hud.bucksFeedbackText.Text);
		// A different reason replaces the total instead of adding to it, so the popup shows "+10",
		// not "+12".
		Hud.UpdateBucksFeedback(BucksReason.BarrelRoll, 3, 10);
		Assert.Equal("+10", Hud.bucksFeedbackText.Text);
		Assert.Equal("Barrel Roll 3x!", Hud.bucksFeedbackReasonTextTop.Text);
		// The same reason again, now with a count of 1, drops the "3x" from the reason text.
		Hud.UpdateBucksFeedback(BucksReason.BarrelRoll, 1, 5);
		Assert.Equal("Barrel Roll!", Hud.bucksFeedbackReasonTextTop.Text);
		Hud.bucksFeedback.localScale = Vector3.zero;       // where the disappear animation leaves it
		// With the scale at zero the popup counts as hidden, so the amount restarts at "+5"
		// instead of reaching "+15".
		Hud.UpdateBucksFeedback(BucksReason.BarrelRoll, 1, 5);
		Assert.Equal("+5", Hud.bucksFeedbackText.Text);
		Assert.Equal("", Errors);
	}

	[Fact]
	public void LifeChange_OpensOneSecondOfInvincibility_ANestedChangeKeepsTheRealThreshold()
	{
		Host.Frames(40, Dt);                          // past the start's own window
		Life life = Life.Instance;
		// The threshold outside the window; it has to differ from the value set while invincible,
		// or the checks below would prove nothing.
		float threshold = Threshold(life);
		Assert.NotEqual(100000f, threshold);
		life.ChangeCurrentLives(-1);
		Assert.Equal(100000f, Threshold(life));
		Host.Frames(15, Dt);
		// A second change inside the first window; it must not save the window's value as the one
		// to put back later.
		life.ChangeCurrentLives(-1);
		Assert.Equal(1, life.currentLives);
		Host.Frames(20, Dt);
		Assert.Equal(threshold, Threshold(life));     // one second after the first change
		Host.Frames(30, Dt);
		// Thirty more frames, past where the second change's own window would end, still leave the
		// real threshold in place.
		Assert.Equal(threshold, Threshold(life));
		Assert.Equal("", Errors);
	}

	static float Threshold(Life life)
	{
		// Reads a non-public instance property by name; if that name changes, GetProperty returns
		// null and the call throws.
		return (float)typeof(Life).GetProperty("looseLifeTreshold", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(life);
	}

	[Fact]
	public void Nitro_StopsBelowOneSpend_PickupsCapAtTheTank_DepletedOncePerEmptying()
	{
		Nitro nitro = Nitro.instance;
		// One unit below the tank size, so a pickup has to clip at the tank instead of going over
		// it.
		nitro.currentNitro = nitro.maxNitro - 1f;
		nitro.CollectedNitro();
		Assert.Equal(nitro.maxNitro, nitro.currentNitro);
		Mission mission = MissionAndAchievementManager.Instance.GetCurrentMissions()[0];
		int depleted = mission.NitrosDepleted;

		// One and a half spends: after a single spend half a spend is left, below one spend, and
		// the tank must still finish at 0.
		nitro.currentNitro = nitro.nitroSpendRate * 1.5f;
		Input.touchCount = 1;
		Host.Frames(10, Dt);
		Input.touchCount = 0;
		Assert.Equal(0f, nitro.currentNitro);
		Assert.Equal(depleted + 1, mission.NitrosDepleted);   // once, though the tank stayed empty
		Assert.Equal("", Errors);
	}
}
