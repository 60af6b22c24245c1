/*
 * Drives the short-lived pickup effects and the health bar through stepped frames and checks their
 * motion, scale, fade and removal. Make builds each effect inactive, so the test can add the
 * script and set its fields before switching it on. The health bar test builds its object directly
 * with a mesh renderer.
 */
using UnityEngine;
using Xunit;

public class EffectTests
{
	/// <summary>An inactive object with a sprite renderer, ready for its script to be added and set up.</summary>
	static GameObject Make(string name)
	{
		Game.Launch();
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	[Fact]
	public void AScoreLabelRisesGrowsFadesThenIsDestroyedOrHidden()
	{
		GameObject go = Make("Score");
		go.AddComponent<tk2dTextMesh>();
		PickupScoreScript score = go.AddComponent<PickupScoreScript>();
		// The clone is taken while still inactive and has destroy turned off, so after the same
		// frames it should be hidden, while the original keeps destroy and should be removed.
		GameObject kept = (GameObject)Object.Instantiate(go);
		kept.GetComponent<PickupScoreScript>().destroy = false;
		go.SetActive(true);
		kept.SetActive(true);
		Game.Step(16);

		// The expected height is 16 × 100 × FrameTime, a rise of 100 per unit of time over sixteen
		// steps. The expected scale 0.2 + 0.4 × 0.5 = 0.4 is halfway from 0.2 towards 0.6.
		Game.Near(16 * 100 * Program.FrameTime, score._trans.position.y, 0.1f);
		Game.Near(0.2f + 0.4f * 0.5f, score._trans.localScale.x, 0.02f);
		Game.Near(0.75f, score._mesh.color.a, 0.03f);
		// Another 16 steps, 32 in all, are expected to end the label's life.
		Game.Step(16);
		Assert.Null(Game.Find("Score"));
		Assert.False(kept.activeSelf);
	}

	[Fact]
	public void APieceSpinsFallsFadesAndDestroysItself()
	{
		GameObject go = Make("Piece");
		PickupPieceScript piece = go.AddComponent<PickupPieceScript>();
		piece.life = 1f;
		piece.velocity = new Vector3(30, 0, 0);
		piece.rotationSpeed = 90;
		go.SetActive(true);
		Game.Step(24);

		// Moving right and down shows both the x velocity and a downward pull acting on the piece.
		Assert.True(go.transform.position.x > 0 && go.transform.position.y < 0);
		// The spin is clockwise, so eulerAngles, kept in 0 to 360, wraps the negative z to 360 −
		// 90 × 24 × FrameTime.
		Game.Near(360f - 90f * 24 * Program.FrameTime, go.transform.rotation.eulerAngles.z, 0.1f);
		// Expected alpha is the life left after 23 steps of FrameTime, divided by 0.5.
		Game.Near((1f - 23 * Program.FrameTime) / 0.5f, go.GetComponent<SpriteRenderer>().color.a);
		// Seven more steps are expected to use up the rest of the one-unit life.
		Game.Step(7);
		Assert.Null(Game.Find("Piece"));
	}

	[Fact]
	public void APieceTakesItsSliceOfTheSheet()
	{
		GameObject go = Make("Piece");
		PickupPieceScript piece = go.AddComponent<PickupPieceScript>();
		go.SetActive(true);
		Sprite[] sheet = { new Sprite("a"), new Sprite("b"), new Sprite("c") };
		Engine.Register("Sprites/PickupAtlas/pieces", sheet);
		// SetTexture is expected to look up the atlas folder plus the given name and take index 2,
		// the very sprite object registered.
		piece.SetTexture("pieces", 2);

		Assert.Same(sheet[2], go.GetComponent<SpriteRenderer>().sprite);
	}

	[Fact]
	public void AGoalsBurstTakesARandomPickupSpriteGrowsFadesAndDestroysItself()
	{
		GameObject go = Make("Burst");
		go.transform.localScale = new Vector3(4, 4, 1);
		go.AddComponent<PickupGoalsScript>();
		go.SetActive(true);
		// Starting from scale 4, after 9 steps the scale should lie between 2 and 4 while alpha is
		// still exactly 1. The fade only shows by step 24, and the object is gone by step 29.
		Game.Step(9);

		// No pickup sprite is registered, so Resources.Load hands back a placeholder named by its
		// path, which lets the chosen path be checked.
		Assert.StartsWith("Sprites/PickupAtlas/pickup_", go.GetComponent<SpriteRenderer>().sprite.name);
		Assert.InRange(go.transform.localScale.x, 2f, 4f);
		Assert.Equal(1f, go.GetComponent<SpriteRenderer>().color.a);
		Game.Step(15);
		Assert.InRange(go.GetComponent<SpriteRenderer>().color.a, 0f, 0.99f);
		Game.Step(5);
		Assert.Null(Game.Find("Burst"));
	}

	[Fact]
	public void APickupColliderKeepsAShadowOnTheGroundAndSoundsOnlyOnAHardImpact()
	{
		GameObject go = Make("Collider");
		GameObject shadow = new GameObject("Shadow");
		shadow.transform.localScale = new Vector3(2, 2, 1);
		go.AddComponent<AudioSource>().clip = new AudioClip("impact", 1f);
		go.AddComponent<PickupColliderScript>().shadow = shadow;
		go.transform.position = new Vector3(5, -20.5f, 0);
		go.SetActive(true);
		Game.Step();

		// x follows the object, and y is −41, twice its −20.5. The scale (1, 1, 0.5) is half the
		// shadow's starting (2, 2, 1).
		Assert.Equal(new Vector3(5, -41, 0), shadow.transform.position);
		Assert.Equal(new Vector3(1, 1, 0.5f), shadow.transform.localScale);
		// A (30, 0, 0) hit stays silent while (30, 30, 0) sounds. Either the y part or the larger
		// magnitude, about 42.4 against 30, must pass the impact check.
		go.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(30, 0, 0) });
		Assert.Null(Game.Find("TempAudio"));
		go.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(30, 30, 0) });
		Assert.Equal("impact", Game.Find("TempAudio").audio.clip.name);
	}

	[Fact]
	public void AHealthBarTintsAndFillsWithTimeAndResetsWhenHidden()
	{
		Game.Launch();
		GameObject go = new GameObject("HealthBar");
		go.AddComponent<MeshRenderer>();
		HealthBar bar = go.AddComponent<HealthBar>();
		bar.visible = true;
		Game.Step(46);

		Material material = go.renderer.material;
		Game.Near(0.25f, material.GetColor("_TintColor").r, 0.02f);
		Game.Near(0.5f, material.GetColor("_TintColor").a, 0.02f);
		Game.Near(0.25f, material.mainTextureOffset.x, 0.01f);
		// Hiding both disables the renderer and zeroes the tint, so a bar shown again starts from
		// clear.
		bar.setVisible(false, false);
		Assert.False(go.renderer.enabled);
		Assert.Equal(new Color(0, 0, 0, 0), material.GetColor("_TintColor"));

		// The object is expected gone only once a step has run after Destroy.
		bar.Destroy();
		Game.Step();
		Assert.Null(Game.Find("HealthBar"));
	}
}
