/*
 * Checks how GameState tracks goals: counters raised by game events and by checkGoals, completion
 * with its notification, claiming and replacing goals, moving empty slots down, per-run resets,
 * and saving and loading the active slots. Each test launches into play, then sets active_goals by
 * hand to choose which goal ids the events may touch. Progress is read from the static
 * GameState.goals table, so values set by one call carry into the next within a test.
 */
using UnityEngine;
using Xunit;

public class GoalTests
{
	/// <summary>
	/// The stored progress of a goal id, read from the static table.
	/// </summary>
	static float Value(int goal) { return GameState.goals[goal].currentValue; }

	[Fact]
	public void AGoalReachedInPlayIsClampedCompletedAndItsNotificationShown()
	{
		Game.LaunchToGame();
		Game.Player.currentDistance = 350;
		Game.Step();

		Assert.True(GameState.goals[1].completed);
		// Distance 350 leaves goal 1 at 300, so a completed goal holds its target, not the
		// overshoot.
		Assert.Equal(300f, Value(1));
		Assert.True(Game.State.goalCompleted);
		Assert.Equal(1, GameState.completedGoalsCount);
		GameObject notification = Game.Find("GoalUnlockedNotification(Clone)");
		Assert.Equal("Sprites/GoalIconsAtlas/goal01", notification.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Reach 300 meters\n", notification.transform.GetChild(1).GetComponent<tk2dTextMesh>().text);
		// The notification is expected to remove itself within 100 steps.
		Game.Step(100);
		Assert.Null(Game.Find("GoalUnlockedNotification(Clone)"));
	}

	[Fact]
	public void CountersRaiseOnlyTheirOwnUnfinishedActiveGoals()
	{
		Game.LaunchToGame();
		Game.State.active_goals = new[] { 7, 9, 2 };
		Game.State.landedOnPlanet();
		Game.State.screwPickedUp(1, 1);
		Game.State.screwPickedUp(10, 10);
		Game.State.gameRestarted();
		// Four events run, yet each of goals 7, 9 and 2 ends at 1, so each event raises only the
		// goals of its own kind.
		Assert.Equal(new[] { 1f, 1f, 1f }, new[] { Value(7), Value(9), Value(2) });

		Game.State.active_goals = new[] { 27, 4, 26 };
		GameState.goals[4].completed = true;
		Game.State.jumped();
		Game.State.doubleJumped();
		Game.State.tripleJumped();
		// Goal 4 is already completed, so its jump event leaves it at 0, while 27 and 26 take one
		// each.
		Assert.Equal(new[] { 1f, 0f, 1f }, new[] { Value(27), Value(4), Value(26) });

		Game.State.active_goals = new[] { 3, 14, -1 };
		Game.State.screwPickedUp(5, 1);
		// The empty slot −1 is skipped, and both goals 3 and 14 record the 5 passed as the first
		// argument.
		Assert.Equal(new[] { 5f, 5f }, new[] { Value(3), Value(14) });
	}

	[Fact]
	public void DyingCountsInsideEachWindowOnlyStrictlyBetweenItsBounds()
	{
		Game.LaunchToGame();
		Game.State.active_goals = new[] { 6, 17, 24 };
		// Each window gets deaths at both bounds, 100 and 120, 200 and 220, 300 and 320, plus one
		// inside at 110, 210 or 310. Only the inside death counts, so each goal ends at 1.
		foreach(float distance in new[] { 100f, 120f, 200f, 220f, 300f, 320f, 110f, 210f, 310f })
		{
			Game.Player.currentDistance = distance;
			Game.State.died();
		}
		Assert.Equal(new[] { 1f, 1f, 1f }, new[] { Value(6), Value(17), Value(24) });

		Game.State.active_goals = new[] { 11, -1, -1 };
		// Distance is still 310 from the loop, and goal 11 counts this one death.
		Game.State.died();
		Assert.Equal(1f, Value(11));
	}

	[Fact]
	public void CheckGoalsTakesUpgradesTheBestChainAndMultiplierAndDistanceSinceThePickup()
	{
		Game.LaunchToGame();
		Game.State.active_goals = new[] { 30, 31, 28 };
		Game.State.upgradesPurchased = 2;
		Game.Player.currentChain = 50;
		Game.Player.multiplier = 2;
		Game.State.checkGoals();
		Game.Player.currentChain = 10;
		Game.Player.multiplier = 1;
		Game.State.checkGoals();
		// The second check runs with a lower chain and multiplier yet 50 and 2 remain, so these
		// goals keep the best value seen, not the latest.
		Assert.Equal(new[] { 2f, 50f, 2f }, new[] { Value(30), Value(31), Value(28) });

		Game.State.active_goals = new[] { 15, -1, -1 };
		Game.Player.currentDistance = 30;
		Game.Player.lastPickupDistance = 50;
		// Distance since the pickup is 30 − 50 here, which gives no progress. With
		// lastPickupDistance 0 it becomes 30.
		Game.State.checkGoals();
		Assert.Equal(0f, Value(15));
		Game.Player.lastPickupDistance = 0;
		Game.State.checkGoals();
		Assert.Equal(30f, Value(15));
	}

	[Fact]
	public void NoGoalIsCheckedWhileARewardIsClaimedTheGameIsFinishedOrOver()
	{
		Game.LaunchToGame();
		Game.Player.currentDistance = 300;
		GameState.claimingReward = true;
		Game.Step();
		GameState.claimingReward = false;
		Game.State.gameFinished = true;
		Game.Step();
		Game.State.gameFinished = false;
		Game.State.gameOverOn = true;
		// Each of the three flags alone must stop the 300-meter goal from completing during a
		// step.
		Game.Step();

		Assert.False(GameState.goals[1].completed);
		Assert.False(Game.State.goalCompleted);
	}

	[Fact]
	public void ClaimingACompletedGoalPaysItsRewardShowsTheNextAsNewAndEndsTheRun()
	{
		Game.LaunchToGame();
		Game.Player.currentDistance = 300;
		Game.Player.currentPickupsToBe = 80;
		Game.Step();
		Game.State.clearCompletedGoals();

		// Goal 1 completes and is claimed, so slot 0 takes goal 4, shown as new, and the expected
		// 350 total includes its reward.
		Assert.Equal(new[] { 4, 2, 3 }, Game.State.active_goals);
		Assert.Equal(350, Game.State.pickupsTotalCount);
		Assert.True(GameState.goals[4].isNew);
		Assert.True(Game.PauseScreen.newTags[0].activeSelf);
		Assert.Equal(GameState.goals[4].description, Game.PauseScreen.goalTexts[0].text);
		Assert.Equal("Play 10 games 0/10", Game.PauseScreen.goalTexts[1].text);
		Assert.False(Game.State.goalCompleted);
		// Claiming ends the run: this run's pickups and distance move into the last-game fields,
		// and distance goes back to 0.
		Assert.Equal(80, Game.Player.currentPickupsLastGame);
		Assert.Equal(300f, Game.Player.currentDistanceLastGame);
		Assert.Equal(0f, Game.Player.currentDistance);
	}

	[Fact]
	public void ReplacementsSkipShownGoalsAndWithNoneLeftTheSlotEmptiesWithoutReward()
	{
		Game.LaunchToGame();
		Game.State.active_goals = new[] { 1, 5, 4 };
		GameState.goals[1].completed = true;
		GameState.goals[2].completed = true;
		GameState.goals[4].completed = true;
		Game.State.clearCompletedGoals();
		// Completed goals 1 and 4 are replaced. Slot 0 skips completed 2 and takes 3. Slot 2 skips
		// 3, now shown, and 5, already shown, and takes 6.
		Assert.Equal(new[] { 3, 5, 6 }, Game.State.active_goals);

		foreach(GameState.Goal goal in GameState.goals.Values) goal.completed = true;
		int total = Game.State.pickupsTotalCount;
		Game.State.clearCompletedGoals();
		// With every goal completed nothing can replace them, so all slots become −1, no reward is
		// paid and the texts go blank.
		Assert.Equal(new[] { -1, -1, -1 }, Game.State.active_goals);
		Assert.Equal(total, Game.State.pickupsTotalCount);
		Assert.Equal("", Game.PauseScreen.goalTexts[2].text);
	}

	[Fact]
	public void DefragmentGoalsMovesEmptySlotsToTheBottomWithTheirTags()
	{
		Game.LaunchToGame();
		Game.State.active_goals = new[] { -1, 5, 6 };
		GameState.goals[6].isNew = true;
		Game.State.defragmentGoals();

		// The −1 moves from slot 0 to the end, and goal 6's NEW tag moves with it from slot 2 to
		// slot 1.
		Assert.Equal(new[] { 5, 6, -1 }, Game.State.active_goals);
		Assert.True(Game.PauseScreen.newTags[1].activeSelf);
		Assert.False(Game.PauseScreen.newTags[2].activeSelf);
	}

	[Fact]
	public void ResetNonPermGoalsResetsOnlyUnfinishedPerRunGoals()
	{
		Game.LaunchToGame();
		Game.State.active_goals = new[] { 1, 2, 5 };
		foreach(int goal in Game.State.active_goals) GameState.goals[goal].currentValue = 7;
		GameState.goals[5].completed = true;
		Game.State.resetNonPermGoals();

		// Goal 1 is per-run and unfinished, so it resets. Goal 2 keeps its 7 as a lasting goal,
		// and completed goal 5 is left alone.
		Assert.Equal(new[] { 0f, 7f, 7f }, new[] { Value(1), Value(2), Value(5) });
	}

	[Fact]
	public void ResetGameProgressClearsAllAndSaves()
	{
		Game.LaunchToGame();
		Game.State.pickupsTotalCount = 50000;
		Game.State.UpgradeClicked(upgradeId.SteampunkHead);
		Game.State.PurchaseUpgrade(upgradeId.SteampunkHead);
		GameState.goals[1].completed = true;
		Game.State.ResetGameProgress();

		Assert.Equal(0, Game.State.pickupsTotalCount);
		Assert.False(GameState.upgrades[upgradeId.SteampunkHead].purchased);
		Assert.False(GameState.goals[1].completed);
		Assert.Equal(0, GameState.completedGoalsCount);
		// The keys read back as 0, not the −1 default, so the reset has written them to the prefs.
		Assert.Equal(0, PlayerPrefs.GetInt("v17", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("go0completed", -1));
	}

	[Fact]
	public void LoadGoalsTrustsTheSavedSlotsOnlyOnceAGoalIsCompleted()
	{
		Game.LaunchToGame();
		Game.State.active_goals = new[] { 7, 8, 9 };
		Game.State.SaveGoals();
		Game.State.LoadGoals();
		// With no goal completed, the loaded slots fall back to 1, 2, 3 whatever was saved. Once
		// completedGoalsCount is 1, the saved 7, 8, 9 come back.
		Assert.Equal(new[] { 1, 2, 3 }, Game.State.active_goals);

		Game.State.active_goals = new[] { 7, 8, 9 };
		GameState.completedGoalsCount = 1;
		Game.State.SaveGoals();
		Game.State.LoadGoals();
		Assert.Equal(new[] { 7, 8, 9 }, Game.State.active_goals);
	}
}
