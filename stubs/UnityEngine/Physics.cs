/*
 * A stand-in for the Unity engine, not the engine: meshes, colliders, rigidbodies, raycasts and the
 * camera, with only the members that the scripts call. There is no collision detection: the host
 * reports contacts with SendMessage.
 */
using System;
using System.Linq;

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] vertexArray = new Vector3[0];
		Vector2[] uvArray = new Vector2[0];
		int[] triangleArray = new int[0];

		// Each array is handed out and taken in as a copy, as in Unity.
		public Vector3[] vertices {
			get { return (Vector3[])vertexArray.Clone (); }
			set { vertexArray = (Vector3[])value.Clone (); }
		}

		public Vector2[] uv {
			get { return (Vector2[])uvArray.Clone (); }
			set { uvArray = (Vector2[])value.Clone (); }
		}

		public int[] triangles {
			get { return (int[])triangleArray.Clone (); }
			set { triangleArray = (int[])value.Clone (); }
		}

		public Bounds bounds { get; private set; }

		// Normals only matter to the renderer, which the stand-in does not have.
		public void RecalculateNormals ()
		{
		}

		public void RecalculateBounds ()
		{
			if (vertexArray.Length == 0) {
				bounds = new Bounds ();
				return;
			}
			Vector3 min = new Vector3 (vertexArray.Min (v => v.x), vertexArray.Min (v => v.y), vertexArray.Min (v => v.z));
			Vector3 max = new Vector3 (vertexArray.Max (v => v.x), vertexArray.Max (v => v.y), vertexArray.Max (v => v.z));
			bounds = new Bounds { center = (min + max) / 2, size = max - min };
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Collider : Behaviour
	{
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;

		// Tests the ray against the box that holds the capsule, in the collider's own space.
		internal bool Raycast (Ray ray, out float distance)
		{
			Quaternion inverse = Quaternion.Inverse (transform.rotation);
			Vector3 origin = inverse * (ray.origin - transform.position) - center;
			Vector3 direction = inverse * ray.direction;
			Vector3 half = new Vector3 (radius, Math.Max (height / 2, radius), radius);
			float near = 0, far = float.MaxValue;
			for (int axis = 0; axis < 3; axis++) {
				float a = (-half [axis] - origin [axis]) / direction [axis];
				float b = (half [axis] - origin [axis]) / direction [axis];
				near = Math.Max (near, Math.Min (a, b));
				far = Math.Min (far, Math.Max (a, b));
			}
			distance = near;
			return near <= far;
		}
	}

	public enum RigidbodyConstraints
	{
		FreezePosition = 14,
		FreezeRotation = 112,
	}

	public enum ForceMode
	{
		Force,
		Impulse,
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		public RigidbodyConstraints constraints;

		public bool freezeRotation {
			get { return (constraints & RigidbodyConstraints.FreezeRotation) != 0; }
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}

		public void MovePosition (Vector3 position)
		{
			transform.position = position;
		}

		public void MoveRotation (Quaternion rotation)
		{
			transform.rotation = rotation;
		}

		// A force acts over the frame; an impulse changes the velocity at once.
		public void AddForce (Vector3 force, ForceMode mode = ForceMode.Force)
		{
			velocity += force / mass * (mode == ForceMode.Impulse ? 1 : Time.deltaTime);
		}
	}

	public struct RaycastHit
	{
		public Transform transform;
		public Rigidbody rigidbody;
	}

	public static class Physics
	{
		// Finds the nearest enabled collider of an active object on the mask's layers.
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit ();
			float nearest = maxDistance;
			bool found = false;
			foreach (CapsuleCollider capsule in Object.FindObjectsOfType<CapsuleCollider> ()) {
				float distance;
				if (capsule.enabled && (layerMask & 1 << capsule.gameObject.layer) != 0 && capsule.Raycast (ray, out distance) && distance <= nearest) {
					nearest = distance;
					found = true;
					hitInfo.transform = capsule.transform;
					hitInfo.rigidbody = capsule.rigidbody;
				}
			}
			return found;
		}
	}

	public struct LayerMask
	{
		// Unity's built-in layers, then the game's own user layer.
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Choppable" };
		public int value;

		public static int NameToLayer (string layerName)
		{
			return Array.IndexOf (names, layerName);
		}

		public static implicit operator int (LayerMask mask)
		{
			return mask.value;
		}

		public static implicit operator LayerMask (int value)
		{
			return new LayerMask { value = value };
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public readonly GameObject gameObject;
		public readonly ContactPoint[] contacts;

		public Collision (GameObject other, Vector3 point)
		{
			gameObject = other;
			contacts = new[] { new ContactPoint { point = point } };
		}

		public Transform transform {
			get { return gameObject.transform; }
		}

		public Rigidbody rigidbody {
			get { return gameObject.GetComponent<Rigidbody> (); }
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		// The camera of an active object tagged MainCamera.
		public static Camera main {
			get { return Object.FindObjectsOfType<Camera> ().FirstOrDefault (c => c.tag == "MainCamera"); }
		}

		public int pixelWidth {
			get { return Screen.width; }
		}

		public int pixelHeight {
			get { return Screen.height; }
		}

		// The ray from the camera through a screen point of its perspective view.
		public Ray ScreenPointToRay (Vector3 position)
		{
			float height = (float)Math.Tan (fieldOfView * Mathf.Deg2Rad / 2);
			float x = (2 * position.x / pixelWidth - 1) * height * pixelWidth / pixelHeight;
			float y = (2 * position.y / pixelHeight - 1) * height;
			return new Ray (transform.position, transform.rotation * new Vector3 (x, y, 1));
		}
	}
}
