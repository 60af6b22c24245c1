/*
 * Saves a game in progress and relaunches it, checking what comes back: planets, pickups,
 * obstacles, upgrades, goal progress, the player's state, and the screen the restored game opens
 * on. StartGame builds the scene by hand and adds each object to GameScript's static tables, then
 * buys an upgrade and sets progress, so each test starts from the same content. Each test then
 * changes the player or game flags and relaunches to see how the load reacts.
 */
using UnityEngine;
using Xunit;

public class SaveTests
{
	/// <summary>A game in progress: a planet (id 5) with a pickup, one pickup flying to the counter, an obstacle.</summary>
	static PlanetScript StartGame()
	{
		Game.LaunchToGame();
		PlanetScript planet = Game.Spawn<PlanetScript>("Planet", new Vector3(300, 50, 0));
		planet.planetId = 5;
		planet.rotationSpeed = 33f;
		// Scale 100 is what later gives a rotationRadius of 50, half the scale.
		planet._trans.localScale = new Vector3(100, 100, 1);
		GameScript.planets.Add(5, planet);
		foreach(int id in new[] { 7, 9 })
		{
			PickupScript pickup = Game.Spawn<PickupScript>("Pickup", new Vector3(300, 120, 0));
			pickup.pickupId = id;
			GameScript.pickups.Add(id, pickup);
			planet.pickups.Add(id);
		}
		UpDownObstacleScript obstacle = Game.Spawn<UpDownObstacleScript>("FirePlanet", new Vector3(400, 0, 0));
		obstacle.obstacleId = 4;
		obstacle.max_y = 80;
		GameScript.obstacles.Add(4, obstacle.gameObject);
		planet.obstacleId = 4;
		Game.Step();
		// Moving pickup 9 to the UI layer makes it a pickup flying to the counter. The save counts
		// it into currentPickups, from 40 to the expected 42, and does not restore it.
		GameScript.pickups[9].setSortingLayer("UI", 1, 0, Vector3.zero, 2, 1);
		Game.State.pickupsTotalCount = 50000;
		Game.State.UpgradeClicked(upgradeId.FasterJump);
		Game.State.PurchaseUpgrade(upgradeId.FasterJump);
		GameState.goals[1].currentValue = 120;
		Game.Player.currentDistance = 120;
		Game.Player.currentPickups = 40;
		return planet;
	}

	[Fact]
	public void PauseSavesTheGameAndARelaunchRebuildsItOnThePauseScreen()
	{
		StartGame();
		Game.Player.isFlying = true;
		// Pausing is what saves here; the relaunch then rebuilds the game from that save.
		Engine.Pause(true);
		Game.Launch(relaunch: true);

		Assert.Equal(gameState.Game, Game.State.currentGameState);
		Assert.True(Game.State.levelReady);
		Assert.True(Game.State.pauseOn);
		Assert.Contains("jump", Game.Player.anim.triggers);
		Assert.True(Game.Player.isFlying);
		Assert.Equal(42, Game.Player.currentPickups);
		Assert.Equal(new Vector3(300, 50, 0), GameScript.planets[5]._trans.position);
		Assert.Equal(33f, GameScript.planets[5].rotationSpeed);
		Assert.Equal(new System.Collections.Generic.List<int> { 7, 9 }, GameScript.planets[5].pickups);
		Assert.Single(GameScript.planets[5].monsters);
		// Planet 0 is the main planet. The next pickupId, 8, and obstacleId, 5, are one past the
		// highest restored ids, so new objects cannot reuse them.
		Assert.Equal(new[] { 0, 5 }, GameScript.planets.Keys);
		Assert.Equal(new[] { 7 }, GameScript.pickups.Keys);
		Assert.Equal(8, GameScript.pickupId);
		Assert.Equal(80f, GameScript.obstacles[4].GetComponent<UpDownObstacleScript>().max_y);
		Assert.Equal(5, GameScript.obstacleId);
		Assert.True(GameState.upgrades[upgradeId.FasterJump].purchased);
		Assert.Equal(120f, GameState.goals[1].currentValue);
		Assert.Equal(20000 - 10000 + 30000, Game.State.pickupsTotalCount);
		Assert.True(GameObject.FindWithTag("Player").audio.isPlaying);
		// The relaunch must pass the save's hash check.
		Assert.DoesNotContain("invalid hash", Game.Output.ToString());
	}

