/*
 * Each frame this moves the rigidbody halfway toward otherTransform's pose, so a 1 m gap shrinks
 * to 0.5 and then 0.25. Holding the left mouse button adds 0.5 upward and a 70° roll about the
 * target's forward axis.
 */
using UnityEngine;

public class BindTo : MonoBehaviour
{
		public Transform otherTransform;
		public Vector3 angledPosition = new Vector3 (0, 0.5f, 0);
		public Quaternion angledRotation = Quaternion.AngleAxis (70, Vector3.forward);
		
		
		
		void Start ()
		{
		}

		void Update ()
		{
				Vector3 pos = otherTransform.position;
				Quaternion rot = otherTransform.rotation;
				if (Input.GetMouseButton (0)) {
						pos += angledPosition;
						rot *= angledRotation;
				}

				rigidbody.MoveRotation (Quaternion.Lerp (transform.rotation, rot, 0.5f));
				rigidbody.MovePosition (Vector3.Lerp (transform.position, pos, 0.5f));
		}
}
