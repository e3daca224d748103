/*
 * Debug helpers: Log and Assert write through Debug, DrawPlane draws a plane with Debug.DrawLine,
 * which shows in the scene view.
 */
using UnityEngine;

public static class DebugUtils
{
	public static void Log (object message)
	{
		Debug.Log (message);
	}

	public static void Assert (bool condition)
	{
		if (!condition)
			Debug.LogError ("Assertion failed");
	}

	/// <summary>
	/// Draws two lines that lie in the plane through point, crossing there, and the normal.
	/// </summary>
	public static void DrawPlane (Vector3 point, Vector3 normal)
	{
		Vector3 side = Vector3.Cross (normal, Mathf.Abs (normal.normalized.y) < 0.9f ? Vector3.up : Vector3.right).normalized;
		Vector3 along = Vector3.Cross (normal, side).normalized;
		Debug.DrawLine (point - side, point + side);
		Debug.DrawLine (point - along, point + along);
		Debug.DrawLine (point, point + normal);
	}
}
