/*
 * Plays the opening intro from a first launch and drives it with the animation events sent by name
 * to the intro camera and panels. It covers the blinking skip prompt, skipping by Escape or by a
 * tap on the prompt, running to the end, and the sound and shake options. Fire finds a spawned
 * clone by its prefab name plus (Clone) and sends it the event. AssertIntroEnded is the shared
 * check that the intro is gone and the menu is up on the main planet.
 */
using UnityEngine;
using Xunit;

public class IntroTests
{
	static void Fire(string target, string message)
	{
		// Throws if no such clone exists, since Find then gives null.
		Game.Find(target + "(Clone)").SendMessage(message);
	}

	[Fact]
	public void FirstLaunchLoadsEmptyProgressTriesSignInAndPlaysTheIntro()
	{
		Game.Launch();

		// Sign-in is expected to fail under the test host, and its log line is read from the
		// captured output.
		Assert.Contains("Failed to authenticate", Game.Output.ToString());
		Assert.Contains("Start. introPlayed:False", Game.Output.ToString());
		Assert.Equal(gameState.Intro, Game.State.currentGameState);
		Assert.Equal(0, Game.State.pickupsTotalCount);
		Assert.Equal(new[] { 1, 2, 3 }, Game.State.active_goals);
		// introPlayed is already true although the start log printed False, so the flag is set
		// when the intro begins, not when it ends.
		Assert.True(Game.State.introPlayed);
		Assert.NotNull(Game.Find("IntroCamera(Clone)"));
	}

	[Fact]
	public void IntroEventsMakePanelsPlaySoundShakeAndRemovePanels()
	{
		Game.Launch();
		Game.Step();
		Transform introCamera = Game.Find("IntroCamera(Clone)").transform;
		Vector3 start = introCamera.position;

		Fire("IntroCamera", "StartAnim");
		// StartAnim is expected to spawn all seven panels, 01 to 07.
		for(int i = 1; i <= 7; i++) Assert.NotNull(Game.Find("IntroPanel0" + i + "(Clone)"));
		Game.Step();
		Fire("IntroCamera", "StartSfx");
		Assert.True(GameObject.FindWithTag("GameScript").audio.isPlaying);
		Fire("IntroCamera", "ShakeCamera");
		Fire("IntroPanel04", "ShakeCamera");
		Fire("IntroPanel07", "ShakeCamera");
		Vector3 mainCamera = GameScript.MainCamera.transform.position;
		Game.Step(3);
		Assert.NotEqual(start, introCamera.position);
		Assert.NotEqual(0f, Game.Find("IntroPanel04(Clone)").camera.rect.x);
		// Within three steps, each of the three shakes should move its own target: the intro
		// camera's position, panel 04's viewport rect and the main camera.
		Assert.NotEqual(mainCamera, GameScript.MainCamera.transform.position);

		Fire("IntroCamera", "DisablePanel12");
		Fire("IntroCamera", "DisablePanel34");
		Fire("IntroCamera", "DisablePanel56");
		Game.Step();
		// The three disable events remove panels in pairs, 1–2, 3–4 and 5–6, leaving exactly one
		// panel 07.
		Assert.Equal(1, Game.Count("IntroPanel07(Clone)"));
		for(int i = 1; i <= 6; i++) Assert.Null(Game.Find("IntroPanel0" + i + "(Clone)"));

		Fire("IntroPanel07", "SwapPlanets");
		Assert.Equal(new Vector3(0, 0, 0), Game.Player._trans.position);
		Fire("IntroCamera", "DisablePanel7");
		Game.Step();
		Assert.Null(Game.Find("IntroPanel07(Clone)"));
	}

	[Fact]
	public void SkipPromptBlinksForTwoAndAHalfSecondsThenStaysDim()
	{
		Game.Launch();
		tk2dTextMesh prompt = Game.Find("TapToSkip").GetComponent<tk2dTextMesh>();
		Game.Step(10);
		Assert.NotEqual(0.1f, prompt.color.a);
		Game.Step(75);
		// By 85 steps the blinking has stopped and alpha rests at 0.1, though at 10 steps it was
		// still changing.
		Assert.Equal(0.1f, prompt.color.a);
	}

	[Fact]
	public void StopCameraShakeStopsTheLongPanelShakeWhereItIs()
	{
		Game.Launch();
		Fire("IntroCamera", "StartAnim");
		Game.Step();
		Fire("IntroPanel05", "ShakeCamera");
		Game.Step(5);
		Fire("IntroPanel05", "StopCameraShake");
		Rect stopped = Game.Find("IntroPanel05(Clone)").camera.rect;
		Assert.NotEqual(0f, stopped.x);
		Game.Step(5);
		// The rect taken right after stopping is off 0 and unchanged five steps later, so the
		// shake freezes where it is instead of resetting.
		Assert.Equal(stopped, Game.Find("IntroPanel05(Clone)").camera.rect);
	}

