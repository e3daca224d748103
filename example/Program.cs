/*
 * The start: does the engine's part and no more. It builds the game's scene in code, with blank
 * placeholder art (silent clips, a blank texture, a box mesh), plays one short round in frames of
 * 1/60 s, reports the contacts, and prints what the scripts did, read from their own state.
 */
using System;
using System.Linq;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Each played frame moves Time.time on by this much, so one second is 60 frames.
	/// </summary>
	const float Step = 1 / 60f;

	/// <summary>
	/// The parent is set before the position, and assigning a parent keeps the world pose, so
	/// position is in world space: the axe hold at (0, 0.7, 0.8) under the camera at (0, 1.6, 0)
	/// sits 0.9 below it and 0.8 along z.
	/// </summary>
	static GameObject Make (string name, Transform parent, Vector3 position)
	{
		GameObject obj = new GameObject (name);
		obj.transform.parent = parent;
		obj.transform.position = position;
		return obj;
	}

	// Plays frames until the condition holds, for a minute at most.
	static void Until (Func<bool> condition)
	{
		// The condition is checked before each frame, so one that already holds plays none; after
		// 60 s of game time the loop ends whether or not it held.
		for (float end = Time.time + 60; !condition () && Time.time < end;)
			Engine.Frame (Step);
	}

	static void Frames (float seconds)
	{
		// At 1/60 s a frame, 0.25 s is about 15 frames; rounding in the summed time may add one.
		float end = Time.time + seconds;
		Until (() => Time.time >= end);
	}

	/// <summary>
	/// Each frame's held keys are kept as the previous frame's at its end, so the key reads as
	/// pressed in the first frame and released in the second; without the second, a following Press
	/// of the same key would not read as a new press.
	/// </summary>
	static void Press (KeyCode key)
	{
		Input.keys.Add (key);
		Engine.Frame (Step);
		Input.keys.Remove (key);
		Engine.Frame (Step);
	}

	static void Main ()
	{
		GameObject player = Make ("Player", null, Vector3.zero);
		player.tag = "Player";
		GameObject camera = Make ("Main Camera", player.transform, new Vector3 (0, 1.6f, 0));
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		// Kept to check later whether a clip named Bob plays; Play only succeeds for a name first
		// given to AddClip.
		Animation bob = camera.AddComponent<Animation> ();
		player.AddComponent<Rigidbody> ();
		Collider playerCollider = player.AddComponent<CapsuleCollider> ();
		player.AddComponent<PlayerController> ().cameraAnimations = new CameraAnimations { BobAnimation = new AnimationClip { name = "Bob" } };
		Make ("Input", null, Vector3.zero).AddComponent<InputManager> ();

		GameObject axe = Make ("Axe", null, Vector3.zero);
		axe.AddComponent<Rigidbody> ();
		axe.AddComponent<CapsuleCollider> ().radius = 0.1f;
		AxeChop chop = axe.AddComponent<AxeChop> ();
		chop.chopSound1 = new AudioClip ("Chop 1", 0.4f);
		chop.chopSound2 = new AudioClip ("Chop 2", 0.4f);
		chop.chopSound3 = new AudioClip ("Chop 3", 0.4f);
		axe.AddComponent<BindTo> ().otherTransform = Make ("Axe hold", camera.transform, new Vector3 (0, 0.7f, 0.8f)).transform;
		PickupAction pickup = player.AddComponent<PickupAction> ();
		pickup.axe = axe;
		// NameToLayer gives 8 for Choppable, so this mask is 1 << 8 = 256.
		pickup.filter = 1 << LayerMask.NameToLayer ("Choppable");

		GameObject log = Make ("Log", null, new Vector3 (0, 1, 2.5f));
		log.layer = LayerMask.NameToLayer ("Choppable");
		Mesh box = new Mesh ();
		// Bit 0 of i sets x to ±0.2, bit 1 sets y to ±1, bit 2 sets z to ±0.2, so i = 5 gives
		// (0.2, -1, 0.2); the 0.4 by 2 by 0.4 box matches the capsule below, radius 0.2 and
		// default height 2.
		box.vertices = Enumerable.Range (0, 8).Select (i => new Vector3 (i % 2 * 0.4f - 0.2f, i / 2 % 2 * 2 - 1, i / 4 * 0.4f - 0.2f)).ToArray ();
		box.triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
		log.AddComponent<MeshFilter> ().mesh = box;
		log.AddComponent<CapsuleCollider> ().radius = 0.2f;
		log.AddComponent<Rigidbody> ().mass = 20;
		log.AddComponent<LogFixer> ();

		GameObject shard = Make ("Wood shard", null, new Vector3 (0, -10, 0));
		shard.AddComponent<Rigidbody> ().mass = 0.1f;
		GameObject chipper = Make ("Chipper", null, new Vector3 (0, 1.6f, 5));
		GameObject spawner = Make ("Chip spawner", chipper.transform, new Vector3 (1, 1, 5));
		AudioSource chipperAudio = spawner.AddComponent<AudioSource> ();
		SpitIt spit = spawner.AddComponent<SpitIt> ();
		spit.woodshard = shard;
		spit.idleClip = new AudioClip ("Chipper idle", 3);
		spit.workingClip = new AudioClip ("Chipper working", 2);
		spit.powerDownClip = new AudioClip ("Chipper power down", 1);
		spit.rewardSource = Make ("Reward", null, Vector3.zero).AddComponent<AudioSource> ();
		chipper.AddComponent<ChippIt> ().chipSpawner = spawner.transform;

		GameObject fire = Make ("Fire zone", null, new Vector3 (5, 0, 0));
		MusicSystem music = fire.AddComponent<MusicSystem> ();
		music.soundTrack = new AudioClip ("Soundtrack", 180);
		music.fireCrackle = new AudioClip ("Fire crackle", 20);
		GameObject intro = Make ("Intro", null, Vector3.zero);
		AudioSource introAudio = intro.AddComponent<AudioSource> ();
		introAudio.clip = new AudioClip ("Intro", 27.6f);
		intro.AddComponent<IntroScript> ().axe = axe;
		Make ("Fade", null, Vector3.zero).AddComponent<FadeIn> ().fadeOutTexture = new Texture2D (1, 1);

		// The first frame runs Start on every script before any Update, so the print shows the
		// state after setup and one Update.
		Engine.Frame (Step);
		Console.WriteLine ("Start: axe shown {0}, screen alpha {1:F2}, music {2}", axe.activeSelf, GUI.color.a, music.audio.clip.name);
		Until (() => introAudio.isPlaying);
		Console.WriteLine ("{0:F2} s: intro audio plays, screen alpha {1:F2}", Time.time, GUI.color.a);
		Until (() => axe.activeSelf);
		Console.WriteLine ("{0:F2} s: axe back, screen alpha {1:F2}", Time.time, GUI.color.a);

		Input.keys.Add (KeyCode.W);
		Frames (0.25f);
		Console.WriteLine ("Walking: velocity {0}, bob playing {1} on {2}", player.rigidbody.velocity, bob.IsPlaying ("Bob"), bob.wrapMode);
		Input.keys.Remove (KeyCode.W);
		Frames (0.1f);
		Console.WriteLine ("Stopped at {0}, bob set to {1}", player.transform.position, bob.wrapMode);

		Input.mouseButtons.Add (0);
		Frames (0.3f);
		// Contacts are never detected by the frame loop, so the hit is sent here by hand, only
		// while the axe's collider is on and the axe active, with the axe's position as the
		// contact point.
		if (chop.collider.enabled && axe.activeInHierarchy)
			axe.SendMessage ("OnCollisionEnter", new Collision (log, axe.transform.position));
		Console.WriteLine ("Swing hits the log at {0}: {1} plays, axe collider on {2}", axe.transform.position, chop.audio.clip.name, chop.collider.enabled);
		Input.mouseButtons.Clear ();
		// Destroy takes effect at the end of a frame, so the log compares equal to null only after
		// this one.
		Engine.Frame (Step);
		// Only pieces on active objects are found; sorted by height, the highest comes last and is
		// the one thrown.
		LogFixer[] pieces = UnityEngine.Object.FindObjectsOfType<LogFixer> ().OrderBy (p => p.transform.position.y).ToArray ();
		Console.WriteLine ("Log gone {0}; {1} pieces", log == null, pieces.Length);
		foreach (LogFixer piece in pieces)
			Console.WriteLine ("  piece at {0}: mass {1:F2}, in ground {2}, children {3}", piece.transform.position, piece.rigidbody.mass, piece.InGround, piece.transform.Cast<Transform> ().Count ());
		Until (() => chop.collider.enabled);
		Console.WriteLine ("{0:F2} s: axe collider back on", Time.time);

		Transform thrown = pieces.Last ().transform;
		Press (KeyCode.E);
		Engine.Frame (Step);
		Console.WriteLine ("E: holding the piece at {0}, axe shown {1}", thrown.position, axe.activeSelf);
		Press (KeyCode.E);
		Console.WriteLine ("E: piece thrown at {0}, axe shown {1}", thrown.rigidbody.velocity, axe.activeSelf);
		Until (() => (thrown.position - chipper.transform.position).magnitude < 0.5f);
		chipper.SendMessage ("OnCollisionEnter", new Collision (thrown.gameObject, thrown.position));
		Engine.Frame (Step);
		Console.WriteLine ("{0:F2} s: piece in the chipper, gone {1}, {2} plays", Time.time, thrown == null, chipperAudio.clip.name);
		Until (() => chipperAudio.clip == spit.powerDownClip);
		// Instantiate keeps the template's name, so the template itself matches too while active;
		// the minus one takes it off.
		int shards = UnityEngine.Object.FindObjectsOfType<Rigidbody> ().Count (b => b.gameObject.name == shard.name) - 1;
		Console.WriteLine ("{0:F2} s: {1} shards out, {2} plays, reward sound {3}", Time.time, shards, chipperAudio.clip.name, spit.rewardSource.isPlaying);
		Until (() => chipperAudio.clip == spit.idleClip);
		Console.WriteLine ("{0:F2} s: chipper back to {1}, loop {2}", Time.time, chipperAudio.clip.name, chipperAudio.loop);

		fire.SendMessage ("OnTriggerEnter", playerCollider);
		Until (() => music.audio.clip == music.fireCrackle && music.audio.volume == 1);
		Console.WriteLine ("{0:F2} s: in the fire zone, {1} plays at volume {2:F2}", Time.time, music.audio.clip.name, music.audio.volume);
		fire.SendMessage ("OnTriggerExit", playerCollider);
		Until (() => music.audio.clip == music.soundTrack && music.audio.volume == 1);
		Console.WriteLine ("{0:F2} s: out of the fire zone, {1} plays at volume {2:F2}", Time.time, music.audio.clip.name, music.audio.volume);
	}
}
