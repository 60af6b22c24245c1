using UnityEngine;

/// <summary>
/// The player's state: where it stands or flies, its run's tallies, and its look.
/// </summary>
public class PlayerScript : MonoBehaviour
{
	public Transform _trans;
	public Animator anim;

	public Vector3 velocity;
	public bool isFlying;
	public bool isPreparingToFly;
	public bool startingJump;
	public bool isDead;
	public bool isGoingToDie;
	public int currentPlanetId;
	public float maxPickupY;
	public float minPickupY;
	public int pickupsToCollect;
	public int pickupsCollected;
	public float rotationRadius;
	public Vector2 rotationCentre;
	public float rotationSpeed;
	public float optimalJumpAngle;
	public Vector3 nextPlanetPosition;
	public float nextPlanetRadius;
	public float nextPlanetOptimalAngle;
	public float gravityMultiplier;

	public int currentChain;
	public int currentLongestChain;
	public float currentDistance;
	public float currentDistanceLastGame;
	public int currentPickups;
	public int currentPickupsToBe;
	public int currentPickupsLastGame;
	public float multiplier = 1;
	public float lastPickupDistance;

	void Awake()
	{
		_trans = transform; // just to speed it up
		anim = GetComponent<Animator>();
	}

	/// <summary>
	/// Lands the player on top of the main planet (planet 0), alive and not flying.
	/// </summary>
	public void MoveToMainPlanet()
	{
		PlanetScript planet = GameScript.mainPlanet.GetComponent<PlanetScript>();
		currentPlanetId = 0;
		isFlying = false;
		isDead = false;
		optimalJumpAngle = planet.optimalJumpAngle;
		rotationSpeed = planet.rotationSpeed;
		rotationRadius = planet.sphereCollider.radius*planet._trans.localScale.x;
		rotationCentre = new Vector2(planet._trans.position.x + planet.sphereCollider.center.x * planet._trans.localScale.x, planet._trans.position.y + planet.sphereCollider.center.y * planet._trans.localScale.y);
		_trans.position = new Vector3(rotationCentre.x, rotationCentre.y + rotationRadius, _trans.position.z);
		_trans.localRotation = Quaternion.identity;
	}

	public void RefreshUpgrades()
	{
		GetComponentInChildren<PlayerCharacterScript>().Refresh();
	}

	public void PlayerDied(float _delay)
	{
		isDead = true;
		Invoke("GameOver", _delay);
	}

	void GameOver()
	{
		GameState.Instance.gameOverOn = true;
	}

	public void SetJumpAnim()
	{
		anim.SetTrigger("jump");
	}
}
