using UnityEngine;

/// <summary>
/// An obstacle that moves up and down between min_y and max_y, turning at each end.
/// </summary>
public class UpDownObstacleScript : MonoBehaviour
{
	public Transform _trans;
	public int obstacleId = -1;
	public float min_y;
	public float max_y;
	public float speed;
	public bool goingUp;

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
		float y = _trans.position.y + (goingUp ? speed : -speed) * Time.deltaTime;
		if(y >= max_y) { y = max_y; goingUp = false; }
		if(y <= min_y) { y = min_y; goingUp = true; }
		_trans.position = new Vector3(_trans.position.x, y, _trans.position.z);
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
