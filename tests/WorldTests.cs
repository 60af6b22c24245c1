/*
 * Tests drive the game through the Game helper. Each test launches the game or the menu, spawns
 * planets, pickups, monsters and obstacles, advances frames with Game.Step, and checks transforms,
 * sprite visibility and the static registries in GameScript (pickups, bunnies, obstacles). The
 * helpers register each object both in those registries and on its planet, so a test that deletes
 * or hides a planet can see what reaches its children.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
	static PlanetScript SpawnPlanet()
	{
		// Launching first lets callers use the planet with no setup of their own.
		Game.LaunchToGame();
		PlanetScript planet = Game.Spawn<PlanetScript>("Planet", new Vector3(300, 0, 0));
		planet._trans.localScale = new Vector3(100, 100, 1);
		return planet;
	}

	static PickupScript SpawnPickup(PlanetScript planet, int id)
	{
		PickupScript pickup = Game.Spawn<PickupScript>("Pickup", new Vector3(300, 80, 0));
		pickup.pickupId = id;
		GameScript.pickups.Add(id, pickup);
		// A null planet leaves the pickup unowned, as the pickup-only tests need.
		if(planet != null) planet.pickups.Add(id);
		return pickup;
	}

	/// <summary>The planet with two pickups (1 and 2, the second flying to the counter), a monster and an obstacle (3).</summary>
	static PlanetScript PlanetWithEverything()
	{
		PlanetScript planet = SpawnPlanet();
		SpawnPickup(planet, 1);
		SpawnPickup(planet, 2);
		GameScript.AddMonsters(planet);
		UpDownObstacleScript obstacle = Game.Spawn<UpDownObstacleScript>("FirePlanet", new Vector3(300, 0, 0));
		GameScript.obstacles.Add(3, obstacle.gameObject);
		planet.obstacleId = 3;
		Game.Step();
		// Only pickup 2 goes to the UI layer, so it is the one already flying to the counter.
		GameScript.pickups[2].setSortingLayer("UI", 5, 0, new Vector3(300, 80, 0), 1, 1);
		return planet;
	}

	static bool[] Shown(PlanetScript planet)
	{
		// Enabled flags in a fixed order: planet sprite, halo (child 0), pickup 1, first monster,
		// obstacle 3. Pickup 2 is left out because it is flying.
		return new[] { planet.planetSprite, planet._trans.GetChild(0).GetComponent<SpriteRenderer>(), GameScript.pickups[1].GetComponent<SpriteRenderer>(),
			GameScript.bunnies[planet.monsters[0]].GetComponent<SpriteRenderer>(), GameScript.obstacles[3].GetComponent<SpriteRenderer>() }.Select(s => s.enabled).ToArray();
	}

	[Fact]
	public void APlanetRotatesWithItsHaloTurningAgainstIt()
	{
		PlanetScript planet = SpawnPlanet();
		Game.Step(3);

		// After 3 frames the planet's z is about -2 degrees, read as 358, while the halo's local z
		// is +1.9, so the two turn in opposite directions.
		Game.Near(360f - 2f, planet._trans.rotation.eulerAngles.z);
		Game.Near(1.9f, planet._trans.GetChild(0).localRotation.eulerAngles.z);
	}

	[Fact]
	public void APlanetStopsWhilePausedOffScreenOrUnderAScreen()
	{
		PlanetScript planet = SpawnPlanet();
		// The last two lambdas act on the planet itself. setVisible is negated, so true means
		// hidden.
		Action<bool>[] stops = { v => Game.State.gameOverOn = v, v => Game.State.pauseOn = v, v => Game.State.deadPauseOn = v,
			v => Game.State.settingsOn = v, v => GameState.waitTillNextDialogUp = v, v => planet.setPaused(v), v => planet.setVisible(!v, false) };
		Game.Step();
		foreach(Action<bool> stop in stops)
		{
			stop(true);
			Quaternion before = planet._trans.rotation;
			Game.Step();
			Assert.Equal(before, planet._trans.rotation);
			// Clearing each condition again means the next one is tested on its own.
			stop(false);
		}
	}

	[Fact]
	public void PausingAPlanetStopsItsMonsters()
	{
		PlanetScript planet = PlanetWithEverything();
		Transform monster = GameScript.bunnies[planet.monsters[0]].transform;
		planet.setPaused(true);
		Vector3 before = monster.position;
		Game.Step();
		// A paused planet also freezes its monster.
		Assert.Equal(before, monster.position);

		planet.setPaused(false);
		Game.Step();
		Assert.NotEqual(before, monster.position);
	}

	[Fact]
	public void SetVisibleReachesSpritesPickupsMonstersAndObstacleButNotBeforeStart()
	{
		PlanetScript planet = SpawnPlanet();
		planet.setVisible(false, false);
		Game.Step();
		// Hiding before the first Step leaves the sprite enabled.
		Assert.True(planet.planetSprite.enabled);

		planet = PlanetWithEverything();
		planet.setVisible(false, false);
		Assert.Equal(new[] { false, false, false, false, false }, Shown(planet));
		planet.setVisible(true, false);
		Assert.Equal(new[] { true, true, true, true, true }, Shown(planet));

		planet.HideGfx();
		// HideGfx hides only the planet sprite and halo, not the pickup, monster or obstacle.
		Assert.Equal(new[] { false, false, true, true, true }, Shown(planet));
	}

	[Fact]
	public void DeleteRemovesPickupsMonstersAndObstacleButLetsPickedUpOnesFly()
	{
		PlanetScript planet = PlanetWithEverything();
		planet.Delete();
		Game.Step();

		// Pickup 2 was flying to the counter, so it survives in the registry and in the scene.
		Assert.Equal(new[] { 2 }, GameScript.pickups.Keys);
		Assert.Empty(GameScript.bunnies);
		Assert.Empty(GameScript.obstacles);
		Assert.Equal(1, Game.Count("Pickup(Clone)"));
		Assert.Equal(0, Game.Count("Bunny(Clone)") + Game.Count("FirePlanet(Clone)"));
	}

	[Fact]
	public void APickupPulsesInPlaceOneAxisAgainstTheOther()
	{
		Game.LaunchToGame();
		PickupScript pickup = SpawnPickup(null, 1);
		Game.Step(4);

		Vector3 scale = pickup._trans.localScale;
		Assert.NotEqual(10f, scale.x);
		// The relative changes of x and y from 10 sum to zero, so one axis shrinks as the other
		// grows.
		Game.Near(0f, scale.x / 10f - 1f + (scale.y / 10f - 1f));
		Assert.Equal(new Vector3(300, 80, 0), pickup._trans.position);
	}

	[Fact]
	public void APickedUpPickupFliesToTheCounterAndIsCountedOnArrival()
	{
		Game.LaunchToGame();
		PickupScript pickup = SpawnPickup(null, 1);
		Game.Player.currentDistance = 70;
		Game.Step();
		// The 2 passed here is the value currentPickups and goal 3 reach on arrival. The distance
		// of 70 becomes lastPickupDistance.
		pickup.setSortingLayer("UI", 5, 0, pickup._trans.position, 2, 1);
		Assert.Equal(5, pickup.gameObject.layer);
		Assert.False(pickup._trans.GetChild(0).gameObject.activeSelf);

		Game.Step(10);
		Assert.True(pickup.gameObject.activeSelf);
		// After 10 frames the pickup is still flying and is not yet counted.
		Assert.Equal(0, Game.Player.currentPickups);
		Game.Step(200);
		Assert.False(pickup.gameObject.activeSelf);
		Assert.Equal(2, Game.Player.currentPickups);
		Assert.Equal(70f, Game.Player.lastPickupDistance);
		Assert.Equal(2f, GameState.goals[3].currentValue);
	}

	[Fact]
	public void PickUpNowCountsAPickedUpPickupOnce()
	{
		Game.LaunchToGame();
		PickupScript pickup = SpawnPickup(null, 1);
		Game.Step();
		// Before the pickup is sent to the counter, pickUpNow does nothing.
		pickup.pickUpNow();
		Assert.True(pickup.gameObject.activeSelf);

		pickup.setSortingLayer("UI", 5, 0, pickup._trans.position, 2, 1);
		pickup.pickUpNow();
		pickup.pickUpNow();
		Assert.False(pickup.gameObject.activeSelf);
		// Two calls still give 2, not 4.
		Assert.Equal(2, Game.Player.currentPickups);
	}

	[Fact]
	public void MainPlanetDebrisOrbitsItsCentreEachPieceSpinningAtItsOwnSpeed()
	{
		Game.LaunchToMenu();
		MainPlanetScript main = GameScript.mainPlanet.GetComponent<MainPlanetScript>();
		GameScript.mainPlanet.transform.position = new Vector3(0, -100, 5);
		Vector3 start = main.debris[0].localPosition;
		float[] spin = main.debris.Select(d => d.localRotation.eulerAngles.z).ToArray();
		Game.Step(3);

		Vector3 now = main.debris[0].localPosition;
		Game.Near(start.magnitude, now.magnitude, 0.001f);
		Assert.True(now.y < start.y);
		Assert.Equal(start.z, now.z);
		for(int i = 0; i < 3; i++)
		{
			// Expected spin is speed times 5 times 3 frames times FrameTime. Adding 360 and taking
			// % 360 turns the drop in z into a positive angle.
			Game.Near(main.speed[i] * 5f * 3 * Program.FrameTime, (spin[i] - main.debris[i].localRotation.eulerAngles.z + 360f) % 360f, 0.01f);
		}
	}

	[Fact]
	public void AnObstacleMovesUpAndDownBetweenItsBounds()
	{
		Game.LaunchToGame();
		UpDownObstacleScript obstacle = Game.Spawn<UpDownObstacleScript>("FirePlanet", Vector3.zero);
		obstacle.min_y = -10;
		obstacle.max_y = 10;
		obstacle.speed = 30;
		obstacle.goingUp = true;
		Game.Step(12);
		// The values give one unit per frame. 12 frames run from 0 up to 10 and back to 8. 20 more
		// run from 8 down to -10 and back up to -8.
		Game.Near(8f, obstacle._trans.position.y);
		Assert.False(obstacle.goingUp);
		Game.Step(20);
		Game.Near(-8f, obstacle._trans.position.y);
		Assert.True(obstacle.goingUp);
	}

	[Fact]
	public void AMonsterTurnsAroundItsPlanetWhileVisible()
	{
		PlanetScript planet = PlanetWithEverything();
		BunnyScript monster = GameScript.bunnies[planet.monsters[0]].GetComponent<BunnyScript>();
		Vector3 start = monster._trans.position;
		Game.Step(15);
		// The monster stays 50 from the planet centre while moving toward +x.
		Game.Near(50f, Vector3.Distance(planet._trans.position, monster._trans.position));
		Assert.True(monster._trans.position.x > start.x);

		monster.setVisible(false, false);
		Vector3 hidden = monster._trans.position;
		Game.Step();
		// A hidden monster does not move.
		Assert.Equal(hidden, monster._trans.position);
	}
}
