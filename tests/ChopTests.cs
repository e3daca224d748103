/*
 * Checks the chopping path from an axe hit to the split log pieces. A hit is delivered by sending
 * OnCollisionEnter to the axe, and one frame later the LogFixer pieces are inspected for mass,
 * grounding and children. A direct MeshSplitter test checks the halves' geometry, pivots, capsule
 * heights and uvs. A last test checks that LogFixer pins a log until InGround is cleared. Each
 * test starts from Engine.Reset, since the engine's state is global.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ChopTests
{
	public ChopTests ()
	{
		Engine.Reset ();
	}

	/// <summary>
	/// Delivers a hit the way a physics contact would: an OnCollisionEnter message carrying the
	/// struck object and the contact point.
	/// </summary>
	static void Hit (AxeChop axe, GameObject other, Vector3 point)
	{
		axe.gameObject.SendMessage ("OnCollisionEnter", new Collision (other, point));
	}

	[Fact]
	public void AlignedHitSplitsTheLogIntoPiecesWeighedByHeight ()
	{
		AxeChop axe = Scene.Axe ();
		// Turning the axe 90 degrees about z is the aligned case; the misaligned test leaves the
		// axe unrotated and gets no split.
		axe.transform.rotation = Quaternion.AngleAxis (90, Vector3.forward);
		GameObject log = Scene.Log (new Vector3 (0, 1, 0), 10);
		// The chip sits at the log's pivot, y = 1, above the cut at y = 0.6, so it must end up
		// under the upper piece only.
		new GameObject ("Chip").transform.parent = log.transform;
		Hit (axe, log, new Vector3 (0, 0.6f, 0));
		Assert.Contains (axe.audio.clip, new[] { axe.chopSound1, axe.chopSound2, axe.chopSound3 });
		// One chop clip plays once, and the collider is switched off until about a second later,
		// as checked at the end.
		Assert.True (axe.audio.isPlaying && !axe.audio.loop);
		Assert.False (axe.collider.enabled);
		// The split shows only after a frame, when the original log is destroyed and Unity's ==
		// null reports it.
		Engine.Frame (Scene.Step);
		Assert.True (log == null);
		// Sorting by height makes index 0 the lower piece, the one that stays in the ground.
		LogFixer[] pieces = Object.FindObjectsOfType<LogFixer> ().OrderBy (p => p.transform.position.y).ToArray ();
		Assert.Equal (2, pieces.Length);
		Assert.Equal (0.5f, pieces [0].rigidbody.mass, 4);
		Assert.Equal (4.5f, pieces [1].rigidbody.mass, 4);
		Assert.True (pieces [0].InGround);
		Assert.False (pieces [1].InGround);
		Assert.Empty (pieces [0].transform.Cast<Transform> ());
		Assert.Single (pieces [1].transform.Cast<Transform> ());
		Scene.RunUntil (0.9f);
		Assert.False (axe.collider.enabled);
		Scene.RunUntil (1.1f);
		Assert.True (axe.collider.enabled);
	}

	[Fact]
	public void MisalignedHitOnlySoundsAndOtherLayersAreIgnored ()
	{
		AxeChop axe = Scene.Axe ();
		GameObject log = Scene.Log (Vector3.zero, 10);
		GameObject rock = new GameObject ("Rock");
		rock.AddComponent<Rigidbody> ();
		// A rock off the Choppable layer draws no sound and leaves the collider on.
		Hit (axe, rock, Vector3.zero);
		Assert.False (axe.audio.isPlaying);
		Assert.True (axe.collider.enabled);
		Hit (axe, log, Vector3.zero);
		Assert.True (axe.audio.isPlaying);
		Engine.Frame (Scene.Step);
		// The log's own LogFixer is still the only one, so the sounded hit split nothing.
		Assert.Same (log.GetComponent<LogFixer> (), Object.FindObjectsOfType<LogFixer> ().Single ());
	}

	[Fact]
	public void SplitByPlaneCapsHalvesAndMovesPivotsToTheirCentres ()
	{
		GameObject log = Scene.Log (new Vector3 (1, 2, 0), 10);
		// The box's local y from -1 to 1 now runs along world x from 2 down to 0, and its width
		// runs along world y from 1.8 to 2.2.
		log.transform.rotation = Quaternion.AngleAxis (90, Vector3.forward);
		GameObject chip = new GameObject ("Chip");
		chip.transform.position = new Vector3 (1, 3, 0);
		chip.transform.parent = log.transform;
		MeshFilter source = log.GetComponent<MeshFilter> ();
		// Each uv is the vertex's local (x, z), which is zero on the up axis where the caps meet.
		source.mesh.uv = source.mesh.vertices.Select (v => new Vector2 { x = v.x, y = v.z }).ToArray ();
		// The halves start as copies of the log, chip included, and SplitByPlane fills them
		// through its ref parameters.
		MeshFilter pos = ((GameObject)Object.Instantiate (log)).GetComponent<MeshFilter> ();
		MeshFilter neg = ((GameObject)Object.Instantiate (log)).GetComponent<MeshFilter> ();
		// Corners are taken in world space before the split, so the check below finds each one in
		// one of the halves.
		Vector3[] corners = World (source);
		// The log's up axis points along -x; the plane lies behind its pivot.
		new MeshSplitter ().SplitByPlane (source, new Vector3 (1.6f, 2, 0), new Vector3 (-1, 0, 0), ref pos, ref neg);
		// Pos is the side the normal points to, x below 1.6, and neg the other, with a 1e-4
		// tolerance for vertices on the cut.
		Assert.All (World (pos), v => Assert.True (v.x < 1.6001f));
		Assert.All (World (neg), v => Assert.True (v.x > 1.5999f));
		Assert.All (corners, c => Assert.Contains (World (pos).Concat (World (neg)), v => (v - c).magnitude < 1e-4f));
		// Pos spans x from 0 to 1.6, so its centre is 0.8; neg spans 1.6 to 2, so its centre is
		// 1.8.
		Scene.Near (new Vector3 (0.8f, 2, 0), pos.transform.position);
		Scene.Near (new Vector3 (1.8f, 2, 0), neg.transform.position);
		Assert.Equal (1.1f, pos.GetComponent<CapsuleCollider> ().height, 4);
		Assert.Equal (0, neg.GetComponent<CapsuleCollider> ().height);
		foreach (MeshFilter half in new[] { pos, neg }) {
			// Moving a half's pivot must not move its children: each half's copy of the chip keeps
			// the chip's world position.
			Scene.Near (chip.transform.position, half.transform.Cast<Transform> ().Single ().position);
			// Mapped back into the unsplit log's frame, each vertex must carry the uv (x, z) set
			// above, so vertices added along the cut get uvs that match their place.
			Vector3[] local = World (half).Select (log.transform.InverseTransformPoint).ToArray ();
			Assert.Equal (local.Length, half.mesh.uv.Length);
			Assert.All (local.Zip (half.mesh.uv), p => Scene.Near (new Vector3 (p.First.x, 0, p.First.z), new Vector3 (p.Second.x, 0, p.Second.y)));
		}
	}

	/// <summary>
	/// Vertex positions in world space, through the filter's own transform.
	/// </summary>
	static Vector3[] World (MeshFilter filter)
	{
		return filter.mesh.vertices.Select (filter.transform.TransformPoint).ToArray ();
	}

	[Fact]
	public void LogStaysInTheGroundUntilFreed ()
	{
		GameObject log = Scene.Log (Vector3.zero, 10);
		// In the ground, a log going down at 60 units a second stays put for the frame and cannot
		// rotate.
		log.rigidbody.velocity = new Vector3 (0, -60, 0);
		Engine.Frame (Scene.Step);
		Assert.Equal (Vector3.zero, log.transform.position);
		Assert.True (log.rigidbody.freezeRotation);
		log.GetComponent<LogFixer> ().InGround = false;
		// Clearing InGround unfreezes rotation at once, and the next frame moves the log by -60 *
		// 1/60 = -1.
		Assert.False (log.rigidbody.freezeRotation);
		Engine.Frame (Scene.Step);
		Assert.Equal (-1, log.transform.position.y, 4);
	}
}
