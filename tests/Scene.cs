/*
 * The parts of the game's scene that the tests share, joined as the game joins them, and the
 * frames that play them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is global.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

static class Scene
{
	public const float Step = 1 / 60f;

	public static void RunUntil (float time)
	{
		while (Time.time < time)
			Engine.Frame (Step);
	}

	public static void Near (Vector3 expected, Vector3 actual)
	{
		Assert.True ((expected - actual).magnitude < 1e-3f, expected + " expected, " + actual + " found");
	}

	// A log in the ground on the Choppable layer: a box mesh 0.4 wide and 2 high around its pivot.
	public static GameObject Log (Vector3 position, float mass)
	{
		GameObject log = new GameObject ("Log") { layer = LayerMask.NameToLayer ("Choppable") };
		log.transform.position = position;
		Mesh mesh = new Mesh ();
		mesh.vertices = Enumerable.Range (0, 8).Select (i => new Vector3 ((i & 1) == 0 ? -0.2f : 0.2f, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -0.2f : 0.2f)).ToArray ();
		mesh.triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
		log.AddComponent<MeshFilter> ().mesh = mesh;
		log.AddComponent<CapsuleCollider> ().radius = 0.2f;
		log.AddComponent<Rigidbody> ().mass = mass;
		log.AddComponent<LogFixer> ();
		return log;
	}

	public static AxeChop Axe ()
	{
		GameObject axe = new GameObject ("Axe");
		axe.AddComponent<CapsuleCollider> ();
		AxeChop chop = axe.AddComponent<AxeChop> ();
		chop.chopSound1 = new AudioClip ("Chop 1", 0.5f);
		chop.chopSound2 = new AudioClip ("Chop 2", 0.5f);
		chop.chopSound3 = new AudioClip ("Chop 3", 0.5f);
		return chop;
	}

	// The player at the origin facing +z, with the main camera and its bob on it.
	public static PlayerController Player ()
	{
		GameObject camera = new GameObject ("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera> ();
		camera.AddComponent<Animation> ();
		GameObject player = new GameObject ("Player") { tag = "Player" };
		player.AddComponent<Rigidbody> ();
		camera.transform.parent = player.transform;
		PlayerController controller = player.AddComponent<PlayerController> ();
		controller.cameraAnimations = new CameraAnimations { BobAnimation = new AnimationClip { name = "Bob" } };
		return controller;
	}
}
