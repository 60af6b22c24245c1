/*
 * Holds the game's lasting progress and the state of the current run in one MonoBehaviour reached
 * through Instance, and moves that state to and from PlayerPrefs. Awake builds the goal and
 * upgrade tables, overlays saved values onto them and loads the base counters. Start then either
 * plays the intro or rebuilds a saved run by loading the player, the level and the screen that was
 * showing. Event methods for landings, pickups, jumps, deaths and restarts advance the three
 * active goals, and Update polls checkGoals to flag a completion. Completed goals are hidden and
 * replaced in their slot, shop clicks buy and equip upgrades, and Save writes the state back when
 * the app pauses or quits or the component is disabled.
 */
using System;
using System.Text;
using System.Globalization;
using System.Security.Cryptography;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;


using UnityEngine.SocialPlatforms;

/// <summary>
/// Static members such as goals, upgrades and the sound, music and shake flags are shared across
/// the class and are read through the class name. The per-save counters live on the object that
/// Instance returns.
/// </summary>
public class GameState : MonoBehaviour
{
	/// <summary>
	/// Scene references are found in Start. Save, LoadPlayer, checkGoals and died read them, so
	/// those methods depend on Start having found the player, the UI camera script and the main
	/// camera script.
	/// </summary>
	private PlayerScript player;
	private UIScript uiscript;
	private CameraScript cameraScript;
	/// <summary>
	/// These are Resources folder prefixes. LoadLevel appends a sprite name directly to
	/// pickupAtlasPath, so each one keeps its trailing slash.
	/// </summary>
	public string gameAtlasPath = "Sprites/GameAtlas/";
	public string pickupAtlasPath = "Sprites/PickupAtlas/";
	public string goalIconsAtlasPath = "Sprites/GoalIconsAtlas/";
	public string planetsAtlasPath = "Sprites/";
	public static string gameVersion = "1.2";
	public static bool lowPerformanceDevice = false;			//this variable is used to reduce emission count for explosion that looks a bit like a shield after planet is landed on (reduces particles from 64 to 20)
	/// <summary>
	/// LoadBase reads these from PlayerPrefs and turns them on when no save exists, and Save writes
	/// them back as 1 or 0. PlayClipAtPoint checks soundOn before it creates any audio object.
	/// </summary>
	public static bool soundOn;
	public static bool musicOn;
	public static bool shakeOn;
	/// <summary>
	/// Spendable balance: rewards from replaced goals are added to it, upgrade prices are
	/// subtracted from it, and it is the first term of the save checksum in CalcSum.
	/// </summary>
	public int pickupsTotalCount;
	public int bestEverGameScore;
	public int longestEverChain;
	public int bestEverDistance;
	public int playCounter;
	public float totalGameTime;
	public int pickupsCollectedInTotal;
	/// <summary>
	/// Loaded from key v12. Start plays the intro when this is false and otherwise restores the
	/// saved screen.
	/// </summary>
	public bool introPlayed;
	/// <summary>
	/// PurchaseUpgrade and LoadUpgrades count this up, and initUpgrades resets it. checkGoals
	/// copies it into BuyXUpgrades goals.
	/// </summary>
	public int upgradesPurchased;

	public Color pickupsColorBlue = new Color(0.7254902f,0.81960785f,0.79607844f);
	public Color pickupsColorBlueDark = new Color(0.44705883f,0.49411765f,0.48235294f);
	public Color pickupsColorGold = new Color(0.9647059f,0.8901961f,0.6f);
	public Color distColor = new Color(0.14117648f,0.14117648f,0.14117648f);
	public Color pickupColor = new Color(0.14117648f,0.14117648f,0.14117648f);
	public static Color greenGoalColor = new Color(0.48235294f,0.75686276f,0.09411765f);

	//anything apart of "game" and "menu" are going to change camera settings at the end of the intro (so it's not set twice)
	public gameState currentGameState;
	/// <summary>
	/// Update only checks goals while gameOverOn is false, together with claimingReward,
	/// gameFinished and waitTillNextDialogUp.
	/// </summary>
	public bool gameOverOn;
	public bool pauseOn;
	public bool deadPauseOn;
	public bool goalsOn;
	public bool settingsOn;
	public bool dialogOn;
	public bool creditsOn;

	/// <summary>
	/// Start sets this when it restores the Menu state, and also when a saved game cannot be
	/// resumed on a known planet.
	/// </summary>
	public bool showMainMenuScreen;
	public bool introJustEnded;

	/// <summary>
	/// Each slot holds a key into goals, not a Goal.id, and -1 marks an empty slot that every goal
	/// loop skips. Keys and ids can differ: key 4 holds id 4, but key 6 holds id 22.
	/// </summary>
	public int [] active_goals = new int[3];	//array of three goals

	/// <summary>
	/// Keys follow insertion order in initGoals and run from 1 to goals.Count without gaps.
	/// replaceCompletedGoal relies on that when it indexes goals[j] for j from 1 to Count.
	/// </summary>
	public static Dictionary<int, Goal> goals = new Dictionary<int, Goal>();
	/// <summary>
	/// checkGoals recounts this over the whole table, and Save persists it. LoadGoals treats a
	/// saved 0 as a fresh start and resets the active slots to keys 1, 2 and 3.
	/// </summary>
	public static int completedGoalsCount = 0;

	/// <summary>
	/// While true, Update stops polling checkGoals. SaveGoals and LoadGoals persist it.
	/// </summary>
	public static bool claimingReward = false;
	/// <summary>
	/// UpgradeClicked sets this before the shop dialog opens. PurchaseUpgrade equips this id rather
	/// than its own argument, so it has to still name the upgrade being bought.
	/// </summary>
	public static upgradeId lastUpgradeClickedId = upgradeId.None;
	/// <summary>
	/// initUpgrades fills this table. LoadUpgrades indexes it directly by saved id, so the table
	/// has to be filled first.
	/// </summary>
	public static Dictionary<upgradeId, Upgrade> upgrades = new Dictionary<upgradeId, Upgrade>();

	private static GameState instance;

	/// <summary>
	/// Start sets this after a saved game has been rebuilt from PlayerPrefs.
	/// </summary>
	public bool levelReady;
	public Vector3 pickupIconPosition;

	/// <summary>
	/// In this class only Update sets this true, and only ResetGameProgress and LoadGoals reset it.
	/// </summary>
	public bool goalCompleted;
	public bool gameFinished;
	/// <summary>
	/// While true, Update skips its per-frame goal check.
	/// </summary>
	public static bool waitTillNextDialogUp = false;
	public static int settingsCalledFrom = 0;		//0 - main menu, 1 - game

	/// <summary>
	/// Returns the cached component, or creates a GameObject named GameState, adds the component
	/// and caches it. AddComponent runs Awake straight away, so a new object already has its goals,
	/// upgrades and base values loaded when it is returned.
	/// </summary>
	public static GameState Instance
    {
        get{ return instance ?? (instance = new GameObject("GameState").AddComponent<GameState>()); } 
    }

	// Use "using System.Security.Cryptography;" in your using directive.
	public string Md5Sum(string strToEncrypt)
	{
	    // Hashes the UTF-8 bytes of the input with MD5 and builds the 16-byte digest as lowercase
	    // hexadecimal text.
	    System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
	    byte[] bytes = ue.GetBytes(strToEncrypt);
	
	    // hash bytes
	    System.Security.Cryptography.MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
	    byte[] hashBytes = md5.ComputeHash(bytes);
	
	    // Convert the hashed bytes to a string (base 16)
	    string hashString = "";
	
	    for (int i = 0; i < hashBytes.Length; i++)
	    {
	        // Convert.ToString(b, 16) drops a leading zero, so byte 0x0A gives "a" and PadLeft
	        // turns it into "0a". The 16 bytes then yield 32 characters.
	        hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
	    }
	
	    return hashString.PadLeft(32, '0');
	}

	/// <summary>
	/// Puts the object and each of its descendants, inactive ones included, on the given layer,
	/// then moves each SpriteRenderer to the named sorting layer. The sorting order is shifted by
	/// _orderOffset rather than replaced: a renderer at 3 with offset 10 ends at 13, and a second
	/// call with the same offset takes it to 23.
	/// </summary>
	public static void SetLayerRecursively(GameObject go, int layerNumber, string _sortingLayer, int _orderOffset)
	{
	    foreach (var trans in go.GetComponentsInChildren<Transform>(true))
	    {
	        trans.gameObject.layer = layerNumber;
	    }
	    foreach (var renderer in go.GetComponentsInChildren<SpriteRenderer>(true))
	    {
	        renderer.sortingLayerName = _sortingLayer;
			renderer.sortingOrder += _orderOffset;
	    }
	}
	
	/// <summary>
	/// The order of the calls below matters. initGoals and initUpgrades build fresh tables, and
	/// LoadGoals and LoadUpgrades then overwrite them from PlayerPrefs, matching goals by id and
	/// indexing upgrades by id. LoadBase runs last and replaces the Intro state set here with the
	/// saved state, and keeps Intro only when no save exists.
	/// </summary>
	void Awake()
	{
		print("GameState Awake"); 
		lowPerformanceDevice = false;
		lowPerformanceDevice = false; 		//////////////////"set to true" to test low performance device/////////////////

		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
		// Activate makes Play Games the platform behind Unity's Social API, which Start uses to
		// authenticate the local user.
		GooglePlayGames.PlayGamesPlatform.Activate();

		currentGameState = gameState.Intro;

		initGoals();
		LoadGoals();
		initUpgrades();
		LoadUpgrades();
		LoadBase();
	}
	
