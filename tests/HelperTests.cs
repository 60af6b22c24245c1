/*
 * Checks small GameState helpers: the MD5 digest, setting layers through a hierarchy, the
 * goal-type to icon mapping, and the string forms used to save vectors and integer lists.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HelperTests
{
	[Fact]
	public void Md5SumGivesTheLowercaseHexDigest()
	{
		Game.Launch();
		Assert.Equal("cfcd208495d565ef66e7dff9f98764da", Game.State.Md5Sum("0"));
	}

	[Fact]
	public void SetLayerRecursivelyReachesInactiveChildrenAndShiftsSortingOrders()
	{
		Game.Launch();
		GameObject root = new GameObject("Root");
		GameObject child = new GameObject("Child");
		child.transform.parent = root.transform;
		child.SetActive(false);
		child.AddComponent<SpriteRenderer>().sortingOrder = 3;
		GameState.SetLayerRecursively(root, 5, "UI", 10);
		// Called twice with offset 10, the child's order goes from 3 to 23, so each call adds the
		// offset rather than setting it. The child is reached even though it is inactive.
		GameState.SetLayerRecursively(root, 5, "UI", 10);

		Assert.Equal(5, child.layer);
		Assert.Equal("UI", child.GetComponent<SpriteRenderer>().sortingLayerName);
		Assert.Equal(23, child.GetComponent<SpriteRenderer>().sortingOrder);
	}

	[Fact]
	public void GoalTypesMapToTheirIcons()
	{
		Assert.Equal(1, GameState.goalTypeToInt(goalType.ReachXMeters));
		Assert.Equal(14, GameState.goalTypeToInt(goalType.DoXTripleJumps));
		Assert.Equal(16, GameState.goalTypeToInt(goalType.DieBetweenXY200));
	}

	[Fact]
	public void VectorsAndListsRoundTripThroughTheirSaveStrings()
	{
		Game.Launch();
		Vector3 v = new Vector3(1.5f, -2.25f, 300f);
		// Components are written comma-separated in their shortest form, so 300f becomes 300.
		Assert.Equal("1.5,-2.25,300", Game.State.setVector3(v));
		Assert.Equal(v, Game.State.getVector3(Game.State.setVector3(v)));
		// An empty string reads back as the zero vector rather than failing.
		Assert.Equal(Vector3.zero, Game.State.getVector3(""));

		Assert.Equal("4,9,7", Game.State.setIntList(new List<int> { 4, 9, 7 }));
		Assert.Equal(new List<int> { 4, 9, 7 }, Game.State.getIntList("4,9,7"));
		// An empty list writes as an empty string, and that reads back as an empty list.
		Assert.Equal("", Game.State.setIntList(new List<int>()));
		Assert.Empty(Game.State.getIntList(""));
	}
}
