/*
 * Keeps scene-wide state in static fields: the tagged cameras and main planet, plus registries of
 * planets, pickups, obstacles and monsters keyed by int ids. Awake resets all registries and
 * counters, so it must run before anything registers objects in a new scene. The intro helpers
 * spawn the intro camera, play or stop the sound on the object tagged GameScript, turn the game
 * cameras on, and activate the main planet while moving the player onto it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the scene's shared objects and registries of planets, pickups, obstacles and monsters by id.
/// </summary>
public class GameScript : MonoBehaviour
{
	public static GameObject UICamera;
	public static GameObject MainCamera;
	public static GameObject mainPlanet;
	public static Dictionary<int, PlanetScript> planets = new Dictionary<int, PlanetScript>();
	public static Dictionary<int, PickupScript> pickups = new Dictionary<int, PickupScript>();
	public static Dictionary<int, GameObject> obstacles = new Dictionary<int, GameObject>();
	public static Dictionary<int, GameObject> bunnies = new Dictionary<int, GameObject>();
	public static PlanetType planetTheme;
	public static int previousSector;
	public static int pickupId;
	public static int obstacleId;
	public static int bunnyId;
	public static float gravity = -9.81f;

	void Awake()
	{
		UICamera = GameObject.FindWithTag("UICamera");
		MainCamera = GameObject.FindWithTag("MainCamera");
		mainPlanet = GameObject.FindWithTag("MainPlanet");

		// A new scene starts with empty registries; the main planet is always planet 0.
		planets.Clear();
		pickups.Clear();
		obstacles.Clear();
		bunnies.Clear();
		// AddMonsters increments bunnyId before using it, so after this reset the first monster is
		// registered as 1.
		pickupId = obstacleId = bunnyId = 0;
		planets.Add(0, mainPlanet.GetComponent<PlanetScript>());
	}

	public void PlayIntro()
	{
		GameState.Instance.introPlayed = true;
		Instantiate(Resources.Load("IntroCamera"));
	}

	public static void PlayIntroSfx()
	{
		if(GameState.soundOn)
		{
			GameObject.FindWithTag("GameScript").audio.Play();
		}
	}

	public static void EndIntro()
	{
		GameObject.FindWithTag("GameScript").audio.Stop();
	}

	public static void EnableGameCameras()
	{
		MainCamera.camera.enabled = true;
		UICamera.camera.enabled = true;
	}

	public void SwapPlanets()
	{
		mainPlanet.SetActive(true);
		GameObject.FindWithTag("Player").GetComponent<PlayerScript>().MoveToMainPlanet();
	}

	public static void SetPlanetSprite(SpriteRenderer _renderer, PlanetType _type, float _variation)
	{
		// The cast truncates the variation: a type numbered 2 with variation 1.7 loads
		// "planet_2_1" under the atlas path.
		_renderer.sprite = Resources.Load<Sprite>(GameState.Instance.planetsAtlasPath + "planet_" + (int)_type + "_" + (int)_variation);
	}

	/// <summary>
	/// Puts a monster on top of the planet and registers it under the next monster id.
	/// </summary>
	public static void AddMonsters(PlanetScript _planet)
	{
		// World radius is the collider radius times the x scale: radius 0.5 at scale 4 puts the
		// monster 2 units above the centre.
		float radius = _planet.sphereCollider.radius * _planet._trans.localScale.x;
		GameObject bunny = (GameObject)Instantiate(Resources.Load("Bunny"), _planet._trans.position + new Vector3(0, radius, 0), Quaternion.identity);
		bunny.GetComponent<BunnyScript>().planet = _planet;
		bunnyId++;
		// Dictionary.Add throws on a repeated key; bunnyId only grows until the next Awake, so
		// each key is new.
		bunnies.Add(bunnyId, bunny);
		_planet.monsters.Add(bunnyId);
	}
}
