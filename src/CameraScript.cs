using UnityEngine;

/// <summary>
/// The main camera; it shakes around where it stood when the shake began, only while shake is on.
/// </summary>
public class CameraScript : MonoBehaviour
{
	public Camera cam;

	private Vector3 originalCamPosition;
	private bool isShaking = false;
	private float shakeTimer = 0.0f;
	private float shakeDuration = 0.0f;
	private Vector2 m_shakeStartDir;
	private float m_shakeFrequency = 0f;
	private float m_shakeBounds = 0f;

	void Awake()
	{
		cam = camera;
	}

	void Update()
	{
		if(isShaking)
		{
			shakeTimer += Time.deltaTime;
			Vector3 shakeOffset = Vector3.zero;
			if(shakeTimer > shakeDuration)
			{
				isShaking = false;
			}
			else
			{
				float progress = shakeTimer / shakeDuration;
				float actualFrequency = Mathf.Lerp(m_shakeFrequency, m_shakeFrequency * 4, progress);
				float bounds = Mathf.Lerp(m_shakeBounds, 0, progress);
				shakeOffset = new Vector3(bounds * Mathf.Sin(shakeTimer * actualFrequency) * m_shakeStartDir.x, bounds * Mathf.Sin(shakeTimer * actualFrequency * 2.00f) * m_shakeStartDir.y, 0);
			}
			transform.position = originalCamPosition + shakeOffset;
		}
	}

	public void Shake(float _frequency, float _bounds, float _duration)
	{
		if(!GameState.shakeOn) return;
		if(!isShaking) originalCamPosition = transform.position;
		isShaking = true;
		shakeTimer = 0.0f;
		shakeDuration = _duration;
		m_shakeBounds = _bounds;
		m_shakeFrequency = _frequency;
		m_shakeStartDir = new Vector2(Random.value > 0.5f ? 1.00f : -1.00f, Random.value > 0.5f ? 1.00f : -1.00f);
	}
}
