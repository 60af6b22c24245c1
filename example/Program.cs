using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Runs the game on the stand-in engine: loads the scene, steps frames and, while the intro camera is
/// there, fires the intro's animation events at the times its animation would; then quits, so the game saves.
/// </summary>
public static class Program
{
	public const float FrameTime = 1f / 30f;

	/// <summary>Seconds after the intro camera appears, the object named and the event it receives.</summary>
	public static readonly (float time, string target, string message)[] IntroEvents =
	{
		(0.5f, "IntroCamera(Clone)", "StartAnim"),
		(0.6f, "IntroCamera(Clone)", "StartSfx"),
		(1.0f, "IntroCamera(Clone)", "ShakeCamera"),
		(2.0f, "IntroPanel04(Clone)", "ShakeCamera"),
		(3.0f, "IntroPanel05(Clone)", "ShakeCamera"),
		(3.0f, "IntroPanel06(Clone)", "ShakeCamera"),
		(4.0f, "IntroPanel05(Clone)", "StopCameraShake"),
		(4.0f, "IntroPanel06(Clone)", "StopCameraShake"),
		(4.5f, "IntroCamera(Clone)", "DisablePanel12"),
		(5.0f, "IntroCamera(Clone)", "DisablePanel34"),
		(6.0f, "IntroCamera(Clone)", "DisablePanel56"),
		(6.5f, "IntroPanel07(Clone)", "ShakeCamera"),
		(6.5f, "IntroPanel07(Clone)", "SwapPlanets"),
		(7.0f, "IntroCamera(Clone)", "EnableGameCameras"),
		(7.5f, "IntroCamera(Clone)", "DisablePanel7"),
		(8.0f, "IntroCamera(Clone)", "EndIntro"),
	};

	public static void Main()
	{
		Engine.PrefsFile(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
		Scene.Build();
		Play(3f);
		Engine.Quit();
	}

	/// <summary>
	/// Steps frames through the intro, if one plays, firing its events in order; then for the seconds given.
	/// </summary>
	public static void Play(float seconds)
	{
		float introStart = -1f;
		int next = 0;
		for(int frame = 0; frame < 3 || GameObject.Find("IntroCamera(Clone)") != null; frame++)
		{
			Engine.Step(FrameTime);
			if(introStart < 0 && GameObject.Find("IntroCamera(Clone)") != null) introStart = Time.time;
			while(introStart >= 0 && next < IntroEvents.Length && Time.time - introStart >= IntroEvents[next].time)
			{
				GameObject target = GameObject.Find(IntroEvents[next].target);
				Console.WriteLine("Animation event: " + IntroEvents[next].target + " " + IntroEvents[next].message);
				if(target != null) target.SendMessage(IntroEvents[next].message);
				next++;
			}
		}
		for(float t = 0; t < seconds; t += FrameTime) Engine.Step(FrameTime);

		PlayerScript player = GameObject.FindWithTag("Player").GetComponent<PlayerScript>();
		Console.WriteLine("State: " + GameState.Instance.currentGameState + ", main menu shown: " + (GameObject.Find("MainMenuScreen") != null)
			+ ", player on planet " + player.currentPlanetId + " at " + player._trans.position);
	}
}
