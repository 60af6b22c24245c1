/*
 * Spawns a short-lived spinning sprite that pops in, arcs under gravity, fades and destroys
 * itself. Start picks a random sprite, tilt, size and launch velocity. Update moves the sprite and
 * runs the scale-in, the fade-out and a two second failsafe, all timed from startTime.
 */
using UnityEngine;

public class PickupGoalsScript : MonoBehaviour
{
    public Vector3 velocity;
    public float startTime;
    private Vector3 originalScale;

    // Use this for initialization
    private void Start()
    {
        velocity = new Vector3(Random.Range(-1f, 1f) * 1f, Random.Range(1f, 3f), 0);
        float r = Random.Range(0f, 1f);
        // r is uniform in 0..1, so about 10% of spawns get the first sprite, 20% the second and
        // 70% the third.
        if (r > 0.9f) {
            gameObject.GetComponent<SpriteRenderer>().sprite =
                Resources.Load<Sprite>(GameState.Instance.pickupAtlasPath + "pickup_screw_gold4");
        } else if (r > 0.7f) {
            gameObject.GetComponent<SpriteRenderer>().sprite =
                Resources.Load<Sprite>(GameState.Instance.pickupAtlasPath + "pickup_cog_01");
        } else {
            gameObject.GetComponent<SpriteRenderer>().sprite =
                Resources.Load<Sprite>(GameState.Instance.pickupAtlasPath + "pickup_screw_blue4");
        }
        transform.localRotation = Quaternion.Euler(0, 0, Random.value * 180f);
        startTime = Time.time;
        // The target size is 50% to 100% of the prefab scale; scale starts at zero and reaches the
        // target in Update.
        originalScale = transform.localScale * Random.Range(0.5f, 1);
        transform.localScale = Vector3.zero;
    }

    // Update is called once per frame
    private void Update()
    {
        velocity = new Vector3(velocity.x, velocity.y - 9.81f * Time.deltaTime, 0);
        // Position moves by velocity once per frame, while the gravity step above is scaled by
        // deltaTime.
        transform.localPosition += velocity;
        transform.localRotation *= Quaternion.Euler(new Vector3(0, 0, velocity.x * 10));
        // Scale-in takes 0.2 s; at 0.1 s the sprite is at half size.
        float fadeInAnimationProgress = Mathf.Clamp((Time.time - startTime) * 5, 0, 1);
        transform.localScale = originalScale * fadeInAnimationProgress;

        // Fade out
        float fadeOutStartTime = 0.5f;
        if (Time.time - startTime > fadeOutStartTime) {
            // The fade starts at 0.5 s and lasts a third of a second: at 0.6667 s alpha is 0.5,
            // and it reaches 0 near 0.833 s.
            float fadeOutAnimationProgress = (1 - Mathf.Clamp((Time.time - startTime - fadeOutStartTime) * 3, 0, 1));
            gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, fadeOutAnimationProgress);
            if (fadeOutAnimationProgress <= 0) {
                Destroy(gameObject);
                return;
            }
        }

        // Self destruct failsafe
        if (Time.time - startTime > 2) {
            Destroy(gameObject);
        }
    }
}
