using System.Reflection;
using UnityEngine;

/// <summary>
/// The engine's part, built in code since engine scenes are not written: the game's scene and the
/// Resources assets that its scripts load. Each object is made inactive, its fields set, then activated.
/// </summary>
public static class Scene
{
	public static void Build()
	{
		RegisterAssets();

		GameObject player = Inactive("Player", "Player");
		player.AddComponent<PlayerScript>();
		player.AddComponent<Animator>();
		player.AddComponent<AudioSource>().clip = new AudioClip("music", 120f);
		PlayerCharacterScript character = Child(player, "Character").AddComponent<PlayerCharacterScript>();
		foreach(FieldInfo part in typeof(PlayerCharacterScript).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
		{
			part.SetValue(character, Child(character.gameObject, part.Name).AddComponent<SpriteRenderer>());
		}

		GameObject mainCamera = Inactive("MainCamera", "MainCamera");
		mainCamera.transform.position = new Vector3(0, 0, -10);
		mainCamera.AddComponent<Camera>().orthographicSize = 240f;
		mainCamera.camera.enabled = false;
		mainCamera.AddComponent<CameraScript>();

		GameObject mainMenu = Inactive("MainMenuScreen");
		mainMenu.AddComponent<MainMenuScreenScript>();

		GameObject uiCamera = Inactive("UICamera", "UICamera");
		uiCamera.AddComponent<Camera>().enabled = false;
		UIScript ui = uiCamera.AddComponent<UIScript>();
		ui.pickupsIcon = Child(uiCamera, "PickupsIcon").transform;
		ui.pickupsIcon.position = new Vector3(-200, 200, 0);
		ui.mainMenuScreen = mainMenu;

		GameObject mainPlanet = Planet(Inactive("MainPlanet", "MainPlanet"));
		MainPlanetScript debris = mainPlanet.AddComponent<MainPlanetScript>();
		debris.debris = new Transform[3];
		for(int i = 0; i < debris.debris.Length; i++)
		{
			debris.debris[i] = Child(mainPlanet, "Debris" + i).transform;
			debris.debris[i].gameObject.AddComponent<SpriteRenderer>();
			debris.debris[i].localPosition = new Vector3(0.6f + 0.1f * i, 0, 0);
		}
		mainPlanet.transform.position = new Vector3(0, -100, 0);
		mainPlanet.transform.localScale = new Vector3(200, 200, 1);

		GameObject pause = Inactive("PauseScreen", "PauseScreen");
		PauseScreenScript pauseScreen = pause.AddComponent<PauseScreenScript>();
		for(int i = 0; i < 3; i++)
		{
			GameObject row = Child(pause, "Goal" + i);
			pauseScreen.goalTexts[i] = row.AddComponent<tk2dTextMesh>();
			pauseScreen.newTags[i] = Child(row, "New");
			pauseScreen.newTags[i].SetActive(false);
		}

		GameObject spaceship = Inactive("SpaceshipScreen", "SpaceshipScreen");
		SpaceshipScreenScript shop = spaceship.AddComponent<SpaceshipScreenScript>();
		shop.noMoney1Sfx = new AudioClip("noMoney1", 0.5f);
		shop.noMoney2Sfx = new AudioClip("noMoney2", 0.5f);
		shop.purchaseSfx = new AudioClip("purchase", 1f);

		// Last, since its Awake finds the others by tag.
		GameObject game = Inactive("GameScript", "GameScript");
		game.AddComponent<GameScript>();
		game.AddComponent<AudioSource>().clip = new AudioClip("intro", 20f);

		foreach(GameObject go in new[] { player, mainCamera, uiCamera, mainPlanet, pause, spaceship, game })
		{
			go.SetActive(true);
		}
	}

	static void RegisterAssets()
	{
		GameObject introCamera = Prefab("IntroCamera");
		introCamera.transform.position = new Vector3(0, 0, -10);
		introCamera.AddComponent<Camera>();
		IntroCameraScript intro = introCamera.AddComponent<IntroCameraScript>();
		intro.BlackBackground = Child(introCamera, "BlackBackground").transform;
		intro.BlackBackground.localScale = new Vector3(10, 10, 1);
		intro.tapToSkip = Child(introCamera, "TapToSkip").transform;
		intro.tapToSkip.localPosition = new Vector3(0, -4, 10);
		intro.tapToSkip.gameObject.AddComponent<tk2dTextMesh>().text = "Tap to skip";
		intro.tapToSkip.gameObject.AddComponent<SphereCollider>();

		for(int i = 1; i <= 7; i++)
		{
			GameObject panel = Prefab("IntroPanel0" + i);
			if(i >= 4 && i <= 6) panel.AddComponent<Camera>();
		}
		Resources.Load<GameObject>("IntroPanel04").AddComponent<IntroPanel04Script>();
		Resources.Load<GameObject>("IntroPanel05").AddComponent<IntroPanel05Script>();
		Resources.Load<GameObject>("IntroPanel06").AddComponent<IntroPanel06Script>();
		Resources.Load<GameObject>("IntroPanel07").AddComponent<IntroPanel07Script>();

		Planet(Prefab("Planet"));

		GameObject pickup = Prefab("Pickup");
		pickup.AddComponent<SpriteRenderer>();
		PickupScript pickupScript = pickup.AddComponent<PickupScript>();
		pickupScript.sphereCollider = pickup.AddComponent<SphereCollider>();
		pickupScript.score = pickupScript.baseScore = 1;
		Child(pickup, "Halo").AddComponent<SpriteRenderer>();
		pickup.transform.localScale = new Vector3(10, 10, 1);

		GameObject obstacle = Prefab("FirePlanet");
		obstacle.AddComponent<SpriteRenderer>();
		obstacle.AddComponent<UpDownObstacleScript>();

		GameObject bunny = Prefab("Bunny");
		bunny.AddComponent<SpriteRenderer>();
		bunny.AddComponent<BunnyScript>();

		GameObject notification = Prefab("GoalUnlockedNotification");
		GoalUnlockedNotificationScript goal = notification.AddComponent<GoalUnlockedNotificationScript>();
		goal.GoalIcon = Child(notification, "GoalIcon").transform;
		goal.GoalIcon.gameObject.AddComponent<SpriteRenderer>();
		goal.GoalDescription = Child(notification, "GoalDescription").transform;
		goal.GoalDescription.gameObject.AddComponent<tk2dTextMesh>();
	}

	static GameObject Planet(GameObject go)
	{
		PlanetScript planet = go.AddComponent<PlanetScript>();
		planet.planetSprite = go.AddComponent<SpriteRenderer>();
		planet.sphereCollider = go.AddComponent<SphereCollider>();
		planet.rotationSpeed = 20f;
		planet.optimalJumpAngle = 45f;
		Child(go, "Halo").AddComponent<SpriteRenderer>();
		return go;
	}

	static GameObject Inactive(string name, string tag = "Untagged")
	{
		GameObject go = new GameObject(name) { tag = tag };
		go.SetActive(false);
		return go;
	}

	static GameObject Prefab(string path)
	{
		GameObject go = new GameObject(path);
		Engine.Register(path, go);
		return go;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}
}
