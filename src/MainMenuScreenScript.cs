/*
 * Attaches a behaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class MainMenuScreenScript : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}


}
