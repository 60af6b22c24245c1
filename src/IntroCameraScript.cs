/*
 * Runs the intro camera. StartAnim instantiates seven panel prefabs, the DisablePanel methods
 * destroy them, and EndIntro switches game state to the menu and destroys this object. Each frame
 * it advances a decaying shake around the camera's starting position and pulses the skip label for
 * the first 2.5 seconds. On Escape, or on a tap whose ray hits the skip label, it runs a teardown
 * that destroys the panels, enables the game cameras, swaps the planets and ends the intro. Shake
 * sets the fields that Update reads.
 */
using UnityEngine;

public class IntroCameraScript : MonoBehaviour 
{
	public float cam_scale;
	public Camera cam;
	public Transform tapToSkip;
	/// <summary>
	/// These stay null until StartAnim, and the DisablePanel methods skip null entries.
	/// </summary>
	GameObject 	panel01cam;
	GameObject 	panel02cam;
	GameObject 	panel03cam;
	GameObject 	panel04cam;
	GameObject 	panel05cam;
	GameObject 	panel06cam;
	GameObject 	panel07cam;
	
	public Transform BlackBackground;
	
	private float timer = 0.0f;

	private Vector3 originalCamPosition;
	private bool isShaking = false;
	private float shakeTimer = 0.0f;
	private float shakeDuration = 0.0f;
	private Vector2 m_shakeStartDir;
	private float m_shakeFrequency = 0f;
	private float m_shakeBounds = 0f;
	private Vector3 shakeOffset = Vector3.zero;
	
	void Awake()
	{
		// Scales the background to the screen shape. At 1920x1080 the aspect is 0.5625, so a y
		// scale of 10 gives x ≈ 19.6 and y = 11.
		float aspectRatio = (float)Screen.height / (float)Screen.width;
		// background
		 BlackBackground.localScale = new Vector3(BlackBackground.localScale.y*1.1f/aspectRatio, BlackBackground.localScale.y*1.1f, 1);	
	
		cam = gameObject.camera;	
	}
	
	// Use this for initialization
	void Start () {
		timer = 0.0f;
		isShaking = false;
		shakeTimer = 0.0f;
		shakeOffset = Vector3.zero;
		shakeDuration = 0.0f;
		m_shakeFrequency = 0f;
		m_shakeBounds = 0f;

		// Shake offsets are applied relative to this position, so any other camera movement is
		// overwritten while a shake runs.
		originalCamPosition = transform.position;

		// Gives pixels per world unit. For example, 1080 / (5 * 2) = 108.
		cam_scale = (Screen.height / (this.camera.orthographicSize * 2));
		// Puts the label half a screen width from centre, minus 10 pixels in world units. At 1920
		// wide and a scale of 108 that is about 8.8.
		tapToSkip.localPosition = new Vector3(((Screen.width*0.5f)/cam_scale)-(10f/cam_scale), tapToSkip.localPosition.y, tapToSkip.localPosition.z);
	}

	public void StartAnim()
	{	
			panel01cam = Instantiate(Resources.Load("IntroPanel01")) as GameObject;
			panel02cam = Instantiate(Resources.Load("IntroPanel02")) as GameObject;
			panel03cam = Instantiate(Resources.Load("IntroPanel03")) as GameObject;
			panel04cam = Instantiate(Resources.Load("IntroPanel04")) as GameObject;
			panel05cam = Instantiate(Resources.Load("IntroPanel05")) as GameObject;
			panel06cam = Instantiate(Resources.Load("IntroPanel06")) as GameObject;
			panel07cam = Instantiate(Resources.Load("IntroPanel07")) as GameObject;
	}

	// Update is called once per frame
	void Update () 
	{
		timer += Time.deltaTime;

		// EndIntro destroys this object, but Unity defers the destroy to the end of the frame, so
		// the rest of this Update still runs.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			DisablePanel12();		
			DisablePanel34();
			GameScript.EnableGameCameras();
			SwapPlanets();
			GameScript.EndIntro();
			EndIntro();
			GameState.Instance.introJustEnded = true;
		}

