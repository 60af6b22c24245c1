using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Launches the example's scene on the stand-in engine, as the program does, and reads it back.</summary>
public static class Game
{
	public static StringWriter Output;

	/// <summary>Quits what runs (it saves), then starts the scene from an empty save, or from the save when relaunching.</summary>
	public static void Launch(bool relaunch = false)
	{
		Engine.Quit();
		typeof(GameState).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		if(!relaunch) PlayerPrefs.DeleteAll();
		Console.SetOut(Output = new StringWriter());
		Scene.Build();
		Step(2);
	}

	/// <summary>Launches and skips the intro with Escape, landing in the menu.</summary>
	public static void LaunchToMenu()
	{
		Launch();
		Engine.Key(KeyCode.Escape);
		Step(2);
	}

	/// <summary>Launches into a game in progress, the player landed on the main planet.</summary>
	public static void LaunchToGame()
	{
		LaunchToMenu();
		State.currentGameState = gameState.Game;
	}

	public static void Step(int frames = 1, float deltaTime = Program.FrameTime)
	{
		for(int i = 0; i < frames; i++) Engine.Step(deltaTime);
	}

	public static GameState State { get { return GameState.Instance; } }
	public static PlayerScript Player { get { return GameObject.FindWithTag("Player").GetComponent<PlayerScript>(); } }
	public static PauseScreenScript PauseScreen { get { return GameObject.FindWithTag("PauseScreen").GetComponent<PauseScreenScript>(); } }
	public static SpaceshipScreenScript Shop { get { return GameObject.FindWithTag("SpaceshipScreen").GetComponent<SpaceshipScreenScript>(); } }
	public static GameObject Find(string name) { return GameObject.Find(name); }
	public static int Count(string name) { return Engine.Objects.Count(o => o.name == name); }

	public static T Spawn<T>(string prefab, Vector3 position) where T : Component
	{
		return ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab), position, Quaternion.identity)).GetComponent<T>();
	}

	public static void Near(float expected, float actual, float tolerance = 0.01f)
	{
		Assert.InRange(actual, expected - tolerance, expected + tolerance);
	}
}
