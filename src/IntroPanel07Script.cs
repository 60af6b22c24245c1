using UnityEngine;

public class IntroPanel07Script : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void ShakeCamera()
	{
		// Needs an object tagged MainCamera carrying a CameraScript.
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraScript>().Shake(15f, 5.5f, 1f);
	}

	public void SwapPlanets()
	{
		// Needs an object tagged GameScript carrying a GameScript.
		GameObject.FindWithTag("GameScript").GetComponent<GameScript>().SwapPlanets();
	}
}
