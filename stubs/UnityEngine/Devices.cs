/*
 * A stand-in for the Unity engine, not the engine: input, sound, animation, the GUI and the log as
 * plain stand-ins. The host sets the keys and buttons held in each frame; sound, animation and
 * drawing only record what they are asked to do.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		A,
		D,
		E,
		S,
		W,
	}

	public static class Input
	{
		// Held in this frame; set by the host.
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		public static readonly HashSet<int> mouseButtons = new HashSet<int> ();
		internal static HashSet<KeyCode> lastKeys = new HashSet<KeyCode> ();

		public static bool anyKey {
			get { return keys.Count + mouseButtons.Count > 0; }
		}

		public static bool GetKey (KeyCode key)
		{
			return keys.Contains (key);
		}

		public static bool GetKeyDown (KeyCode key)
		{
			return keys.Contains (key) && !lastKeys.Contains (key);
		}

		public static bool GetKeyUp (KeyCode key)
		{
			return !keys.Contains (key) && lastKeys.Contains (key);
		}

		public static bool GetMouseButton (int button)
		{
			return mouseButtons.Contains (button);
		}
	}

	// A placeholder clip: a name and a length, no sound.
	public class AudioClip : Object
	{
		public readonly float length;

		public AudioClip (string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;

		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
		}
	}

	public class AnimationClip : Object
	{
	}

	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip> ();
		string playing;
		public WrapMode wrapMode;

		public void AddClip (AnimationClip clip, string newName)
		{
			clips [newName] = clip;
		}

		public bool Play (string animation)
		{
			bool known = clips.ContainsKey (animation);
			if (known)
				playing = animation;
			return known;
		}

		public bool IsPlaying (string name)
		{
			return playing == name;
		}
	}

	// A blank texture: the stand-in has no pixels to hold.
	public class Texture2D : Object
	{
		public Texture2D (int width, int height)
		{
		}
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	// Drawing is the renderer's; the stand-in keeps what was set and draws nothing.
	public static class GUI
	{
		public static Color color = new Color (1, 1, 1, 1);
		public static int depth;

		public static void DrawTexture (Rect position, Texture2D image)
		{
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogError (object message)
		{
			Console.Error.WriteLine (message);
		}

		// Lines show in the editor's scene view only; the stand-in draws nothing.
		public static void DrawLine (Vector3 start, Vector3 end, Color color = default(Color), float duration = 0)
		{
		}
	}
}