	static void AssertIntroEnded()
	{
		Assert.Null(Game.Find("IntroCamera(Clone)"));
		for(int i = 1; i <= 7; i++) Assert.Null(Game.Find("IntroPanel0" + i + "(Clone)"));
		Assert.True(GameScript.MainCamera.camera.enabled);
		Assert.True(GameScript.UICamera.camera.enabled);
		Assert.True(GameScript.mainPlanet.activeSelf);
		Assert.Equal(0, Game.Player.currentPlanetId);
		Assert.Equal(new Vector3(0, 0, 0), Game.Player._trans.position);
		Assert.Equal(gameState.Menu, Game.State.currentGameState);
		Assert.NotNull(Game.Find("MainMenuScreen"));
	}

	[Fact]
	public void EscapeEndsTheIntroIntoTheMenu()
	{
		Game.Launch();
		Fire("IntroCamera", "StartAnim");
		Fire("IntroCamera", "StartSfx");
		Engine.Key(KeyCode.Escape);
		Game.Step(2);

		AssertIntroEnded();
		// Escape must also stop the intro sound that StartSfx began.
		Assert.False(GameObject.FindWithTag("GameScript").audio.isPlaying);
	}

	[Fact]
	public void TapOnTheSkipPromptEndsTheIntroAndATapElsewhereDoesNothing()
	{
		Game.Launch();
		Game.Step();
		Vector3 prompt = Game.Find("TapToSkip").transform.position - Game.Find("IntroCamera(Clone)").transform.position;
		// The prompt's offset from the intro camera becomes screen pixels at Screen.height / 10
		// per unit around the centre, 72 with the 720 default. The z check shows the prompt is 10
		// units in front, so only x and y are mapped.
		float pixelsPerUnit = Screen.height / 10f;
		Assert.Equal(10f, prompt.z);

		// A release at the screen centre misses the prompt, so the intro should carry on.
		Engine.MouseUp(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		Game.Step(2);
		Assert.NotNull(Game.Find("IntroCamera(Clone)"));

		Engine.Touches(new Touch { phase = TouchPhase.Ended, position = new Vector2(Screen.width / 2 + prompt.x * pixelsPerUnit, Screen.height / 2 + prompt.y * pixelsPerUnit) });
		Game.Step(2);
		AssertIntroEnded();
	}

	[Fact]
	public void TheIntroRunsToItsEndThroughItsAnimationEventsAndIsNotPlayedAgain()
	{
		Game.Launch();
		// Play(1f) is expected to reach the menu through the intro's own events, logging that the
		// menu screen is shown.
		Program.Play(1f);
		AssertIntroEnded();
		Assert.Contains("showMainMenuScreen = true", Game.Output.ToString());

		// The relaunch keeps introPlayed, so no intro camera appears again.
		Game.Launch(relaunch: true);
		Assert.Null(Game.Find("IntroCamera(Clone)"));
	}

	[Fact]
	public void RelaunchInTheMenuShowsTheMenuWithThePlayerOnTheMainPlanet()
	{
		Game.LaunchToMenu();
		Game.Launch(relaunch: true);
		Game.Step();

		Assert.Contains("Start. introPlayed:True", Game.Output.ToString());
		AssertIntroEnded();
	}

	[Fact]
	public void SoundOffPlaysNoIntroSoundAndShakeOffLeavesTheMainCameraStill()
	{
		Game.Launch();
		GameState.soundOn = false;
		GameState.shakeOn = false;
		Fire("IntroCamera", "StartAnim");
		Fire("IntroCamera", "StartSfx");
		Fire("IntroPanel07", "ShakeCamera");
		Vector3 mainCamera = GameScript.MainCamera.transform.position;
		Game.Step(3);

		Assert.False(GameObject.FindWithTag("GameScript").audio.isPlaying);
		Assert.Equal(mainCamera, GameScript.MainCamera.transform.position);
		// With sound off, PlayClipAtPoint returns null and makes no TempAudio object, and with
		// shake off the main camera stays put even though a panel shake fired.
		Assert.Null(GameState.PlayClipAtPoint(new AudioClip("clip", 1f), Vector3.zero));
		Assert.Null(Game.Find("TempAudio"));
	}
}