	/// <summary>
	/// Saves once, then clears instance. OnDisable also calls this method, and the null check keeps
	/// that second call from saving again.
	/// </summary>
	public void OnApplicationQuit()
	{
		print("OnApplicationQuit");
		if(instance != null)
		{
			Save();
			instance = null;
		}
	}

	/// <summary>
	/// Saves when the app goes to the background (pauseStatus true). On mobile this can be the last
	/// callback before the process is killed. Resuming does nothing here.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) 
	{
		print("OnApplicationPause: "+pauseStatus);
		if( pauseStatus == true )
		{
			if(instance != null)
			{
				Save();
			}
		}
	}

	/// <summary>
	/// Authentication callback passed to Social.localUser.Authenticate in Start; it only logs the
	/// outcome.
	/// </summary>
	void ProcessAuthentication(bool success) {
		if (success) {
			print("Authenticated, checking achievements");
		}else {
			print("Failed to authenticate");
		}
	}
	
	void ProcessLoadedAchievements (IAchievement[] achievements) {
	}

	/// <summary>
	/// Looks up the player and the two camera scripts that Save, LoadPlayer and checkGoals later
	/// use, then starts sign-in. Without a played intro it hands over to GameScript.PlayIntro.
	/// Otherwise it restores the screen that LoadBase read into currentGameState.
	/// </summary>
	void Start(){
		print("GameState Start"); 
		player=GameObject.FindWithTag("Player").GetComponent<PlayerScript>();
		uiscript=GameScript.UICamera.GetComponent<UIScript>();
		cameraScript=GameScript.MainCamera.GetComponent<CameraScript>();
		
		// authenticate user:
		Social.localUser.Authenticate(ProcessAuthentication);
		
		print("Start. introPlayed:" + introPlayed);
		if(!introPlayed)
		{
			GameObject.FindWithTag("GameScript").GetComponent<GameScript>().PlayIntro();
		}else
		{
			// Cameras are enabled here only on the restore path; the intro path leaves that to
			// GameScript.
			GameScript.EnableGameCameras();		//only enabled in GameScript before (but this works better - when app is killed and started again)

			if(currentGameState == gameState.Menu)
			{
				showMainMenuScreen = true;
				GameScript.mainPlanet.SetActive(true);
				player.MoveToMainPlanet();
			}
			else if(currentGameState == gameState.Game)
			{
				GameScript.mainPlanet.SetActive(true);			//just in case.. this planet could have been missed
				// LoadPlayer runs before LoadLevel. It restores currentPlanetId and the run
				// counters that the branches below read, and LoadLevel recreates the planets those
				// branches look up in GameScript.planets.
				LoadPlayer();
				LoadLevel();
				Instance.levelReady = true;
				
				// Starts or stops the player's music source according to the saved setting.
				if(musicOn){player.audio.Play();}else{player.audio.Stop();}

				PauseScreenScript pauseScreenScriptInstance = GameObject.FindWithTag("PauseScreen").GetComponent<PauseScreenScript>();

				if(player.isDead)
				{
					player.RefreshUpgrades();
					// Keeps the larger of currentPickupsToBe and currentPickupsLastGame in both
					// fields. For example, 340 and 200 both become 340, while 100 and 200 both
					// become 200. The death trigger and PlayerDied(0.0f) then replay the death
					// state.
					if(player.currentPickupsToBe > player.currentPickupsLastGame)
					{
						player.currentPickupsLastGame = player.currentPickupsToBe;						
					}else{
						player.currentPickupsToBe = player.currentPickupsLastGame;
					}
					player.anim.SetTrigger("isDead");
					player.PlayerDied(0.0f);

				}else
				{
					// A run saved in mid-air resumes with the jump animation. The goals screen is
					// shown if the game was finished, and the pause screen otherwise.
					if(player.isFlying)
					{
						player.RefreshUpgrades();
						player.SetJumpAnim();
						pauseScreenScriptInstance.UpdateGoals();
						if(Instance.gameFinished)
						{
							uiscript.ShowGoalsScreen(true);
						}else{
						uiscript.ShowPauseScreen(true);
						}

					}else
					{
						//check if it has landed on a planet
						if(player.currentPlanetId >= 0 && GameScript.planets.ContainsKey(player.currentPlanetId))
						{
							//set values here!
							pauseScreenScriptInstance.UpdateGoals();
							if(Instance.gameFinished)
							{
								uiscript.ShowGoalsScreen(true);
							}else{
								uiscript.ShowPauseScreen(true);
							}
							
							// Rebuilds the orbit from the planet's sphere collider in world units:
							// the radius is the collider radius times the x scale, and the centre
							// is the position plus the scaled collider centre. For example, radius
							// 0.5 at scale 120 gives 60, and a centre offset of (0.1, 0) on a
							// planet at (300, 500) gives (312, 500).
							PlanetScript loadPlanetScript = GameScript.planets[player.currentPlanetId].GetComponent<PlanetScript>();
							player.optimalJumpAngle = loadPlanetScript.optimalJumpAngle;
							player.rotationSpeed = loadPlanetScript.rotationSpeed;
							player.rotationRadius = loadPlanetScript.sphereCollider.radius*loadPlanetScript._trans.localScale.x ;
							player.rotationCentre = new Vector2(loadPlanetScript._trans.position.x + loadPlanetScript.sphereCollider.center.x * loadPlanetScript._trans.localScale.x, loadPlanetScript._trans.position.y + loadPlanetScript.sphereCollider.center.y * loadPlanetScript._trans.localScale.y);
							player.RefreshUpgrades();
						}else{
							// The saved planet id is negative or missing from GameScript.planets,
							// so the run cannot be resumed and the player is moved to the main
							// planet with the menu shown.
							currentGameState = gameState.Menu;
							showMainMenuScreen = true;
							GameScript.mainPlanet.SetActive(true);
							player.MoveToMainPlanet();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Polls checkGoals every frame during play unless a reward claim, a finished game, game over
	/// or a pending dialog blocks it. checkGoals also shows the unlock notification. The flag is
	/// only set here and stays true until another method resets it.
	/// </summary>
	void Update()
	{
		if(Instance.currentGameState == gameState.Game && !claimingReward && !gameFinished && 
		   !gameOverOn && !waitTillNextDialogUp && checkGoals()) 
		{
			goalCompleted = true;
		}
	}

	/// <summary>
	/// Plays a sound from a temporary GameObject at the given position, so the sound does not
	/// depend on the caller's own object. Returns null when sound is off, so a caller that uses the
	/// result has to check for null.
	/// </summary>
	public static AudioSource PlayClipAtPoint(AudioClip _clip, Vector3 _position, float _pitch, float _volume)
	{
		if(soundOn)
		{
			GameObject tempGO = new GameObject("TempAudio"); // create the temp object
			tempGO.transform.position = _position; // set its position
			AudioSource aSource = tempGO.AddComponent<AudioSource>(); // add an audio source
			aSource.clip = _clip; // define the clip
			aSource.pitch = _pitch;
			aSource.volume = _volume;
			aSource.Play(); // start the sound
			// The temporary object is destroyed once the clip has played at its pitch; a pitch
			// below 1 plays longer than the clip's length.
			Destroy(tempGO, _clip.length / Mathf.Abs(_pitch)); // destroy object after clip duration
			return aSource; // return the AudioSource reference
		}else
		{
			return null;
		}
	}

	/// <summary>
	/// Does the same as the overload above but keeps the AudioSource's default pitch and volume, so
	/// the object lives for the clip's length.
	/// </summary>
	public static AudioSource PlayClipAtPoint(AudioClip _clip, Vector3 _position)
	{
		if(soundOn)
		{
			GameObject tempGO = new GameObject("TempAudio"); // create the temp object
			tempGO.transform.position = _position; // set its position
			AudioSource aSource = tempGO.AddComponent<AudioSource>(); // add an audio source
			aSource.clip = _clip; // define the clip
			aSource.Play(); // start the sound
			Destroy(tempGO, _clip.length); // destroy object after clip duration
			return aSource; // return the AudioSource reference
		}else
		{
			return null;
		}
	}

	/// <summary>
	/// Clears the lifetime counters, rebuilds the goals and upgrades from scratch and saves at
	/// once; sound, music, shake and introPlayed are left as they are. checkGoals refreshes
	/// completedGoalsCount, which is 0 after initGoals unless the player's current values already
	/// meet one of the first three goals. Clearing the three goal flags lets Update poll goals
	/// again.
	/// </summary>
	public void ResetGameProgress()
	{
		pickupsTotalCount = 0;
		bestEverGameScore = 0;
		longestEverChain = 0;
		bestEverDistance = 0;
		playCounter = 0;
		totalGameTime = 0.0f;
		pickupsCollectedInTotal = 0;

		initGoals();
		checkGoals();
		
		claimingReward = false;
		goalCompleted = false;
		gameFinished = false;

		resetNonPermGoals();
		// Also resets upgradesPurchased to 0, so the BuyXUpgrades goal starts over.
		initUpgrades();

		Save();
	}

	/// <summary>
	/// Maps a goal type to the number stored in Goal.iconId. The three DieBetweenXY types share 16,
	/// and a type not listed falls back to 1, the same value as ReachXMeters.
	/// </summary>
	public static int goalTypeToInt(goalType _type)
	{
		if (_type == goalType.ReachXMeters)
			return 1;

		if (_type == goalType.BuyXUpgrades)
			return 8;

		if (_type == goalType.GetXChain)
			return 13;

		if (_type == goalType.GetXMultiplier)
			return 12;

		if (_type == goalType.CollectXPickups)
			return 2;

		if (_type == goalType.ReachXMetersNoPickups)
			return 9;

		if (_type == goalType.PlayXGames)
			return 3;

		if (_type == goalType.JumpXTimes)
			return 10;

		if (_type == goalType.DoXDoubleJumps)
			return 4;

		if (_type == goalType.DieXTimes)
			return 11;

		if (_type == goalType.CollectXPickupsOneGame)
			return 5;

		if (_type == goalType.LandOnXPlanets)
			return 6;

		if (_type == goalType.LandOnXPlanetsOneGame)
			return 7;

		if(_type == goalType.DoXTripleJumps)
			return 14;
			
		if(_type == goalType.CollectXGoldPickups)
			return 15;
					
		if(_type == goalType.DieBetweenXY100 || _type == goalType.DieBetweenXY200 || _type == goalType.DieBetweenXY300)
			return 16;
				
		return 1;
	}
	
	/// <summary>
	/// Rebuilds the goal table with each goal at zero progress and not completed, and points the
	/// three active slots at keys 1, 2 and 3. After the description, the constructor takes the
	/// target value, the reward, whether to show a count, and whether progress resets after death.
	/// The first argument is the id that save and load match on.
	/// </summary>
	public void initGoals()
	{
		goals.Clear();
		
		//Tier 0
		active_goals[0] = 1;
		active_goals[1] = 2;
		active_goals[2] = 3;
		
		// index is the dictionary key. Incrementing it after each Add keeps the keys contiguous
		// from 1, which replaceCompletedGoal's scan depends on.
		int index = 1;
		goals.Add(index, new Goal(1, goalType.ReachXMeters, "Reach 300 meters\n", 300, 350, false, true));
		index++;

		goals.Add(index, new Goal(2, goalType.PlayXGames, "Play 10 games", 10, 450, true, false));
		index++;

		goals.Add(index, new Goal(3, goalType.CollectXPickups, "Collect total of 5000 screws or cogs", 5000, 500, true, false));
		index++;

		//Tier 1
		goals.Add(index, new Goal(4, goalType.DoXDoubleJumps, "Do a \"double jump\" (jump again while flying in the air)", 1, 400, false, false));
		index++;

		goals.Add(index, new Goal(5, goalType.CollectXPickupsOneGame, "Collect 500 screws or cogs in one game", 500, 600, true, true));
		index++;

		// The DieBetween goals have a target of 1, so one death inside the window completes them
		// (see died).
		goals.Add(index, new Goal(22, goalType.DieBetweenXY100, "Die between 100 and 120 meters\n", 1, 1000, false, false));
		index++;

		//Tier 2
		goals.Add(index, new Goal(6, goalType.LandOnXPlanets, "Land on total of 200 planets", 200, 1200, true, false));
		index++;

		goals.Add(index, new Goal(7, goalType.ReachXMeters, "Reach 500 meters\n", 500, 1000, false, true));
		index++;

		goals.Add(index, new Goal(8, goalType.CollectXGoldPickups, "Collect total of 100 gold screws", 100, 1000, true, false));
		index++;

		goals.Add(index, new Goal(9, goalType.GetXChain, "Get 40x chain", 40, 1000, true, true));
		index++;

		//Tier 3		
		goals.Add(index, new Goal(24, goalType.DieXTimes, "Die 3 times\n", 3, 500, true, false));
		index++;

		goals.Add(index, new Goal(23, goalType.PlayXGames, "Play 30 games", 30, 1400, true, false));
		index++;

		goals.Add(index, new Goal(28, goalType.CollectXGoldPickups, "Collect total of 500 gold screws", 500, 3000, true, false));
		index++;

		//Tier 4
		goals.Add(index, new Goal(10, goalType.CollectXPickupsOneGame, "Collect 1000 screws or cogs in one game", 1000, 1500, true, true));
		index++;

		goals.Add(index, new Goal(11, goalType.ReachXMetersNoPickups, "Jump 50 meters without collecting any screws", 50, 500, true, true));
		index++;

		goals.Add(index, new Goal(12, goalType.ReachXMeters, "Reach 1000 meters\n", 1000, 2000, false, true));
		index++;

		goals.Add(index, new Goal(30, goalType.DieBetweenXY200, "Die between 200 and 220 meters\n", 1, 2000, false, false));
		index++;

		//Tier 5
		goals.Add(index, new Goal(26, goalType.LandOnXPlanets, "Land on total of 500 planets", 500, 3000, true, false));
		index++;

		goals.Add(index, new Goal(13, goalType.DieXTimes, "Die 10 times\n", 10, 1000, true, false));
		index++;

		goals.Add(index, new Goal(14, goalType.LandOnXPlanetsOneGame, "Land on total of 50 planets in one game", 50, 2000, true, true));
		index++;

		goals.Add(index, new Goal(15, goalType.ReachXMetersNoPickups, "Jump 250 meters without collecting any screws", 250, 2000, true, true));
		index++;

		//Tier 6
		goals.Add(index, new Goal(25, goalType.PlayXGames, "Play 50 games", 50, 3000, true, false));
		index++;

		goals.Add(index, new Goal(16, goalType.CollectXGoldPickups, "Collect total of 300 gold screws", 300, 3000, true, false));
		index++;
		
		goals.Add(index, new Goal(31, goalType.DieBetweenXY300, "Die between 300 and 320 meters\n", 1, 3000, false, false));
		index++;
		
		goals.Add(index, new Goal(29, goalType.CollectXGoldPickups, "Collect total of 1000 gold screws", 1000, 5000, true, false));
		index++;
		
		//Tier 7
		goals.Add(index, new Goal(17, goalType.DoXTripleJumps, "Do a \"triple jump\" (unlock it in the spaceship)", 1, 3000, false, false));
		index++;

		goals.Add(index, new Goal(18, goalType.JumpXTimes, "Jump 1000 times in total\n", 1000, 5000, true, false));
		index++;

		goals.Add(index, new Goal(19, goalType.GetXMultiplier, "Activate 3x multiplier", 3, 4000, false, true));
		index++;

		//Tier 8
		goals.Add(index, new Goal(27, goalType.LandOnXPlanets, "Land on total of 1000 planets", 1000, 5000, true, false));
		index++;

		goals.Add(index, new Goal(20, goalType.BuyXUpgrades, "Have 3 upgrades\n(buy them in the spaceship)", 3, 5000, true, false));
		index++;

		goals.Add(index, new Goal(21, goalType.GetXChain, "Get 100x chain", 100, 5000, true, true));
		index++;
	}
	
	/// <summary>
	/// Resets the shop table to unpurchased and unequipped. The arguments are id, purchased, icon
	/// name, description, price, equipable, equipped and category. Only the four head and body
	/// items are equipable, and EquipUpgrade keeps at most one head and one body equipped.
	/// </summary>
	public void initUpgrades()
	{
		upgrades.Clear();

		upgrades.Add(upgradeId.FasterJump, new Upgrade(upgradeId.FasterJump, false, "pickup_jump_speed_2x", "Increase jump speed", 10000, false, false, upgradeCategory.General));
		upgrades.Add(upgradeId.EvenFasterJump, new Upgrade(upgradeId.EvenFasterJump, false, "pickup_jump_speed_3x", "Increase jump speed even more", 20000, false, false, upgradeCategory.General));
		upgrades.Add(upgradeId.FastestJump, new Upgrade(upgradeId.FastestJump, false, "pickup_jump_speed_4x", "Unlock maximum jump speed!", 50000, false, false, upgradeCategory.General));

		upgrades.Add(upgradeId.PickupRange2x, new Upgrade(upgradeId.PickupRange2x, false, "pickup_magnet_2x", "Reach pickups that are further away", 20000, false, false, upgradeCategory.General));
		upgrades.Add(upgradeId.PickupRange3x, new Upgrade(upgradeId.PickupRange3x, false, "pickup_magnet_3x", "Reach pickups that are even further away", 50000, false, false, upgradeCategory.General));

		upgrades.Add(upgradeId.TripleJump, new Upgrade(upgradeId.TripleJump, false, "pickup_double_jump", "Allows you to triple jump", 20000, false, false, upgradeCategory.General));

		upgrades.Add(upgradeId.TrailPrediction, new Upgrade(upgradeId.TrailPrediction, false, "pickup_jump_trail", "Shows optimal jump trail", 80000, false, false, upgradeCategory.General));

		upgrades.Add(upgradeId.PickupsMultiplier2x, new Upgrade(upgradeId.PickupsMultiplier2x, false, "pickup_multi_2x", "upgrade pickup score multiplier to 2x", 100000, false, false, upgradeCategory.General));
		upgrades.Add(upgradeId.PickupsMultiplier3x, new Upgrade(upgradeId.PickupsMultiplier3x, false, "pickup_multi_3x", "upgrade pickup score multiplier to 3x", 150000, false, false, upgradeCategory.General));

		upgrades.Add(upgradeId.SteampunkHead, new Upgrade(upgradeId.SteampunkHead, false, "pickup_steampunk_head", "Steampunk head", 40000, true, false, upgradeCategory.Head));
		upgrades.Add(upgradeId.SteampunkBody, new Upgrade(upgradeId.SteampunkBody, false, "pickup_steampunk_body", "Steampunk body", 60000, true, false, upgradeCategory.Body));

		upgrades.Add(upgradeId.BikeBaronHead, new Upgrade(upgradeId.BikeBaronHead, false, "pickup_bikebaron_head", "Bike Baron head", 40000, true, false, upgradeCategory.Head));
		upgrades.Add(upgradeId.BikeBaronBody, new Upgrade(upgradeId.BikeBaronBody, false, "pickup_bikebaron_body", "Bike Baron body", 60000, true, false, upgradeCategory.Body));

		upgradesPurchased = 0;
	}

	/// <summary>
	/// Ignores clicks while the spaceship list is moving. An unpurchased item opens the shop dialog
	/// only when the balance covers its price, and the id is remembered for PurchaseUpgrade;
	/// otherwise one of two no-money sounds plays, picked by Random.value. A purchased item toggles
	/// its equipped state only if it is equipable.
	/// </summary>
	public void UpgradeClicked(upgradeId _id)
	{
		SpaceshipScreenScript screenInstance = GameObject.FindWithTag("SpaceshipScreen").GetComponent<SpaceshipScreenScript>();

		if(!screenInstance.listMoved)							//!!! added for the disable upgrade bug - the itmes can't be disabled while spinning/moving
		{	
			Upgrade _upgrade = upgrades[_id];
			if(!_upgrade.purchased)
			{
				// The price may equal the balance: 20000 against 20000 opens the dialog, while
				// 20000 against 19999 plays a no-money sound.
				if(_upgrade.price <= Instance.pickupsTotalCount)
				{
					lastUpgradeClickedId = _id;
					uiscript.ShowShopDialogScreen();
				}else{
					if(UnityEngine.Random.value > 0.5f)
					{
						PlayClipAtPoint(screenInstance.noMoney1Sfx, transform.position);
					}else{
						PlayClipAtPoint(screenInstance.noMoney2Sfx, transform.position);
					}
				}
			}else
			{	// if purchased / equip or unequip
				if(_upgrade.equipable)
				{
					EquipUpgrade(_id, !_upgrade.equipped);
					screenInstance.RefreshItems();
				}
			}
		}
	}

	/// <summary>
	/// Marks the upgrade bought, equips the id remembered by UpgradeClicked, refreshes the list and
	/// subtracts the price. For example, 25000 pickups and a 20000 Triple Jump leave 5000.
	/// UpgradeClicked compared the balance with the price, and this method subtracts without
	/// comparing again; upgradeId.None is ignored.
	/// </summary>
	public void PurchaseUpgrade(upgradeId _id)
	{
		if(_id != upgradeId.None)
		{
			SpaceshipScreenScript screenInstance = GameObject.FindWithTag("SpaceshipScreen").GetComponent<SpaceshipScreenScript>();

			upgrades[_id].purchased = true;
			EquipUpgrade(lastUpgradeClickedId, true);
			screenInstance.RefreshItems();

			Instance.pickupsTotalCount -= upgrades[_id].price;

			//Play a nice purchased sound here...

			PlayClipAtPoint(screenInstance.purchaseSfx, transform.position);
			upgradesPurchased++;
		}
	}

	/// <summary>
	/// Equipping one head or body first unequips the other item in the same category. With
	/// Steampunk Head on, equipping Bike Baron Head leaves only Bike Baron Head equipped.
	/// Unequipping only clears the flag, and ids other than these four are set without any
	/// exclusion.
	/// </summary>
	public void EquipUpgrade(upgradeId _id, bool _equip)
	{
		if(_equip)
		{
			if(_id == upgradeId.BikeBaronHead)
			{
				upgrades[upgradeId.SteampunkHead].equipped = false;
			}
			if(_id == upgradeId.SteampunkHead)
			{
				upgrades[upgradeId.BikeBaronHead].equipped = false;
			}
			if(_id == upgradeId.BikeBaronBody)
			{
				upgrades[upgradeId.SteampunkBody].equipped = false;
			}
			if(_id == upgradeId.SteampunkBody)
			{
				upgrades[upgradeId.BikeBaronBody].equipped = false;
			}
		}

		upgrades[_id].equipped = _equip;
	}

	/// <summary>
	/// The event methods share one pattern: walk the three active slots, skip empty (-1) and
	/// completed goals, and advance only goals of the matching type. Completion is left to
	/// checkGoals, which clamps any overshoot to the target.
	/// </summary>
	public void landedOnPlanet()
	{
		for(int i = 0; i < 3; i++)
		{
			if(active_goals[i] >= 0)
			{
				Goal _goal = goals[active_goals[i]];
				if(!_goal.completed)
				{
					if(_goal.type == goalType.LandOnXPlanets || _goal.type == goalType.LandOnXPlanetsOneGame)
					{
						_goal.currentValue ++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Collect goals grow by the pickup's value. Gold goals count one per pickup whose base score
	/// is 10, the same score that LoadLevel gives the gold sprite. For example, a gold pickup
	/// reported with value 20 adds 20 to CollectXPickups and 1 to CollectXGoldPickups.
	/// </summary>
	public void screwPickedUp(int _value, int _baseScore)
	{
		for(int i = 0; i < 3; i++)
		{
			if(active_goals[i] >= 0)
			{
				Goal _goal = goals[active_goals[i]];
				if(!_goal.completed)
				{
					if(_goal.type == goalType.CollectXPickups || _goal.type == goalType.CollectXPickupsOneGame)
					{
						_goal.currentValue+=_value;
					}
					//goal - collect X gold pickups
					if(_goal.type == goalType.CollectXGoldPickups && _baseScore == 10)
					{
						_goal.currentValue++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Counts a started game toward PlayXGames goals in the active slots.
	/// </summary>
	public void gameRestarted()
	{
		for(int i = 0; i < 3; i++)
		{
			if(active_goals[i] >= 0)
			{
				Goal _goal = goals[active_goals[i]];
				if(!_goal.completed)
				{
					if(_goal.type == goalType.PlayXGames)
					{
						_goal.currentValue++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Counts each jump toward JumpXTimes goals in the active slots.
	/// </summary>
	public void jumped()
	{
		for(int i = 0; i < 3; i++)
		{
			if(active_goals[i] >= 0)
			{
				Goal _goal = goals[active_goals[i]];
				if(!_goal.completed)
				{
					if(_goal.type == goalType.JumpXTimes)
					{
						_goal.currentValue++;
					}
				}
			}
		}
	}
	/// <summary>
	/// Counts a double jump toward DoXDoubleJumps goals; one is enough for the goal built in
	/// initGoals.
	/// </summary>
	public void doubleJumped()
	{
		for(int i = 0; i < 3; i++)
		{
			if(active_goals[i] >= 0)
			{
				Goal _goal = goals[active_goals[i]];
				if(!_goal.completed)
				{
					if(_goal.type == goalType.DoXDoubleJumps)
					{
						_goal.currentValue++;
					}
				}
			}
		}
	}
	/// <summary>
	/// Counts a triple jump toward DoXTripleJumps goals in the active slots.
	/// </summary>
	public void tripleJumped()
	{
		for(int i = 0; i < 3; i++)
		{
			if(active_goals[i] >= 0)
			{
				Goal _goal = goals[active_goals[i]];
				if(!_goal.completed)
				{
					if(_goal.type == goalType.DoXTripleJumps)
					{
						_goal.currentValue++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Every death counts toward DieXTimes. A DieBetween goal counts a death only when the player's
	/// distance lies strictly inside its window: a death at 110 advances the 100 goal, but one at
	/// exactly 100 or 120 does not.
	/// </summary>
	public void died()
	{
		for(int i = 0; i < 3; i++)
		{
			if(active_goals[i] >= 0)
			{
				Goal _goal = goals[active_goals[i]];
				if(!_goal.completed)
				{
					if(_goal.type == goalType.DieXTimes)
					{
						_goal.currentValue ++;
					}
					if(_goal.type == goalType.DieBetweenXY100 && player.currentDistance > 100 && player.currentDistance < 120)
					{
						_goal.currentValue ++;
					}
					if(_goal.type == goalType.DieBetweenXY200 && player.currentDistance > 200 && player.currentDistance < 220)
					{
						_goal.currentValue ++;
					}
					if(_goal.type == goalType.DieBetweenXY300 && player.currentDistance > 300 && player.currentDistance < 320)
					{
						_goal.currentValue ++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Refreshes goals whose progress is read from the player rather than counted by events.
	/// Distance goals copy the current distance, chain and multiplier goals keep their highest
	/// value, and the no-pickup goal takes the distance since the last pickup. A goal that reaches
	/// its target is clamped to it, marked complete and announced, and the return value says
	/// whether this call completed any goal. For example, a 42x chain against "Get 40x chain"
	/// stores 40 and completes the goal.
	/// </summary>
	public bool checkGoals()
	{
		// This local variable has the same name as the field and hides it; Update copies the
		// returned value into the field.
		bool goalCompleted = false;
		for(int i = 0; i < 3; i++)
		{
			if(active_goals[i] >= 0)
			{
				if(!goals[active_goals[i]].completed)
				{
					switch(goals[active_goals[i]].type)
					{
					case goalType.ReachXMeters:
						goals[active_goals[i]].currentValue = player.currentDistance;
						break;
					case goalType.BuyXUpgrades:
						goals[active_goals[i]].currentValue = upgradesPurchased;
						break;
					case goalType.GetXChain:
						if(player.currentChain > goals[active_goals[i]].currentValue)
						{
							goals[active_goals[i]].currentValue = player.currentChain;
						}
						break;
					case goalType.GetXMultiplier:
						if(player.multiplier > goals[active_goals[i]].currentValue)
						{
							goals[active_goals[i]].currentValue = player.multiplier;
						}
						break;
					case goalType.ReachXMetersNoPickups:
						// For example, distance 180 with the last pickup at 150 gives 30. If
						// lastPickupDistance is beyond the current distance, the clamp keeps the
						// value at 0.
						goals[active_goals[i]].currentValue = Mathf.Clamp(player.currentDistance - player.lastPickupDistance, 0, Mathf.Infinity);
						break;
					}
					if(goals[active_goals[i]].currentValue >= goals[active_goals[i]].goalValue)
					{
						goals[active_goals[i]].currentValue = goals[active_goals[i]].goalValue;
						goals[active_goals[i]].completed = true;
						goalCompleted = true;
						uiscript.ShowGoalUnlockedNotification(active_goals[i]);
					}
				}
			}
		}

		//update completed goals count
		completedGoalsCount = 0;
		// The count covers the whole table, not just the active slots, so goals completed and
		// replaced earlier are included.
		foreach(KeyValuePair<int, Goal> _goal in goals)
		{
			if(_goal.Value.completed){completedGoalsCount++;}
		}

		return goalCompleted;
	}
	/// <summary>
	/// First counts the completed goals in the active slots, then hides each one in slot order,
	/// passing its slot, its position in the hiding sequence and whether it is the last. For
	/// example, completed slots 0 and 2 give HideGoal(0, 0, false) and then HideGoal(2, 1, true).
	/// The slots themselves are not changed here.
	/// </summary>
	public void clearCompletedGoals()
	{
		PauseScreenScript pauseScreenScriptInstance = GameObject.FindWithTag("PauseScreen").GetComponent<PauseScreenScript>();
		//this just removes "new" tags when app is started so that when "clear new flag no fires, it's not destroyed"
		pauseScreenScriptInstance.ClearNewTags();

		//number of goal that were completed
		int hideGoals = 0;
		for(int i = 0; i < 3; i++)
		{
			if(active_goals[i] >= 0)
			{
				Goal _goal = goals[active_goals[i]];
				if(_goal.completed){hideGoals++;}
			}
		}

		int hiddenGoals = 0;
		for(int i = 0; i < 3; i++)
		{
			if(active_goals[i] >= 0)
			{
				Goal _goal = goals[active_goals[i]];
				if(_goal.completed)
				{
					pauseScreenScriptInstance.HideGoal(i, hiddenGoals, (hiddenGoals+1)==hideGoals?true:false);
					hiddenGoals++;
				}
			}
		}
	}

	/// <summary>
	/// When _last is true, the run counters are first copied to their last-game fields and zeroed,
	/// with the multiplier set back to 1. A completed goal in the slot is swapped for the lowest
	/// key whose goal is neither completed nor already in a slot, and its reward is added at that
	/// point. With no candidate the slot becomes -1 and no reward is added. The pause screen is
	/// then refreshed and told to show the slot.
	/// </summary>
	public void replaceCompletedGoal(int _id, bool _last)
	{
		if(_last)
		{
			player.currentPickupsLastGame = player.currentPickupsToBe;
			player.currentDistanceLastGame = player.currentDistance;
			player.currentPickups = 0;
			player.currentPickupsToBe = 0;
			player.currentDistance = 0;
			player.currentChain = 0;
			player.multiplier = 1;
		}
		int i = _id;
		if(active_goals[i] >= 0) 
		{
			Goal _goal = goals[active_goals[i]];
			
			if(_goal.completed)
			{
				//find next goal
				bool nextGoalFound = false;
				// Scans keys 1 to goals.Count, which matches the contiguous keys built by
				// initGoals. The duplicate test compares the Goal ids of the goals in the slots.
				for(int j = 1; j <= goals.Count; j++)
				{
					if(!goals[j].completed)
					{
						//make sure goal is not already in active goals list (goals are not sorted so a number is not "safe" right now)
						bool goalIsInActiveGoals = false;
						for(int t = 0; t < 3; t++)
						{
							if(active_goals[t] >= 0)
							{
								if(goals[active_goals[t]].id == goals[j].id) 
								{
									goalIsInActiveGoals = true;
									break;
								}
							}
						}
						if(!goalIsInActiveGoals)
						{
							// This is the reward of the goal being replaced. It is read before the
							// next line overwrites the slot.
							pickupsTotalCount += goals[active_goals[i]].reward;			//reward for completing a goal
							active_goals[i] = j;
							nextGoalFound = true;
							break;
						}
					}
				}

				//if next goal wasn't found
				if(!nextGoalFound)
				{
					active_goals[i] = -1;
				}
			}
		}
		PauseScreenScript pauseScreenScriptInstance = GameObject.FindWithTag("PauseScreen").GetComponent<PauseScreenScript>();
		pauseScreenScriptInstance.UpdateGoals();
		pauseScreenScriptInstance.ShowGoal(_id, _last);
	}
	public void defragmentGoals()		//this is quite redunant script (as nothing can be deleted at the moment)
	{
		PauseScreenScript pauseScreenScriptInstance = GameObject.FindWithTag("PauseScreen").GetComponent<PauseScreenScript>();
		// Moves empty (-1) slots to the end and keeps the order of the rest. For example, [5, -1,
		// 7] becomes [5, 7, -1]. [-1, -1, 7] becomes [-1, 7, -1] when slot 1 is handled and [7,
		// -1, -1] when slot 0 is. The pause screen is refreshed after each empty slot handled.
		for(int i = 2; i >= 0; i--)						//from the bottom to the top
		{
			if(active_goals[i] == -1)
			{
				for(int j = i; j < 2; j++)
				{
					active_goals[j] = active_goals[j+1];
					// The source slot is marked empty only when a goal moved out of it; if it was
					// already -1, it stays as it is.
					if(active_goals[j+1] >= 0){active_goals[j+1] = -1;}
				}
				pauseScreenScriptInstance.UpdateGoals();
				pauseScreenScriptInstance.shiftNewGoalsTags();
			}
		}
	}

	/// <summary>
	/// Zeroes the progress of active, uncompleted goals flagged to reset after death, such as
	/// "Reach 300 meters" or the one-game collect goals. Cumulative goals keep their totals.
	/// </summary>
	public void resetNonPermGoals()
	{
		for(int i = 0; i < 3; i++)
		{
			if(active_goals[i] >= 0)
			{
				Goal _goal = goals[active_goals[i]];
				if(!_goal.completed && _goal.resetAfterDeath){_goal.currentValue = 0;}
			}
		}
	}

	/// <summary>
	/// Checksum input for the lifetime counters: their sum floored to an int, with totalGameTime
	/// the only fractional term. For example, 1200 + 0 + 15 + 340 + 12 + 605.7 gives 2172, which
	/// Save and LoadBase hash with Md5Sum. pickupsCollectedInTotal is not part of the sum.
	/// </summary>
	public int CalcSum(){
		return Mathf.FloorToInt(pickupsTotalCount+bestEverGameScore+longestEverChain+bestEverDistance+playCounter+totalGameTime);
	}
	/// <summary>
	/// Same checksum input for the current run. For example, 50 pickups, distance 123.4 and
	/// multiplier 2 give 175.
	/// </summary>
	public int CalcSumPlayer(){
		return Mathf.FloorToInt(player.currentPickups+player.currentDistance+player.multiplier);
	}

	public string setVector3(Vector3 rVector)
	{
		// Uses the invariant culture, so the decimal separator is '.' and cannot clash with the
		// comma separator; getVector3 parses with the same culture.
		return rVector.x.ToString(CultureInfo.InvariantCulture) + "," + rVector.y.ToString(CultureInfo.InvariantCulture) + "," + rVector.z.ToString(CultureInfo.InvariantCulture);
	}
	public Vector3 getVector3(string rString)
	{
		// A key that PlayerPrefs does not hold comes back from GetString empty, which gives
		// Vector3.zero here. Any other input needs at least three comma-separated numbers.
		if (rString.Equals(string.Empty)) {return Vector3.zero;}
		
		string[] temp = rString.Split(',');
		float x = float.Parse(temp[0], CultureInfo.InvariantCulture);
		float y = float.Parse(temp[1], CultureInfo.InvariantCulture);
		float z = float.Parse(temp[2], CultureInfo.InvariantCulture);
		return new Vector3(x,y,z);
	}
	/// <summary>
	/// [4, 9, 12] becomes "4,9,12". The trailing comma left by the loop is cut off, and an empty
	/// list gives an empty string.
	/// </summary>
	public string setIntList(List<int> _list)
	{
		string sValue = string.Empty;
		if(_list.Count > 0)
		{
			for(int i = 0; i < _list.Count; i++)
			{
				sValue += _list[i].ToString() + ",";
			}
			sValue = sValue.Substring(0, sValue.Length - 1);
		}
		return sValue;
	}
	/// <summary>
	/// Inverse of setIntList: "4,9,12" gives [4, 9, 12], and an empty string gives an empty list.
	/// </summary>
	public List<int> getIntList(string rString) 
	{
		List<int> _list = new List<int>();
		if (!rString.Equals(string.Empty)) 
		{
			string[] temp = rString.Split(',');
			for(int i = 0; i < temp.Length; i++)
			{
				_list.Add(Int32.Parse(temp[i]));
			}
		}
		return _list;
	}

	/// <summary>
	/// Deletes every PlayerPrefs key first and then rewrites the full state, so entries left over
	/// from an earlier save with more planets or pickups do not remain. Spaceship and Intro are
	/// stored as Menu, so Start only ever restores Menu or Game. The method reads player,
	/// cameraScript and GameScript's collections, so it depends on Start having run.
	/// </summary>
	public void Save()
	{
		print("Saving user prefs.");

		PlayerPrefs.DeleteAll();

		PlayerPrefs.SetInt("v1", pickupsTotalCount);
		PlayerPrefs.SetInt("v2", 0);
		PlayerPrefs.SetInt("v3", bestEverGameScore);
		PlayerPrefs.SetInt("v4", longestEverChain);
		PlayerPrefs.SetInt("v5", bestEverDistance);
		PlayerPrefs.SetInt("v6", playCounter);
		PlayerPrefs.SetFloat("v7", totalGameTime);
		PlayerPrefs.SetInt("v8", pickupsCollectedInTotal);
		PlayerPrefs.SetInt("v9", soundOn?1:0);
		PlayerPrefs.SetInt("v10", musicOn?1:0);
		PlayerPrefs.SetInt("v11", shakeOn?1:0);
		print("Save. introPlayed:" + introPlayed);
		PlayerPrefs.SetInt("v12", introPlayed?1:0);

		int _currentGameState  = (int)currentGameState;
		if(currentGameState == gameState.Spaceship ||currentGameState == gameState.Intro)
		{ 
			_currentGameState = (int)gameState.Menu;
		}
		PlayerPrefs.SetInt("v13", _currentGameState);

		//Player
		PlayerPrefs.SetString("p_position", setVector3(player._trans.position));							//"Position"
		PlayerPrefs.SetString("p_rotation", setVector3(player._trans.localRotation.eulerAngles));
		PlayerPrefs.SetString("p_velocity", setVector3(player.velocity));
		PlayerPrefs.SetInt("isFlying", 	player.isFlying==true? 1 : 0);
		PlayerPrefs.SetInt("isPreparingToFly", player.isPreparingToFly==true? 1 : 0);
		PlayerPrefs.SetInt("startingJump", player.startingJump==true? 1 : 0);
		PlayerPrefs.SetInt("isDead", player.isDead==true? 1 : 0);
		PlayerPrefs.SetInt("isGoingToDie", player.isGoingToDie==true? 1 : 0);
		PlayerPrefs.SetInt("currentPlanetId", player.currentPlanetId);
		PlayerPrefs.SetFloat("maxPickupY", player.maxPickupY);
		PlayerPrefs.SetFloat("minPickupY", player.minPickupY);
		PlayerPrefs.SetInt("pickupsToCollect", player.pickupsToCollect);
		PlayerPrefs.SetInt("pickupsCollected", player.pickupsCollected);
		PlayerPrefs.SetFloat("rotationRadius", player.rotationRadius);
		PlayerPrefs.SetString("rotationCentre", setVector3(player.rotationCentre));
		PlayerPrefs.SetString("nextPlanetPosition", setVector3(player.nextPlanetPosition));
		PlayerPrefs.SetFloat("nextPlanetRadius", player.nextPlanetRadius);
		PlayerPrefs.SetFloat("nextPlanetOptimalAngle", player.nextPlanetOptimalAngle);
		PlayerPrefs.SetFloat("gravityMultiplier", player.gravityMultiplier);
		
		//Camera
		PlayerPrefs.SetString("c_position", setVector3(cameraScript.transform.position));
		PlayerPrefs.SetFloat("orthographicSize", cameraScript.cam.orthographicSize);
		
		//Level
		PlayerPrefs.SetInt("planetTheme", (int)GameScript.planetTheme);
		PlayerPrefs.SetInt("previousSector", GameScript.previousSector);
		
		int i = 0;
		PlayerPrefs.SetInt("v14", Mathf.Clamp(GameScript.planets.Count-1, 0, 100));	//do not save the MAIN PLANET!
		//it just gets instantiated again on the start, while the game was still in the intro
		foreach(KeyValuePair<int, PlanetScript> _planet in GameScript.planets)
		{
			// Only keys above 0 are written, each under a compact index i counted from 0, so
			// LoadLevel's loop over v14 entries reads p0, p1 and so on in sequence.
			if(_planet.Key > 0)
			{
				PlanetScript _item = _planet.Value;
				PlayerPrefs.SetInt("p" + i+ "planetId", _item.planetId);
				PlayerPrefs.SetInt("p" + i+ "planetType", (int)_item.planetType);
				PlayerPrefs.SetFloat("p" + i+ "size", _item.size);
				PlayerPrefs.SetString("p" + i+ "position", setVector3(_item._trans.position));
				PlayerPrefs.SetString("p" + i+ "localScale", setVector3(_item._trans.localScale));
				PlayerPrefs.SetFloat("p" + i+ "rotationSpeed", _item.rotationSpeed);
				PlayerPrefs.SetFloat("p" + i+ "optimalJumpAngle", _item.optimalJumpAngle);
				PlayerPrefs.SetFloat("p" + i+ "variation", _item.variation);
				PlayerPrefs.SetFloat("p" + i+ "minPickupY", _item.minPickupY);
				PlayerPrefs.SetFloat("p" + i+ "maxPickupY", _item.maxPickupY);
				PlayerPrefs.SetString("p" + i+ "pickups", setIntList(_item.pickups));
				PlayerPrefs.SetInt("p" + i+ "obstacleId", _item.obstacleId);
				i++;
			}
		}

		//pickups need to be separate since a lot to them get picked up and it's just done for tidyness that they are separated into another for loop
		i = 0;
		// Pickups not yet collected get compact pi indices, and v15 holds how many were written.
		foreach(KeyValuePair<int, PickupScript> _pickup in GameScript.pickups)
		{
			PickupScript _item = _pickup.Value;
			if(!_item.pickedUp)
			{
				PlayerPrefs.SetString("pi" + i+ "position", setVector3(_item._trans.position));
				PlayerPrefs.SetString("pi" + i+ "rotation", setVector3(_item._trans.localRotation.eulerAngles));
				PlayerPrefs.SetInt("pi" + i+ "pickupId", _item.pickupId);
				PlayerPrefs.SetInt("pi" + i+ "score", _item.score);
				i++;
			}else
			{
				//"Save" the pickedUp removes the pickup from the instance (but not from the game since SpawnPlanetScreen script and other use Get Components instead of list).
				//the pickups are all regenerat for each level load, so the pickedUp scene will look the same
				//if someone picks up a pickup at PlanetScript, but dies before the points are added (and respawn is not pressed), the pickup is still going to be picked up
				_pickup.Value.pickUpNow();		
			}
		}
		PlayerPrefs.SetInt("v15", i);

		PlayerPrefs.SetInt ("currentChain", player.currentChain);
		PlayerPrefs.SetInt("currentLongestChain", player.currentLongestChain);
		PlayerPrefs.SetFloat("currentDistance", player.currentDistance);
		PlayerPrefs.SetFloat ("currentDistanceLastGame", player.currentDistanceLastGame);
		PlayerPrefs.SetInt ("currentPickups", player.currentPickups);
		PlayerPrefs.SetInt ("currentPickupsToBe", player.currentPickupsToBe);
		PlayerPrefs.SetInt ("currentPickupsLastGame", player.currentPickupsLastGame);
		PlayerPrefs.SetFloat ("multiplier", player.multiplier);
		PlayerPrefs.SetFloat ("lastPickupDistance", player.lastPickupDistance);


		i = 0;
		// Only obstacles with an id above -1 are written, under compact ob indices, and v16 holds
		// the count.
		foreach(KeyValuePair<int, GameObject> _obstacle in GameScript.obstacles)
		{
			UpDownObstacleScript _item = _obstacle.Value.GetComponent<UpDownObstacleScript>();
			if(_item.obstacleId > -1)
			{
				PlayerPrefs.SetInt("ob" + i+ "obstacleId", _item.obstacleId);
				PlayerPrefs.SetFloat("ob" + i+ "max_y", _item.max_y);
				PlayerPrefs.SetFloat("ob" + i+ "min_y", _item.min_y);
				PlayerPrefs.SetFloat("ob" + i+ "speed", _item.speed);
				PlayerPrefs.SetString("ob" + i+ "position", setVector3(_item._trans.position));
				PlayerPrefs.SetString("ob" + i+ "localScale", setVector3(_item._trans.localScale));
				PlayerPrefs.SetInt("ob" + i+ "goingUp", _item.goingUp==true?1:0);
				i++;
			}
		}
		PlayerPrefs.SetInt("v16", i);

		// Upgrades and goals use their own key prefixes and counts (v17 and v18). Like the rest,
		// they are written after DeleteAll.
		SaveUpgrades();
		SaveGoals();

		int sum = CalcSum();						//hash is here in case the lvl_data has been fiddled (because the "score" can't be fiddled with)
		int sumPlayer = CalcSumPlayer();
		string hash = Md5Sum(sum.ToString());
		string hashPlayer = Md5Sum(sumPlayer.ToString());

		PlayerPrefs.SetString("hash", hash);			//for now this doesn;t do much - it just prints "Error" if hashes differ
		PlayerPrefs.SetString("hash2", hashPlayer);

		// Flushes PlayerPrefs to storage now rather than waiting for the application to exit.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Writes only purchased upgrades, under compact indices. For example, two purchases become up0
	/// and up1 with v17 set to 2. Unpurchased entries come back from initUpgrades on load.
	/// </summary>
	public void SaveUpgrades()
	{
		int i = 0;

		foreach(KeyValuePair<upgradeId, Upgrade> _upgradePair in upgrades)
		{
			Upgrade _upgrade = _upgradePair.Value;
			if(_upgrade.purchased)
			{
				PlayerPrefs.SetInt("up" + i + "upgradeId", (int)_upgrade.id);
				PlayerPrefs.SetInt("up" + i + "purchased", _upgrade.purchased==true?1:0);
				PlayerPrefs.SetInt("up" + i + "equipped", _upgrade.equipped==true?1:0);
				i++;
			}
		}
		PlayerPrefs.SetInt ("v17", i);		//it is not 17 - it is upgrade count
	}

	/// <summary>
	/// Expects initUpgrades to have filled the table and set upgradesPurchased to 0. Each saved
	/// entry goes through EquipUpgrade, so if two heads were saved as equipped, the later one in
	/// saved order stays equipped.
	/// </summary>
	public void LoadUpgrades()
	{
		int upgradesCount = PlayerPrefs.GetInt("v17", 0);
		for(int i = 0; i < upgradesCount; i++)
		{
			upgradeId _upgradeId = (upgradeId)PlayerPrefs.GetInt("up" + i + "upgradeId", 0);
			bool _upgradePurchased = PlayerPrefs.GetInt("up" + i + "purchased")==1?true:false;
			bool _upgradeEquipped = PlayerPrefs.GetInt("up" + i + "equipped")==1?true:false;
			if(_upgradePurchased)
			{
				upgrades[_upgradeId].purchased = true;
				EquipUpgrade(_upgradeId, _upgradeEquipped);		//make sure only one head and body is equipped
				upgradesPurchased ++;

			}
		}
	}

	/// <summary>
	/// Writes every goal under a compact index together with its id, so LoadGoals can match by id
	/// whatever the order. The three slots, the completed count and the goal-flow flags follow.
	/// </summary>
	public void SaveGoals()
	{
		int goalCount = 0;
		foreach(KeyValuePair<int, Goal> _g in goals)
		{
			Goal _goal = _g.Value;
			PlayerPrefs.SetInt("go" + goalCount + "id", _goal.id);
			PlayerPrefs.SetFloat("go" + goalCount + "currentValue", _goal.currentValue);
			PlayerPrefs.SetInt("go" + goalCount + "completed", _goal.completed==true?1:0);
			PlayerPrefs.SetInt("go" + goalCount + "isNew", _goal.isNew==true?1:0);
			goalCount++;
		}
		PlayerPrefs.SetInt("v18", goalCount);
		PlayerPrefs.SetInt("ag0", active_goals[0]);
		PlayerPrefs.SetInt("ag1", active_goals[1]);
		PlayerPrefs.SetInt("ag2", active_goals[2]);
		PlayerPrefs.SetInt("completedGoalsCount", completedGoalsCount);
		PlayerPrefs.SetInt("goalCompleted", goalCompleted==true?1:0);
			PlayerPrefs.SetInt("claimingReward", claimingReward==true?1:0);
			PlayerPrefs.SetInt("gameFinished", gameFinished==true?1:0);
	}

	/// <summary>
	/// Copies saved progress onto goals with a matching id. Saved ids not in the table are ignored,
	/// and goals that were not saved keep their fresh values. With no completed goals the slots
	/// start at keys 1, 2 and 3; otherwise the saved slots are used, with -1 for any key that is
	/// missing.
	/// </summary>
	public void LoadGoals()
	{
		int goalCount = PlayerPrefs.GetInt("v18", 0);
		for(int i = 0; i < goalCount; i++)
		{
			int _goalId = PlayerPrefs.GetInt("go" + i + "id", -1);
			if(_goalId > -1)
			{
				foreach(KeyValuePair<int, Goal> _g in goals)
				{
					if(_g.Value.id == _goalId)
					{
						_g.Value.currentValue = PlayerPrefs.GetFloat("go" + i + "currentValue", 0);
						_g.Value.completed = PlayerPrefs.GetInt("go" + i + "completed")==1?true:false;
						_g.Value.isNew = PlayerPrefs.GetInt("go" + i + "isNew")==1?true:false;
					}
				}
			}
		}
		completedGoalsCount = PlayerPrefs.GetInt("completedGoalsCount", 0);
		if(completedGoalsCount==0){
			active_goals[0] = 1;
			active_goals[1] = 2;
			active_goals[2] = 3;
		}else{
			active_goals[0] = PlayerPrefs.GetInt("ag0", -1);
			active_goals[1] = PlayerPrefs.GetInt("ag1", -1);
			active_goals[2] = PlayerPrefs.GetInt("ag2", -1);
		}

		goalCompleted = PlayerPrefs.GetInt("goalCompleted")==1?true:false;
		claimingReward = PlayerPrefs.GetInt("claimingReward")==1?true:false;
		gameFinished = PlayerPrefs.GetInt("gameFinished")==1?true:false;
	}

	/// <summary>
	/// Restores the lifetime counters and settings. Settings default to on and the game state to
	/// Intro when no save exists. The recomputed checksum is compared with the saved one; a
	/// mismatch is only printed, and the loaded values are kept.
	/// </summary>
	public void LoadBase()
	{
		print("Loading user prefs.");
		int hash = 0;
		pickupsTotalCount = PlayerPrefs.GetInt("v1", 0);
		hash = PlayerPrefs.GetInt("v2", 0);
		bestEverGameScore = PlayerPrefs.GetInt("v3", 0);
		longestEverChain = PlayerPrefs.GetInt("v4", 0);
		bestEverDistance = PlayerPrefs.GetInt("v5", 0);
		playCounter = PlayerPrefs.GetInt("v6", 0);
		totalGameTime = PlayerPrefs.GetFloat("v7", 0.0f);
		pickupsCollectedInTotal = PlayerPrefs.GetInt("v8", 0);
		soundOn = PlayerPrefs.GetInt("v9", 1)==1?true:false;
		musicOn = PlayerPrefs.GetInt("v10", 1)==1?true:false;
		shakeOn = PlayerPrefs.GetInt("v11", 1)==1?true:false;
		print("PlayerPrefs.GetInt(v12, 0)" + PlayerPrefs.GetInt("v12", 0));
		introPlayed = PlayerPrefs.GetInt("v12", 0)==1?true:false;
		print("Loading user prefs. introPlayed:" + introPlayed);
		currentGameState = (gameState)PlayerPrefs.GetInt("v13", (int)gameState.Intro);		//v13 is gameState

		int sum = CalcSum();					//hash is here in case the lvl_data has been fiddled (because the "score" can't be fiddled with)
		
		string counterHash = Md5Sum(sum.ToString());
		
		string xmlHash = PlayerPrefs.GetString("hash", string.Empty);
		
		if(!xmlHash.Equals(counterHash)){print("SH: Error, invalid hash " + xmlHash + " ; " + counterHash);}

	}

	/// <summary>
	/// Restores the run state written by Save. Missing keys fall back to 0, false or Vector3.zero,
	/// except the multiplier (1) and the orthographic size (240). hash2 is then checked the same
	/// way LoadBase checks hash, and only printed on mismatch.
	/// </summary>
	public void LoadPlayer()
	{
		player._trans.position = getVector3(PlayerPrefs.GetString("p_position"));
		player._trans.localRotation = Quaternion.Euler(getVector3(PlayerPrefs.GetString("p_rotation")));
		player.velocity = getVector3(PlayerPrefs.GetString("p_velocity"));
		player.isFlying = PlayerPrefs.GetInt("isFlying",0)==1?true:false; 
		player.isPreparingToFly = PlayerPrefs.GetInt("isPreparingToFly",0)==1?true:false;
		player.startingJump = PlayerPrefs.GetInt("startingJump",0)==1?true:false;
		player.isDead = PlayerPrefs.GetInt("isDead",0)==1?true:false;
		player.isGoingToDie = PlayerPrefs.GetInt("isGoingToDie",0)==1?true:false;
		player.currentPlanetId = PlayerPrefs.GetInt("currentPlanetId", 0);
		player.maxPickupY = PlayerPrefs.GetFloat("maxPickupY");
		player.minPickupY = PlayerPrefs.GetFloat("minPickupY");
		player.pickupsToCollect = PlayerPrefs.GetInt("pickupsToCollect");
		player.pickupsCollected = PlayerPrefs.GetInt("pickupsCollected");
		player.rotationRadius = PlayerPrefs.GetFloat("rotationRadius");
		player.rotationCentre = getVector3(PlayerPrefs.GetString("rotationCentre"));
		player.nextPlanetPosition = getVector3(PlayerPrefs.GetString("nextPlanetPosition"));
		player.nextPlanetRadius = PlayerPrefs.GetFloat("nextPlanetRadius", 0);
		player.nextPlanetOptimalAngle = PlayerPrefs.GetFloat("nextPlanetOptimalAngle");
		player.gravityMultiplier = PlayerPrefs.GetFloat("gravityMultiplier");
		player.currentChain = PlayerPrefs.GetInt ("currentChain");
		player.currentLongestChain = PlayerPrefs.GetInt("currentLongestChain");
		player.currentDistance = PlayerPrefs.GetFloat ("currentDistance");
		player.currentDistanceLastGame = PlayerPrefs.GetFloat ("currentDistanceLastGame");
		player.currentPickups = PlayerPrefs.GetInt ("currentPickups");
		player.currentPickupsToBe = PlayerPrefs.GetInt ("currentPickupsToBe");
		player.currentPickupsLastGame = PlayerPrefs.GetInt ("currentPickupsLastGame");
		player.multiplier = PlayerPrefs.GetFloat ("multiplier", 1);
		player.lastPickupDistance = PlayerPrefs.GetFloat ("lastPickupDistance");

		cameraScript.transform.position = getVector3(PlayerPrefs.GetString("c_position"));
		
		cameraScript.cam.orthographicSize = PlayerPrefs.GetFloat("orthographicSize", 240.0f);

		int sumPlayer = CalcSumPlayer();

		string counterHash = Md5Sum(sumPlayer.ToString());

		string xmlHash = PlayerPrefs.GetString("hash2", string.Empty);
		
		if(!xmlHash.Equals(counterHash)) { print("SH: Error, invalid hash2 " + xmlHash + " ; " + counterHash); }
	}

	/// <summary>
	/// Recreates the saved planets, pickups and obstacles from the Planet, Pickup and FirePlanet
	/// resources and registers each under its saved id in GameScript's dictionaries. Dictionary.Add
	/// throws if an id is already present.
	/// </summary>
	public void LoadLevel()
	{
		GameScript.planetTheme = (PlanetType)PlayerPrefs.GetInt("planetTheme", 0);
		GameScript.previousSector = PlayerPrefs.GetInt("previousSector", 0);

		int planetCount = PlayerPrefs.GetInt("v14", 0);
		for(int p = 0; p < planetCount; p++)
		{
			GameObject clone = (GameObject)Instantiate(Resources.Load("Planet"));
			PlanetScript loadPlanet = clone.GetComponent<PlanetScript>();
			loadPlanet.planetId = PlayerPrefs.GetInt("p" + p+ "planetId");
			loadPlanet.planetType = (PlanetType)PlayerPrefs.GetInt("p" + p+ "planetType", 0);
			loadPlanet.size = PlayerPrefs.GetFloat("p" + p+ "size");
			loadPlanet._trans.position = getVector3(PlayerPrefs.GetString("p" + p+ "position"));
			loadPlanet._trans.localScale = getVector3(PlayerPrefs.GetString("p" + p+ "localScale"));
			loadPlanet.rotationSpeed = PlayerPrefs.GetFloat("p" + p+ "rotationSpeed");
			loadPlanet.optimalJumpAngle = PlayerPrefs.GetFloat("p" + p+ "optimalJumpAngle");
			loadPlanet.variation = PlayerPrefs.GetFloat("p" + p+ "variation");
			loadPlanet.minPickupY = PlayerPrefs.GetFloat("p" + p+ "minPickupY");
			loadPlanet.maxPickupY = PlayerPrefs.GetFloat("p" + p+ "maxPickupY");
			loadPlanet.pickups = getIntList(PlayerPrefs.GetString("p" + p+ "pickups"));
			loadPlanet.pickupCount = loadPlanet.pickups.Count;	//pickupCount is calculated and saved - while "pickups" has the actual list
			loadPlanet.obstacleId = PlayerPrefs.GetInt("p" + p+ "obstacleId");

			// SetPlanetSprite receives the type and variation restored above, so it runs after
			// they are set.
			GameScript.SetPlanetSprite(loadPlanet.planetSprite, loadPlanet.planetType, loadPlanet.variation);
			GameScript.AddMonsters(loadPlanet);
			GameScript.planets.Add(loadPlanet.planetId, loadPlanet);
		}

		int pickupCount = PlayerPrefs.GetInt("v15", 0);
		for(int p = 0; p < pickupCount; p++)
		{
			GameObject clone = (GameObject)Instantiate(Resources.Load("Pickup"));
			PickupScript loadPickup = clone.GetComponent<PickupScript>();
			loadPickup.pickupId = PlayerPrefs.GetInt("pi" + p+ "pickupId");
			loadPickup.score = PlayerPrefs.GetInt("pi" + p+ "score");
			// A score of 10 gets the gold screw sprite and a score of 2 the cog sprite; any other
			// score keeps the prefab's sprite.
			if(loadPickup.score == 10)
			{
				loadPickup.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(Instance.pickupAtlasPath+"pickup_screw_gold4");
			}else if(loadPickup.score == 2)
			{
				loadPickup.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(Instance.pickupAtlasPath+"pickup_cog_01");
			}
			loadPickup._trans.position = getVector3(PlayerPrefs.GetString("pi" + p+ "position"));
			loadPickup._trans.rotation = Quaternion.Euler(getVector3(PlayerPrefs.GetString("pi" + p+ "rotation")));

			// Tracks the highest loaded id, and the increment after the loop steps one past it.
			// With loaded ids 4, 9 and 7 and a lower starting counter, the next new pickup gets id
			// 10.
			if(loadPickup.pickupId > GameScript.pickupId)
			{
				GameScript.pickupId = loadPickup.pickupId;
			}

			GameScript.pickups.Add(loadPickup.pickupId, loadPickup);
		}
		GameScript.pickupId ++;

		int obstacleCount = PlayerPrefs.GetInt("v16", 0);
		for(int o = 0; o < obstacleCount; o++)
		{
			Vector3 position = getVector3(PlayerPrefs.GetString("ob" + o+ "position"));
			// An obstacle is created at its saved position with an identity rotation; Save does
			// not store rotation for obstacles.
			GameObject clone = (GameObject)Instantiate(Resources.Load("FirePlanet"), position, Quaternion.identity);
			UpDownObstacleScript loadObstacle = clone.GetComponent<UpDownObstacleScript>();
			loadObstacle.obstacleId = PlayerPrefs.GetInt("ob" + o+ "obstacleId");
			loadObstacle.max_y = PlayerPrefs.GetFloat("ob" + o+ "max_y");
			loadObstacle.min_y = PlayerPrefs.GetFloat("ob" + o+ "min_y");
			loadObstacle.speed = PlayerPrefs.GetFloat("ob" + o+ "speed");
			loadObstacle.goingUp = PlayerPrefs.GetInt("ob" + o+ "goingUp", 0)==1?true:false;
			loadObstacle.transform.localScale = getVector3(PlayerPrefs.GetString("ob" + o+ "localScale"));

			if(loadObstacle.obstacleId > GameScript.obstacleId)
			{
				GameScript.obstacleId = loadObstacle.obstacleId;
			}

			GameScript.obstacles.Add(loadObstacle.obstacleId, clone);
		}
		GameScript.obstacleId ++;							//so that the new ones added don't have a same id as the loaded ones
	}
	/// <summary>
	/// Goes through OnApplicationQuit, so disabling or destroying the component saves once and
	/// clears instance.
	/// </summary>
	void OnDisable()
	{
		print("OnDisable");
		OnApplicationQuit();
	}
	
	void OnEnable()
	{
		print("OnEnable");
	}

	/// <summary>
	/// Record for one goal: currentValue counts up toward goalValue and is clamped to it on
	/// completion. iconId comes from goalTypeToInt, and only id, currentValue, completed and isNew
	/// are saved.
	/// </summary>
	public class Goal
	{
		public goalType type;
		public string description;
		public int id;
		public float currentValue;
		public float goalValue;
		public bool completed;
		public int reward;
		public bool displayCount;
		public bool resetAfterDeath;
		public int iconId;
		public bool isNew;

		public Goal(int _id, goalType _goalType, string _description, float _goalValue, int _reward, bool _displayCount, bool _resetAfterDeath)
		{
			id = _id;
			type = _goalType;
			description = _description;
			goalValue = _goalValue;
			currentValue = 0;
			completed = false;
			reward = _reward;
			displayCount = _displayCount;
			resetAfterDeath = _resetAfterDeath;
			iconId = goalTypeToInt(_goalType);
			isNew = false;
		}
	}

	/// <summary>
	/// Shop entry. SaveUpgrades stores only id, purchased and equipped, and the other fields come
	/// from initUpgrades.
	/// </summary>
	public class Upgrade
	{
		public upgradeId id;
		public bool purchased;
		public string icon;
		public string description;
		public int price;
		public bool equipable;
		public bool equipped;
		public upgradeCategory category;
		
		public Upgrade(upgradeId _id, bool _purchased, string _icon, string _description, int _price, bool _equipable, bool _equipped, upgradeCategory _category)
		{
			id = _id;
			purchased = _purchased;
			icon = _icon;
			description = _description;
			price = _price;
			equipable = _equipable;
			equipped = _equipped;
			category = _category;
		}
	}
}
