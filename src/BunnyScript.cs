using UnityEngine;

/// <summary>
/// A monster that walks around its planet.
/// </summary>
public class BunnyScript : MonoBehaviour
{
	public Transform _trans;
	public PlanetScript planet;
	public float speed = 20f;
	public bool canRotate = true;

	private SpriteRenderer sr;
	private bool initialised;
	private bool visible = true;

	private void Awake() {
		_trans = transform; // just to speed it up
	}

	void Start()
	{
		sr = GetComponent<SpriteRenderer>();
		initialised = true;
		setVisible(visible, true);
	}

	void Update()
	{
		if(!canRotate || !visible) return;

		// Turns around the planet's centre, facing away from it all the way round.
		Quaternion step = Quaternion.Euler(0, 0, -speed * Time.deltaTime);
		_trans.position = planet._trans.position + step * (_trans.position - planet._trans.position);
		_trans.rotation = step * _trans.rotation;
	}

	public void setVisible(bool _visible, bool force)
	{
		if (!initialised) return;
		if (visible != _visible || force) {
			visible = _visible;
			sr.enabled = visible;
		}
	}
}
