/*
 * Applies a slow, subtle shake to this object's camera by moving its viewport rect. ShakeCamera
 * starts a ten-second shake of at most 1% of the screen. Update decays its amplitude and raises
 * its frequency until the time runs out. StopCameraShake ends the shake early.
 */
using UnityEngine;

public class IntroPanel05Script : MonoBehaviour {

	private CameraScript cam;

	private bool isShaking = false;
	private float shakeTimer = 0.0f;
	private float shakeDuration = 0.0f;

	private Vector2 m_shakeStartDir;
	private float m_shakeFrequency = 0f;
	private float m_shakeBounds = 0f;
	private Vector3 shakeOffset = Vector3.zero;

	// Use this for initialization
	void Start () {
		isShaking = false;
	}
	
	// Update is called once per frame
	void Update () {

		if (isShaking)
		{
			this.shakeTimer += Time.deltaTime;
			
			if (this.shakeTimer > this.shakeDuration)
			{
				isShaking = false;
				shakeOffset = Vector3.zero;
			}
			else
			{
				float progress = this.shakeTimer / this.shakeDuration;

				float actualFrequency = Mathf.Lerp( this.m_shakeFrequency, this.m_shakeFrequency * 4, progress );
				Vector2 offset	= new Vector2( 
					Mathf.Lerp( this.m_shakeBounds, 0, progress ) * Mathf.Sin( this.shakeTimer * actualFrequency ), 
					Mathf.Lerp( this.m_shakeBounds, 0, progress ) * Mathf.Sin( this.shakeTimer * actualFrequency * 2.00f ) );

				shakeOffset = new Vector3( offset.x * this.m_shakeStartDir.x, offset.y * this.m_shakeStartDir.y, 0 );
			}
			// On the frame the time passes the duration, the offset is zero, so this resets the
			// rect origin.
			gameObject.camera.rect = new Rect(shakeOffset.x, shakeOffset.y, 1, 1);
		}
	}
	
	public void ShakeCamera()
	{
		// At the midpoint (5 s), the amplitude is 0.005 of the screen and the frequency is 37.5.
		Shake(15f, 0.01f, 10f);
	}
	private void Shake(float _frequency, float _bounds, float _duration)
	{
		isShaking = true;
		this.shakeTimer = 0.0f;
		this.shakeDuration = _duration;
		this.m_shakeBounds = _bounds;
		this.m_shakeFrequency = _frequency;
		this.m_shakeStartDir = new Vector2( Random.value > 0.5f ? 1.00f : -1.00f, Random.value > 0.5f ? 1.00f : -1.00f );
	}
	/// <summary>
	/// Once stopped, Update stops touching the rect, so the rect keeps the offset from the last
	/// shaken frame.
	/// </summary>
	public void StopCameraShake()
	{
		isShaking = false;
		shakeTimer = 0;
		shakeDuration = 0;
	}
}
