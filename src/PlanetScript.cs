/*
 * Manages one planet. It spins the planet and its halo unless the planet is hidden, paused or
 * stopped by a global game flag. It also passes visibility and pausing on to the pickups, bunnies
 * and obstacle it holds by id in GameScript's shared tables. Start must fill the renderer list and
 * halo before setVisible can act. Delete destroys those owned objects and removes their table
 * entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlanetScript : MonoBehaviour
{
    public Transform _trans;
    public SpriteRenderer planetSprite;
    public SphereCollider sphereCollider;
    public float size;
    public float rotationSpeed;
    public float minPickupY;
    public float maxPickupY;
    public int planetId;
    /// <summary>
    /// -1 means the planet has no obstacle.
    /// </summary>
    public int obstacleId = -1;
    /// <summary>
    /// Ids are keys into GameScript.pickups and GameScript.bunnies.
    /// </summary>
    public List<int> pickups = new List<int>();
    public List<int> monsters = new List<int>();
    public int pickupCount;
    public PlanetType planetType;
    public float variation;
    public bool paused;
    private Transform halo;
    public float optimalJumpAngle;

    private bool initialised;

    private List<SpriteRenderer> sprites = new List<SpriteRenderer>();
    private bool visible = true;

    private void Awake() {
        _trans = transform; // just to speed it up
    }

    // Use this for initialization
    private void Start()
    {
        paused = false;
        foreach (SpriteRenderer s in GetComponentsInChildren<SpriteRenderer>()) {
            sprites.Add(s);
        }
        halo = _trans.GetChild(0);

        initialised = true;
        // Applies any visibility set before Start, forced so the renderers and owned objects match
        // the flag.
        setVisible(visible, true);
    }

    private void Update()
    {
        if (!visible) {
            return; // Pause all animations while off-screen
        }

        // Any global pause, settings or dialog flag also freezes the spin.
        if (GameState.Instance.gameOverOn || 
            GameState.Instance.pauseOn ||
            GameState.Instance.deadPauseOn ||
            GameState.Instance.settingsOn ||
            GameState.waitTillNextDialogUp) {
            return;
        }

        if (!paused)
        {
            _trans.Rotate(new Vector3(0, 0, -rotationSpeed) * Time.deltaTime, Space.Self);
            // The halo is the first child, so it inherits the planet's spin. Turning it back at
            // 0.95 leaves a net 5%: at rotationSpeed 20, the halo turns only 1 degree per second.
            halo.Rotate(new Vector3(0, 0, rotationSpeed * 0.95f) * Time.deltaTime, Space.Self);
        }
    }

    /// <summary>
    /// Sets the paused state.
    /// </summary>
    /// <param name='_paused'>
    /// "paused" state, paused planets don't rotate
    /// </param>
    public void setPaused(bool _paused)
    {
        paused = _paused;
        foreach (int id in monsters) {
            // Each bunny holds its own rotation flag, so the pause state is pushed to every
            // monster.
            GameScript.bunnies[id].GetComponent<BunnyScript>().canRotate = !paused;
        }
    }

    public void setVisible(bool _visible, bool force) {
        if (!initialised) return;
        if (visible != _visible || force) {
            visible = _visible;
            foreach (SpriteRenderer s in sprites) {
                s.enabled = visible;
            }
            // Propagate to sub-objects
            foreach (int k in pickups) {
                // Only pickup ids still present in the table are updated; bunnies are looked up
                // without that check.
                if (GameScript.pickups.ContainsKey(k)) {
                    GameScript.pickups[k].setVisible(visible, force);
                }
            }
            foreach (int k in monsters) {
                GameScript.bunnies[k].GetComponent<BunnyScript>().setVisible(visible, force);
            }
            if (obstacleId > -1 && GameScript.obstacles.ContainsKey(obstacleId)) {
                GameScript.obstacles[obstacleId].GetComponent<UpDownObstacleScript>().setVisible(visible, force);
            }
        }
    }

    /// <summary>
    ///  Clean-up planet before deleting it
    /// </summary>
    public void Delete() {
        // Clean pick-ups
        List<int> toClean = new List<int>();
        foreach (int i in pickups) {
            // Picked-up pickups are left in place so their flight to the icon can finish.
            if (GameScript.pickups.ContainsKey(i) && !GameScript.pickups[i].pickedUp) {
                toClean.Add(i);
            }
        }
        if (toClean.Count > 0) {
            foreach (int i in toClean) {
                Destroy(GameScript.pickups[i].gameObject);
                GameScript.pickups.Remove(i);
            }
            toClean.Clear();
        }

        // Clean monsters
        foreach (int i in monsters) {
            toClean.Add(i);
        }
        if (toClean.Count > 0) {
            foreach (int i in toClean) {
                Destroy(GameScript.bunnies[i].gameObject);
                GameScript.bunnies.Remove(i);
            }
            toClean.Clear();
        }

        // Obstacles
        if (obstacleId > -1 && GameScript.obstacles.ContainsKey(obstacleId)) {
            Destroy(GameScript.obstacles[obstacleId].gameObject);
            GameScript.obstacles.Remove(obstacleId);
        }
    }

    // Hide the planet graphics
    public void HideGfx() {
        // Only the renderers change, not visible. A later setVisible with the same value and no
        // force will therefore not show them again.
        foreach (SpriteRenderer s in sprites) {
            s.enabled = false;
        }
    }
}
