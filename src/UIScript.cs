using UnityEngine;

/// <summary>
/// The UI camera's screens: main menu, pause, goals, shop dialog, goal notifications and the pickups counter.
/// </summary>
public class UIScript : MonoBehaviour
{
	public Transform pickupsIcon;
	public GameObject mainMenuScreen;

	private PlayerScript player;

	void Start()
	{
		player = GameObject.FindWithTag("Player").GetComponent<PlayerScript>();
		GameState.Instance.pickupIconPosition = pickupsIcon.position;
	}

	void Update()
	{
		if(GameState.Instance.showMainMenuScreen)
		{
			GameState.Instance.showMainMenuScreen = false;
			mainMenuScreen.SetActive(true);
		}
	}

	public void ShowPauseScreen(bool _show)
	{
		GameState.Instance.pauseOn = _show;
	}

	public void ShowGoalsScreen(bool _show)
	{
		GameState.Instance.goalsOn = _show;
	}

	public void ShowShopDialogScreen()
	{
		GameState.Instance.dialogOn = true;
	}

	public void ShowGoalUnlockedNotification(int _goal)
	{
		GameObject notification = (GameObject)Instantiate(Resources.Load("GoalUnlockedNotification"));
		notification.GetComponent<GoalUnlockedNotificationScript>().SetGoal(_goal);
		Destroy(notification, 3f);
	}

	/// <summary>
	/// A pickup has reached the counter: it is added to the run and to the goals.
	/// </summary>
	public void bumpPickupsIcon(int _score, int _baseScore)
	{
		player.currentPickups += _score;
		player.lastPickupDistance = player.currentDistance;
		GameState.Instance.screwPickedUp(_score, _baseScore);
	}
}
