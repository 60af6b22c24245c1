/*
 * Moves a debris sprite by a ballistic step each frame, spins it, fades it over the second half of
 * life and then destroys it. SetTexture picks its sprite from a sheet.
 */
using UnityEngine;

public class PickupPieceScript : MonoBehaviour
{
    public Vector3 velocity = Vector3.zero;

    private float startTime;
    public float life;
    private float gravityMultiplier = 100f;
    public float rotationSpeed;

    private SpriteRenderer sprite;

    private void Awake() {
        sprite = GetComponent<SpriteRenderer>();
    }

	void Start () {
        startTime = Time.time;
	}

	void Update ()
	{
        float t = Time.time - startTime;
		transform.Rotate(new Vector3(0,0,-rotationSpeed) * Time.deltaTime, Space.Self);
        transform.Translate(Time.deltaTime * velocity, Space.World);
        velocity.y += Time.deltaTime * GameScript.gravity * gravityMultiplier;

        // Fade out
        if(t > life * 0.5f){
            // Alpha falls linearly from 1 at half life to 0 at life; for example, life 2 at t 1.5
            // gives 0.5.
            sprite.color = new Color(1f,1f,1f, (life - t)/(life * 0.5f));
        }

        // Self destruct timer
        if(t > life){
            Destroy(gameObject);
        }
    }

    public void SetTexture(string _name, int _texture) {
        // Works straight after instantiation because sprite is set in Awake. _texture must be a
        // valid index into the loaded sheet.
        sprite.sprite = Resources.LoadAll<Sprite>(GameState.Instance.pickupAtlasPath + _name)[_texture];
    }
}
