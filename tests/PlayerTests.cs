/*
 * Checks the player's parts one at a time. PlayerController maps WASD to velocity, and BindTo
 * eases the axe toward a hand and swings it with the mouse. PickupAction trades the axe for a
 * free, light, nearby piece and back again. IntroScript hides the axe while its audio plays, and
 * FadeIn clears a black overlay.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
	public PlayerTests ()
	{
		Engine.Reset ();
	}

	[Fact]
	public void WasdSetTheVelocityAlongThePlayersAxesKeepingItsVerticalSpeed ()
	{
		PlayerController player = Scene.Player ();
		// Turned 90 degrees about y, forward is +x and right is -z, so W and D give 6 * (1, 0, 0)
		// + 6 * (0, 0, -1) with the -2 vertical speed kept.
		player.transform.rotation = Quaternion.AngleAxis (90, Vector3.up);
		player.rigidbody.velocity = new Vector3 (0, -2, 0);
		Input.keys.UnionWith (new[] { KeyCode.W, KeyCode.D });
		Engine.Frame (Scene.Step);
		Scene.Near (new Vector3 (6, -2, -6), player.rigidbody.velocity);
		Input.keys.Clear ();
		Input.keys.UnionWith (new[] { KeyCode.S, KeyCode.A });
		Engine.Frame (Scene.Step);
		Scene.Near (new Vector3 (-6, -2, 6), player.rigidbody.velocity);
	}

	[Fact]
	public void AxeMovesHalfwayToItsTargetAndSwingsWithTheMouse ()
	{
		Transform target = new GameObject ("Hand").transform;
		target.position = new Vector3 (2, 0, 0);
		target.rotation = Quaternion.AngleAxis (90, Vector3.up);
		GameObject axe = new GameObject ("Axe");
		axe.AddComponent<Rigidbody> ();
		axe.AddComponent<BindTo> ().otherTransform = target;
		Engine.Frame (Scene.Step);
		// One frame moves the axe halfway, from the origin to x = 1, and turns it halfway to the
		// hand's 90 degrees, 45.
		Scene.Near (new Vector3 (1, 0, 0), axe.transform.position);
		Scene.Near (Quaternion.AngleAxis (45, Vector3.up) * Vector3.forward, axe.transform.forward);
		Input.mouseButtons.Add (0);
		// After a second of holding the left button, the axe is at the hand but 0.5 higher, rolled
		// 70 degrees about the hand's forward axis.
		Scene.RunUntil (1);
		Scene.Near (new Vector3 (2, 0.5f, 0), axe.transform.position);
		Scene.Near (target.rotation * Quaternion.AngleAxis (70, Vector3.forward) * Vector3.right, axe.transform.right);
	}

	static PickupAction Pickup ()
	{
		PickupAction pickup = Scene.Player ().gameObject.AddComponent<PickupAction> ();
		pickup.axe = Scene.Axe ().gameObject;
		// Only pieces on the Choppable layer can be picked up.
		pickup.filter = 1 << LayerMask.NameToLayer ("Choppable");
		return pickup;
	}

	static GameObject FreePiece ()
	{
		// At z = 1.5 in front of the player at the origin, the piece is within reach.
		GameObject piece = Scene.Log (new Vector3 (0, 0, 1.5f), 5);
		piece.GetComponent<LogFixer> ().InGround = false;
		return piece;
	}

	/// <summary>
	/// E is held for one frame and released the next, so each call is one press and one release.
	/// </summary>
	static void PressE ()
	{
		Input.keys.Add (KeyCode.E);
		Engine.Frame (Scene.Step);
		Input.keys.Remove (KeyCode.E);
		Engine.Frame (Scene.Step);
	}

	static bool AxeOut (PickupAction pickup)
	{
		return pickup.axe.activeSelf && pickup.axe.GetComponent<AxeChop> ().enabled;
	}

	[Fact]
	public void PickupHoldsAFreeLightPieceThrowsItAndDropsItIfDestroyed ()
	{
		PickupAction pickup = Pickup ();
		GameObject piece = FreePiece ();
		PressE ();
		Assert.False (pickup.axe.activeSelf || pickup.axe.GetComponent<AxeChop> ().enabled);
		Engine.Frame (Scene.Step);
		// The held piece is carried to z = 2 in front of the player.
		Scene.Near (new Vector3 (0, 0, 2), piece.transform.position);
		PressE ();
		Assert.True (AxeOut (pickup));
		// Pressing E again throws the piece along +z at speed 1 and brings the axe back.
		Scene.Near (new Vector3 (0, 0, 1), piece.rigidbody.velocity);
		GameObject next = FreePiece ();
		PressE ();
		Assert.False (AxeOut (pickup));
		// When the held piece is destroyed, the player drops it and gets the axe back within 0.05
		// s.
		Object.Destroy (next);
		Scene.RunUntil (Time.time + 0.05f);
		Assert.True (AxeOut (pickup));
	}

	[Fact]
	public void PickupLeavesGroundedHeavyAndFarPieces ()
	{
		PickupAction pickup = Pickup ();
		// A grounded piece, a 50-mass piece and a piece at z = 2.5 are each left, and the axe
		// stays out.
		GameObject piece = Scene.Log (new Vector3 (0, 0, 1.5f), 5);
		PressE ();
		Assert.True (AxeOut (pickup));
		piece.GetComponent<LogFixer> ().InGround = false;
		piece.rigidbody.mass = 50;
		PressE ();
		Assert.True (AxeOut (pickup));
		piece.rigidbody.mass = 5;
		piece.transform.position = new Vector3 (0, 0, 2.5f);
		PressE ();
		Assert.True (AxeOut (pickup));
	}

	[Fact]
	public void IntroHidesTheAxeUntilItsAudioHasPlayed ()
	{
		AxeChop axe = Scene.Axe ();
		GameObject intro = new GameObject ("Intro");
		AudioSource audio = intro.AddComponent<AudioSource> ();
		intro.AddComponent<IntroScript> ().axe = axe.gameObject;
		Engine.Frame (Scene.Step);
		Assert.False (axe.gameObject.activeSelf || axe.enabled);
		// The intro audio starts between 0.45 and 0.55 s, and the axe comes back between 28 and
		// 28.2 s.
		Scene.RunUntil (0.45f);
		Assert.False (audio.isPlaying);
		Scene.RunUntil (0.55f);
		Assert.True (audio.isPlaying);
		Scene.RunUntil (28);
		Assert.False (axe.gameObject.activeSelf);
		Scene.RunUntil (28.2f);
		Assert.True (axe.gameObject.activeSelf && axe.enabled);
	}

	[Fact]
	public void FadeInTintsBlackAndClearsAtFadeSpeed ()
	{
		FadeIn fade = new GameObject ("Fade").AddComponent<FadeIn> ();
		fade.fadeOutTexture = new Texture2D (1, 1);
		fade.fadeSpeed = 0.5f;
		// Alpha falls by fadeSpeed * 0.1 = 0.05 per frame, from 1 to 0.95 and then 0.9, and by 3 s
		// it rests at 0.
		Engine.Frame (0.1f);
		Assert.Equal (new Color (0, 0, 0, 0.95f), GUI.color);
		Engine.Frame (0.1f);
		Assert.Equal (0.9f, GUI.color.a, 4);
		Scene.RunUntil (3);
		Assert.Equal (0, GUI.color.a);
	}
}
