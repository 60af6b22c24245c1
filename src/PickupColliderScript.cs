/*
 * Draws a drop shadow under a falling body and plays a sound on hard hits. Awake caches the
 * transforms, and Start saves the shadow's scale and then shrinks it to zero. Update places and
 * sizes the shadow only while the body is below y 0.
 */
using UnityEngine;

public class PickupColliderScript : MonoBehaviour
{

    public Transform _trans;
    public GameObject shadow;
    public Transform _shadowTrans;

    private Vector3 originalShadowScale;

    private void Awake() {
        _trans = transform; // just to speed it up
        _shadowTrans = shadow.transform;
    }

    // Use this for initialization
    void Start ()
    {
        originalShadowScale = _shadowTrans.localScale;
        _shadowTrans.localScale = new Vector3(0,0,0);
    }

    // Update is called once per frame
    void Update ()
    {
        if (_trans.position.y < 0) {
            // The shadow grows as the body nears y -41. At y -20.5 the ratio is 0.5, so the shadow
            // is half size; at y -41 it is full size.
            float scale = 1f - Mathf.Clamp(Mathf.Abs((-41 - _trans.position.y) / 41), 0f, 1f);
            _shadowTrans.position = new Vector3(_trans.position.x, -41, _trans.position.z);
            _shadowTrans.localScale = originalShadowScale * scale;
            _shadowTrans.localRotation = Quaternion.Euler(0, 0, -_trans.rotation.eulerAngles.z);
        }
    }

    void FixedUpdate() {
    }

    void OnCollisionEnter(Collision collision) {
        // Only collisions whose relative speed is above 40 play the clip.
        if (collision.relativeVelocity.magnitude > 40f) {
            GameState.PlayClipAtPoint(audio.clip, Vector3.zero, 1f, 0.3f);
        }
    }

}
