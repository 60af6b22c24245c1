/*
 * Drives a collectible. While waiting, it pulses its width and height out of phase.
 * setSortingLayer marks it picked up; it then flies toward the pickup icon, fading, until it
 * passes the icon and reports its scores to the UI. pickUpNow ends the flight early, and both
 * motions halt while the pickup is hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class PickupScript : MonoBehaviour
{
    public Transform _trans;

    public int pickupId;

	public SphereCollider sphereCollider;
    public int score;
    public int baseScore;

    private float animationOffset;
    private float amplitude;
    private float speed;
    private Vector3 baseScale;
    
    /// <summary>
    /// Set at the end of Start; setVisible does nothing before that point, because sprites is still
    /// empty.
    /// </summary>
    private bool initialised;


    public bool pickedUp;
    private float pickedUpDistance;
    private int pickedUpScore;
    private Vector3 pickedUpVelocity;
    private Transform halo;
    private SpriteRenderer sr;
    private UIScript uiscript;

    private List<SpriteRenderer> sprites = new List<SpriteRenderer>();
    public bool visible = true;

	private void Awake()
	{
		_trans = transform; // just to speed it up
	}

	// Use this for initialization
	private void Start()
	{
        uiscript = GameScript.UICamera.GetComponent<UIScript>();
		animationOffset = Random.Range(0f,Mathf.PI*1f);
		amplitude = 0.2f;
		speed = 6f;
        baseScale = _trans.localScale;
		// The tilt is a random angle from -90 to 90 degrees.
		_trans.rotation = Quaternion.AngleAxis(Mathf.Rad2Deg*(Random.Range(-Mathf.PI*1f,Mathf.PI*1f) * 0.5f), Vector3.forward);
        halo = _trans.GetChild(0);
        sr = GetComponent<SpriteRenderer>(); // Slowly fades during travel

        // List all sprites including halo
        foreach (SpriteRenderer s in GetComponentsInChildren<SpriteRenderer>()) {
            sprites.Add(s);
        }

        initialised = true;
        // Applies any visible value set before Start, forcing the change even if the flag already
        // matches.
        setVisible(visible, true);
    }

	// Update is called once per frame
	private void Update ()
	{
        if (!visible) {
            return;
        }

        if (!pickedUp) {
            // With amplitude 0.2, each axis swings between 0.8 and 1.2 of baseScale with a period
            // of 2π/6, about 1.05 s. The π shift makes the width peak when the height is lowest.
            _trans.localScale = new Vector3(
             baseScale.x * (1 + amplitude * Mathf.Sin(((Time.time*speed) + (animationOffset)))),
             baseScale.y * (1 + amplitude * Mathf.Sin(((Time.time*speed) + (animationOffset) + Mathf.PI*1f))),
                                     _trans.localScale.z);
        } else {
            // Fly to the destination and disappear
            _trans.position = Vector3.Lerp(_trans.position, GameState.Instance.pickupIconPosition, Time.deltaTime * 5) + pickedUpVelocity;
            // The push decays toward (-1.5, 0, 0), so after the first burst the pickup keeps
            // drifting left.
            pickedUpVelocity =Vector3.Lerp(pickedUpVelocity, new Vector3(-1.5f, 0, 0), Time.deltaTime * 7);

            // Adjust transparency
            float transparency = Mathf.Clamp(Vector3.Distance(_trans.position, GameState.Instance.pickupIconPosition) / pickedUpDistance * 2, 0.0f, 1.0f);
            // Alpha is twice the remaining share of the starting distance, kept within 0.5..1. It
            // stays at 1 until half way, then falls to 0.5 with a quarter left and stays there.
            sr.color = new Color(1, 1, 1, Mathf.Clamp(transparency, 0.5f, 1.0f));

            // Reach dest ? disappear
            if (_trans.position.x < GameState.Instance.pickupIconPosition.x) {
                gameObject.SetActive(false);
                uiscript.bumpPickupsIcon(pickedUpScore, baseScore);
            }
        }
    }

    public void setVisible(bool _visible, bool force) {
        if (!initialised) return;
        if (visible != _visible || force) {
            visible = _visible;
            foreach (SpriteRenderer sr in sprites) {
                sr.enabled = visible;
            }
        }
    }

    /// <summary>
    /// Starts the collect flight: stores the scores, gives a random rightward and upward kick, and
    /// places the pickup at _new_pos with depth _z and scale 5. Every renderer moves to the named
    /// sorting layer and to the matching layer. It needs sprites and halo from Start.
    /// </summary>
    public void setSortingLayer(string _name, int _id, float _z, Vector3 _new_pos, int _score, int _baseScore) {
        pickedUp = true;
        pickedUpScore = _score;
        baseScore = _baseScore;
        pickedUpVelocity = new Vector3(10 + Random.Range(-2f, 2f), 2 + Random.Range(-1f, 2f), 0);
        _trans.position = new Vector3(_new_pos.x, _new_pos.y, _z); 
        _trans.localScale = new Vector3(5, 5, 1);
        foreach (SpriteRenderer s in sprites) {
            s.sortingLayerName = _name;
            s.sortingOrder = _id;
            s.gameObject.layer = LayerMask.NameToLayer(_name);
        }
        // Measured after repositioning; the fade in Update divides by it.
        pickedUpDistance = Vector3.Distance(_trans.position, GameState.Instance.pickupIconPosition);
        halo.gameObject.SetActive(false);
    }

    public void pickUpNow() {
        // The activeSelf check makes the UI bump happen once, whether Update or this call ends the
        // flight first.
        if (pickedUp && gameObject.activeSelf) {
            gameObject.SetActive(false);
            uiscript.bumpPickupsIcon(pickedUpScore, baseScore);
        }
    }
}
