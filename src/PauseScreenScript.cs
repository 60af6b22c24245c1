using UnityEngine;

/// <summary>
/// The pause screen's three goal rows, each a text and a "new" tag.
/// </summary>
public class PauseScreenScript : MonoBehaviour
{
	public tk2dTextMesh[] goalTexts = new tk2dTextMesh[3];
	public GameObject[] newTags = new GameObject[3];

	public void UpdateGoals()
	{
		for(int i = 0; i < 3; i++)
		{
			int slot = GameState.Instance.active_goals[i];
			goalTexts[i].text = string.Empty;
			if(slot >= 0)
			{
				GameState.Goal _goal = GameState.goals[slot];
				goalTexts[i].text = _goal.description;
				if(_goal.displayCount)
				{
					goalTexts[i].text += " " + _goal.currentValue + "/" + _goal.goalValue;
				}
			}
		}
	}

	public void shiftNewGoalsTags()
	{
		for(int i = 0; i < 3; i++)
		{
			int slot = GameState.Instance.active_goals[i];
			newTags[i].SetActive(slot >= 0 && GameState.goals[slot].isNew);
		}
	}

	public void ClearNewTags()
	{
		for(int i = 0; i < 3; i++)
		{
			int slot = GameState.Instance.active_goals[i];
			if(slot >= 0)
			{
				GameState.goals[slot].isNew = false;
			}
			newTags[i].SetActive(false);
		}
	}

	/// <summary>
	/// Empties the row of a completed goal and has GameState put the next goal in its slot.
	/// </summary>
	public void HideGoal(int _slot, int _order, bool _last)
	{
		goalTexts[_slot].text = string.Empty;
		GameState.Instance.replaceCompletedGoal(_slot, _last);
	}

	public void ShowGoal(int _slot, bool _last)
	{
		int goal = GameState.Instance.active_goals[_slot];
		if(goal >= 0)
		{
			GameState.goals[goal].isNew = true;
			newTags[_slot].SetActive(true);
		}
		if(_last)
		{
			GameState.Instance.goalCompleted = false;
		}
	}
}
