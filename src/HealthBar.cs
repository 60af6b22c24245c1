/*
 * Shows a bar that fills over time while visible. Once setVisible turns it on, each frame divides
 * the elapsed time by maxDuration and uses that ratio to shift the texture offset and brighten the
 * tint. setVisible does nothing until Start has set initialised.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour {

	public bool visible = false;
	
	private MeshRenderer mr;
	private SpriteRenderer sr;

	private bool initialised = false;
	private float startTime;
	public  float duration;
	public float maxDuration = 3f;
	
	void Start ()	
	{
		mr = GetComponent<MeshRenderer>();
		// This is set before the forced setVisible call, so that call gets past the guard.
		initialised = true;
		ResetTintColor();
		setVisible(visible,true);
	}

	void ResetTintColor()
	{
		renderer.material.SetColor("_TintColor", new Color(0.0f,0.0f,0.0f,0.0f)); 
	}

	// Update is called once per frame
	void Update () 
	{
		if(visible == false) return;

		duration = Time.time - startTime;

		// The ratio is not clamped here, so the tint keeps rising after maxDuration. For example,
		// 1.5 s of 3 s gives RGB 0.25 and alpha 0.5.
		renderer.material.SetColor("_TintColor", new Color((duration/maxDuration)*0.5f,(duration/maxDuration)*0.5f,(duration/maxDuration)*0.5f,duration/maxDuration)); 

		SetBar(duration/maxDuration);
	}

	public void SetBar (float v)
	{
		// The ratio is clamped to 0..1 and halved, so the offset runs from 0 to 0.5, and a ratio
		// of 0.5 gives 0.25.
		float newOffset = Mathf.Clamp01(v)/2;
		renderer.material.mainTextureOffset = new Vector2(newOffset,0);
	}

	public void setVisible(bool _visible, bool force)
	{
		if(initialised == false)
			return;

		// force lets Start apply the state even when it is unchanged.
		if(visible != _visible || force == true)
		{
			visible = _visible;
			mr.enabled = visible;
			if(visible == true)
			{
				startTime = Time.time;
				duration = 0;
			} else {
				ResetTintColor();
			}
		}
	}

	public void Destroy()
	{
		Destroy(gameObject);
	}
}
