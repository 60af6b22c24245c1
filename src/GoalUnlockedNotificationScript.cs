/*
 * Loads a goal's icon sprite from a Resources path and copies the goal's description into a text
 * mesh, both chosen by goal index.
 */
using UnityEngine;

public class GoalUnlockedNotificationScript : MonoBehaviour {

	public Transform GoalIcon;
	public Transform GoalDescription;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetGoal (int _goal)
	{
		// Single-digit goals get a leading zero, so goal 7 loads "goal07" and goal 12 loads
		// "goal12".
		string zero = (_goal > 9) ? string.Empty : "0";
		GoalIcon.GetComponent<SpriteRenderer>().sprite              = Resources.Load<Sprite>(GameState.Instance.goalIconsAtlasPath+"goal"+zero+_goal.ToString());
		GoalDescription.GetComponent<tk2dTextMesh>().text            = GameState.goals[_goal].description;
	}
}
