/*
 * Orbits each debris transform around the centre of this object's sphere collider and spins each
 * one about z. Start replaces speed with one random spin rate per debris entry, so the two arrays
 * share indices. The orbit rate is a fixed 10 degrees per second for every piece.
 */
using UnityEngine;

public class MainPlanetScript : MonoBehaviour {

	public Transform[] debris;
	public float[] speed;

	private Vector2 rotationCentre = Vector2.zero;
	private float debrisSpeed = 10f;

	// Use this for initialization
	void Start () 
	{
		// The collider centre is in this object's local space and is compared with the debris
		// local positions.
		rotationCentre = new Vector2(gameObject.GetComponent<SphereCollider>().center.x,gameObject.GetComponent<SphereCollider>().center.y);

		speed = new float[debris.Length];

		for(int i = 0; i < speed.Length; i++)
		{
			// Each piece spins at 5 times its rate, between 25 and 100 degrees per second.
			speed[i] = Random.Range(5f,20f);
		}
	}

	// Update is called once per frame
	void Update () {
		for(int i = 0; i < debris.Length; i++)
		{
			Transform target = debris[i];
		   	// Rotates the offset from the centre by -deltaTime * 10 degrees. At 60 fps that is
		   	// about -0.167 degrees per frame.
		   	float s = Mathf.Sin(-Time.deltaTime * Mathf.Deg2Rad * debrisSpeed);
			float c = Mathf.Cos(-Time.deltaTime * Mathf.Deg2Rad * debrisSpeed);
		   	float ox = target.localPosition.x - rotationCentre.x;
		   	float oy = target.localPosition.y - rotationCentre.y;
		   	float px = ox*c - oy*s;
		   	float py = ox*s + oy*c; 
		   	target.localPosition = new Vector3(px + rotationCentre.x, py + rotationCentre.y, target.localPosition.z); 
			target.localRotation = Quaternion.Euler(new Vector3(0,0,target.localRotation.eulerAngles.z-(speed[i]*5f*Time.deltaTime)));
		}
	}
}