	[Fact]
	public void SaveWritesOnlyThePlanetsPickupsAndObstaclesItCounts()
	{
		StartGame();
		Game.State.Save();

		Assert.Equal(1, PlayerPrefs.GetInt("v14"));
		Assert.Equal(5, PlayerPrefs.GetInt("p0planetId"));
		// Slot p0 holds planet 5 and p1 is empty, so the main planet is not written. Slot pi0
		// holds pickup 7, not the flying 9.
		Assert.Equal("", PlayerPrefs.GetString("p1position"));
		Assert.Equal(1, PlayerPrefs.GetInt("v15"));
		Assert.Equal(7, PlayerPrefs.GetInt("pi0pickupId"));
		Assert.Equal(1, PlayerPrefs.GetInt("v16"));
		Assert.Equal(1, PlayerPrefs.GetInt("v17"));
		Assert.Equal((int)gameState.Game, PlayerPrefs.GetInt("v13"));
		// The pickup flying to the counter was counted before the save.
		Assert.Equal(42, Game.Player.currentPickups);
	}

	[Fact]
	public void ARelaunchWhenDeadShowsTheGameOverWithEqualTallies()
	{
		StartGame();
		Game.Player.isDead = true;
		Game.Player.currentPickupsToBe = 70;
		Game.Player.currentPickupsLastGame = 30;
		Game.Launch(relaunch: true);

		Assert.True(Game.State.gameOverOn);
		Assert.Contains("isDead", Game.Player.anim.triggers);
		// When dead, the relaunch shows game over, and both the last-game and to-be tallies take
		// 70, dropping the 30.
		Assert.Equal(70, Game.Player.currentPickupsLastGame);
		Assert.Equal(70, Game.Player.currentPickupsToBe);
	}

	[Fact]
	public void ARelaunchLandedOnAKnownPlanetTakesItsRotationAndAFinishedGameShowsTheGoals()
	{
		StartGame();
		Game.Player.currentPlanetId = 5;
		Game.State.gameFinished = true;
		Game.Launch(relaunch: true);

		Assert.True(Game.State.goalsOn);
		Assert.False(Game.State.pauseOn);
		// Landed on known planet 5, the player copies its rotation speed of 33, takes half its
		// scale of 100 as radius, and uses its position (300, 50) as centre.
		Assert.Equal(33f, Game.Player.rotationSpeed);
		Assert.Equal(50f, Game.Player.rotationRadius);
		Assert.Equal(new Vector2(300, 50), Game.Player.rotationCentre);
	}

	[Fact]
	public void ARelaunchLandedOnAnUnknownPlanetGoesToTheMenuWithMusicOff()
	{
		StartGame();
		Game.Player.currentPlanetId = 8;
		GameState.musicOn = false;
		Game.Launch(relaunch: true);
		Game.Step();

		// Planet 8 was never registered, so the relaunch falls back to the menu on planet 0, and
		// with music off the player's audio stays silent.
		Assert.Equal(gameState.Menu, Game.State.currentGameState);
		Assert.NotNull(Game.Find("MainMenuScreen"));
		Assert.Equal(0, Game.Player.currentPlanetId);
		Assert.False(GameObject.FindWithTag("Player").audio.isPlaying);
	}

	[Fact]
	public void AChangedSavePrintsTheHashErrorAndLoadsAnyway()
	{
		Game.LaunchToMenu();
		Game.State.Save();
		PlayerPrefs.SetInt("v1", 999);
		Engine.Clear();
		Game.Launch(relaunch: true);

		// Changing a value after Save leaves the stored hash stale. The load reports it but still
		// takes 999 as the total.
		Assert.Contains("SH: Error, invalid hash", Game.Output.ToString());
		Assert.Equal(999, Game.State.pickupsTotalCount);
	}
}