		if (isShaking)
		{
			this.shakeTimer += Time.deltaTime;
			
			// On the frame the shake ends the offset is zeroed, and the line below puts the camera
			// back at its original position.
			if (this.shakeTimer > this.shakeDuration)
			{
				isShaking = false;
				shakeOffset = Vector3.zero;
			}
			else
			{
				// Over the shake, progress runs from 0 to 1. The frequency rises from f to 4f
				// while the amplitude falls from bounds to 0. With Shake(15, 5.5, 1) at 0.5 s, the
				// frequency is 37.5 and the amplitude is 2.75.
				float progress = this.shakeTimer / this.shakeDuration;

				float actualFrequency = Mathf.Lerp( this.m_shakeFrequency, this.m_shakeFrequency * 4, progress );
				Vector2 offset	= new Vector2( 
					Mathf.Lerp( this.m_shakeBounds, 0, progress ) * Mathf.Sin( this.shakeTimer * actualFrequency ), 
					Mathf.Lerp( this.m_shakeBounds, 0, progress ) * Mathf.Sin( this.shakeTimer * actualFrequency * 2.00f ) );

				// Each axis is flipped by the random ±1 direction chosen in Shake.
				shakeOffset = new Vector3( offset.x * this.m_shakeStartDir.x, offset.y * this.m_shakeStartDir.y, 0 );
			}
			transform.position = new Vector3(originalCamPosition.x + shakeOffset.x, originalCamPosition.y + shakeOffset.y, originalCamPosition.z);
		}

		if(Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
		{
	        Ray ray = new Ray(Vector3.zero, Vector3.zero);  
	        if(Input.GetMouseButtonUp(0)) {
	        	ray = camera.ScreenPointToRay(Input.mousePosition);
	        }
	        // When touches exist, the first touch's position replaces the mouse ray.
	        if(Input.touchCount > 0) {
				ray = camera.ScreenPointToRay(Input.touches[0].position);
	        }
	        RaycastHit hit = new RaycastHit();
	        if(Physics.Raycast(ray, out hit))
	        {
	            Transform objectHit = hit.collider.transform;
	            // Only a hit on the label's own collider transform counts, not a hit on a child.
	            if(objectHit == tapToSkip)
	            {
				DisablePanel12();		
				DisablePanel34();
				GameScript.EnableGameCameras();
				SwapPlanets();
				GameScript.EndIntro();
					EndIntro();
					GameState.Instance.introJustEnded = true;
					
	            }
	        }
		}

		if(timer < 2.5f)
		{
			// Alpha pulses between 0.1 and 0.6 from |sin(5t)| * 0.5, then stays at 0.1.
			tapToSkip.GetComponent<tk2dTextMesh>().color = new Color(1f, 1f, 1f, 0.1f + Mathf.Abs(Mathf.Sin(Time.time*5f) * 0.5f));
		}
		else
			tapToSkip.GetComponent<tk2dTextMesh>().color = new Color(1f, 1f, 1f, 0.1f);
	}

	public void StartSfx()
	{
		GameScript.PlayIntroSfx();
	}

	public void DisablePanel12()
	{
		if(panel01cam != null)
			Destroy(panel01cam);
		if(panel02cam != null)
			Destroy(panel02cam);
	}

	public void DisablePanel34()
	{
		if(panel03cam != null)
			Destroy(panel03cam);
		if(panel04cam != null)
			Destroy(panel04cam);
	}
	
	public void DisablePanel56()
	{
		if(panel05cam != null)
			Destroy(panel05cam);
		if(panel06cam != null)
			Destroy(panel06cam);
	}

	public void DisablePanel7()
	{
		if(panel07cam != null)
			Destroy(panel07cam);
	}

	public void EnableGameCameras()
	{
		GameScript.EnableGameCameras();
	}

	public void SwapPlanets()
	{
		GameObject.FindWithTag("GameScript").GetComponent<GameScript>().SwapPlanets();
	}

	/// <summary>
	/// Destroys only panels 5 to 7 itself, so the skip paths destroy panels 1 to 4 first.
	/// </summary>
	public void EndIntro()
	{
		Debug.Log("EndIntro");
		DisablePanel56();
		DisablePanel7();
		
		GameState.Instance.currentGameState = gameState.Menu;
		GameState.Instance.showMainMenuScreen = true;

		GameScript.mainPlanet.SetActive(true);

		Debug.Log("showMainMenuScreen = true");

		Destroy(gameObject);
		
	}

	public void ShakeCamera()
	{
		Debug.Log("ShakeCamera");
		// Bounds here are world units, because Update adds the offset to the camera position.
		Shake(15f, 5.5f, 1f);
	}

	public void Shake(float _frequency, float _bounds, float _duration)
	{
		isShaking = true;
		this.shakeTimer = 0.0f;
		this.shakeDuration = _duration;
		this.m_shakeBounds = _bounds;
		this.m_shakeFrequency = _frequency;
		this.m_shakeStartDir = new Vector2( Random.value > 0.5f ? 1.00f : -1.00f, Random.value > 0.5f ? 1.00f : -1.00f );
	}
}
