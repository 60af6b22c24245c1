using UnityEngine;

/// <summary>
/// The upgrade shop's list and its sounds.
/// </summary>
public class SpaceshipScreenScript : MonoBehaviour
{
	public bool listMoved;
	public AudioClip noMoney1Sfx;
	public AudioClip noMoney2Sfx;
	public AudioClip purchaseSfx;

	/// <summary>
	/// Shows the character wearing what is equipped now.
	/// </summary>
	public void RefreshItems()
	{
		GameObject.FindWithTag("Player").GetComponent<PlayerScript>().RefreshUpgrades();
	}
}
