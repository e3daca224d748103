/*
 * A stand-in for the Unity engine, not the engine: its objects and their rules (destroyed objects
 * compare equal to null, Destroy takes effect at the end of the frame, Instantiate clones a whole
 * hierarchy), the transform hierarchy, and the frame loop that Unity runs, which a host drives
 * through Engine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		internal static readonly List<Object> pending = new List<Object> ();

		public static implicit operator bool (Object obj)
		{
			return !(obj is null) && !obj.destroyed;
		}

		public static bool operator == (Object a, Object b)
		{
			return a ? (object)a == (object)b : !b;
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object other)
		{
			return base.Equals (other);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public static void Destroy (Object obj)
		{
			pending.Add (obj);
		}

		internal virtual void DestroyNow ()
		{
			// A destroyed component stays in its object's list, so GetComponent still returns it
			// (comparing equal to null) and the frame loop keeps calling its Update and OnGUI;
			// Unity removes it.
			destroyed = true;
		}

		public static Object Instantiate (Object original)
		{
			// Only a GameObject can be cloned here: a component throws InvalidCastException, while
			// Unity clones its GameObject and returns the copy's component.
			Transform source = ((GameObject)original).transform;
			return Instantiate (original, source.position, source.rotation);
		}

		// Clones the object with its components and children, then wakes the clone's scripts.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			List<Component> made = new List<Component> ();
			GameObject copy = ((GameObject)original).Copy (null, made);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component component in made)
				component.Call ("Awake");
			return copy;
		}

		// The components of type T on active objects.
		public static T[] FindObjectsOfType<T> () where T : Component
		{
			return GameObject.all.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<T> ()).ToArray ();
		}
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal readonly Type type;

		public RequireComponent (Type requiredComponent)
		{
			type = requiredComponent;
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject> ();
		internal readonly List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			all.Add (this);
		}

		public bool activeSelf { get; private set; }

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		public Rigidbody rigidbody {
			get { return GetComponent<Rigidbody> (); }
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof(T));
		}

		Component AddComponent (Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes (typeof(RequireComponent), true))
				if (!components.Any (required.type.IsInstanceOfType))
					AddComponent (required.type);
			Component component = (Component)Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			// Awake is called even on an inactive object, here and in Instantiate, while Unity
			// calls it only once the object is active.
			component.Call ("Awake");
			return component;
		}

		// Calls the method on every script of this object, as the engine does with its messages.
		public void SendMessage (string methodName, object value)
		{
			// A method that no script has is skipped silently; with Unity's default option a
			// missing receiver logs an error.
			if (activeInHierarchy)
				foreach (MonoBehaviour script in components.OfType<MonoBehaviour> ().ToList ())
					script.Call (methodName, value);
		}

		internal GameObject Copy (Transform parent, List<Component> made)
		{
			GameObject copy = new GameObject (name) { tag = tag, layer = layer, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component component in components.Where (c => c != transform)) {
				// Clones are shallow member copies, so a field that refers to an object in the
				// original hierarchy still refers to the original; Unity's Instantiate points such
				// fields at the matching clones.
				Component clone = component.Clone ();
				clone.gameObject = copy;
				copy.components.Add (clone);
				made.Add (clone);
			}
			foreach (Transform child in transform)
				child.gameObject.Copy (copy.transform, made);
			return copy;
		}

		internal override void DestroyNow ()
		{
			foreach (Transform child in transform)
				child.gameObject.DestroyNow ();
			foreach (Component component in components)
				component.destroyed = true;
			destroyed = true;
			transform.parent = null;
			all.Remove (this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource> (); }
		}

		public Rigidbody rigidbody {
			get { return GetComponent<Rigidbody> (); }
		}

		public Collider collider {
			get { return GetComponent<Collider> (); }
		}

		public Animation animation {
			get { return GetComponent<Animation> (); }
		}

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}

		internal Component Clone ()
		{
			return (Component)MemberwiseClone ();
		}

		// Calls a script's method by name, public or private, if it has one.
		internal void Call (string methodName, object value = null)
		{
			MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke (this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters ().Length == 0 ? null : new[] { value }, null);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs the routine to its first yield now; the frame loop resumes it.
		public void StartCoroutine (IEnumerator routine)
		{
			Engine.Coroutine coroutine = new Engine.Coroutine { owner = this, routine = routine };
			if (coroutine.Advance ())
				Engine.coroutines.Add (coroutine);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		// Setting the parent keeps the world pose, as in Unity 4.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				if (!(parentTransform is null))
					parentTransform.children.Remove (this);
				parentTransform = value;
				if (!(value is null))
					value.children.Add (this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position {
			get { return parentTransform is null ? localPosition : parentTransform.TransformPoint (localPosition); }
			set { localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parentTransform is null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform is null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 up {
			get { return rotation * Vector3.up; }
		}

		public Vector3 right {
			get { return rotation * Vector3.right; }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
		}

		public Vector3 TransformPoint (Vector3 point)
		{
			return position + rotation * point;
		}

		public Vector3 InverseTransformPoint (Vector3 point)
		{
			return Quaternion.Inverse (rotation) * (point - position);
		}

		// A copy of the children, so that the loop may change them.
		public IEnumerator GetEnumerator ()
		{
			return children.ToList ().GetEnumerator ();
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }

		public static float deltaTime { get; internal set; }
	}

	// Not part of Unity's API: the host's side of the stand-in, which plays frames as the engine does.
	public static class Engine
	{
		internal class Coroutine
		{
			internal MonoBehaviour owner;
			internal IEnumerator routine;
			int frame;
			float resumeAt;

			// Runs to the next yield; false once the routine has ended.
			internal bool Advance ()
			{
				if (!routine.MoveNext ())
					return false;
				// Any yielded value other than WaitForSeconds waits one frame, while Unity waits
				// for a yielded IEnumerator to run to its end.
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				frame = frameCount;
				resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
				return true;
			}

			internal bool Due ()
			{
				return frameCount > frame && Time.time >= resumeAt;
			}
		}

		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour> ();
		static int frameCount;

		static bool Runs (MonoBehaviour script)
		{
			return script.enabled && script.gameObject.activeInHierarchy;
		}

		// Plays one frame: physics, Start, Update, coroutines, OnGUI, then the frame's Destroy calls.
		public static void Frame (float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody> ())
				if ((body.constraints & RigidbodyConstraints.FreezePosition) == 0)
					body.transform.position += body.velocity * deltaTime;
			MonoBehaviour[] scripts = Object.FindObjectsOfType<MonoBehaviour> ();
			foreach (MonoBehaviour script in scripts)
				if (Runs (script) && started.Add (script))
					script.Call ("Start");
			foreach (MonoBehaviour script in scripts)
				if (Runs (script) && started.Contains (script))
					script.Call ("Update");
			foreach (Coroutine coroutine in coroutines.ToList ())
				if (!coroutine.owner || coroutine.Due () && !coroutine.Advance ())
					coroutines.Remove (coroutine);
			foreach (MonoBehaviour script in scripts)
				if (Runs (script) && started.Contains (script))
					script.Call ("OnGUI");
			foreach (Object obj in Object.pending.ToList ())
				obj.DestroyNow ();
			Object.pending.Clear ();
			Input.lastKeys = new HashSet<KeyCode> (Input.keys);
		}

		// Clears the scene, the clock and the input, as loading a new scene would.
		public static void Reset ()
		{
			foreach (GameObject obj in GameObject.all.ToList ())
				obj.DestroyNow ();
			Object.pending.Clear ();
			coroutines.Clear ();
			started.Clear ();
			Time.time = 0;
			Input.keys.Clear ();
			Input.mouseButtons.Clear ();
			Input.lastKeys.Clear ();
		}
	}
}
