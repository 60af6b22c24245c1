/*
 * Animates a floating score text. From Start it rises 100 units per second, grows and, unless
 * simple, fades. After life seconds it is destroyed or only deactivated.
 */
using UnityEngine;

public class PickupScoreScript : MonoBehaviour
{
    public Transform _trans;
    public float creationTime;
    public float life = 1f;
    public bool destroy = true;
    public float baseScale = 0.2f;
    public bool simple;
    public tk2dTextMesh _mesh;

    private float finalScale = 0.4f;

    private void Awake() {
        _trans = transform; // just to speed it up
        _mesh = gameObject.GetComponent<tk2dTextMesh>();
    }

    // Use this for initialization
    void Start ()
    {
        creationTime = Time.time;
    }

    // Update is called once per frame
    void Update ()
    {
        // t runs from 0 to 1 over the lifetime. At t 0.5, alpha is 1 - 0.25 = 0.75 and scale is
        // 0.2 + 0.5 * 0.4 = 0.4.
        float t = (Time.time - creationTime) / life; // normalized time
        _trans.position = new Vector3(_trans.position.x, _trans.position.y + Time.deltaTime*100, _trans.position.z);
        if (!simple) {
            Color c = _mesh.color;
            _mesh.color = new Color(c.r,c.g,c.b, 1f - (t*t));
        }

        _trans.localScale = new Vector3(baseScale + (t * finalScale), baseScale + (t * finalScale), baseScale + (t * finalScale));

        // Self eliminate after its life time
        if (Time.time - creationTime > life) {
            if (destroy) {
                Destroy(gameObject);
            } else {
                // Start runs once per object, so a reused instance keeps its old creationTime
                // unless the caller resets it.
                gameObject.SetActive(false);
            }
        }
    }
}
