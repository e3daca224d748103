/*
 * When the axe hits a Choppable object, it plays a random chop clip and turns its collider off for
 * a second. If the log's up axis is close to parallel with the axe's right axis, it splits the
 * log's mesh into two clones, gives each clone a mass based on its height, frees the higher piece
 * and destroys the original.
 */
using System;
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(AudioSource))]
public class AxeChop : MonoBehaviour
{
		public AudioClip chopSound1; 	// An audio clip that is played when a collision is detected.
		public AudioClip chopSound2;
		public AudioClip chopSound3;
		public float dotThreshold = 0.8f;

		void Start ()
		{		
		}

		void Update ()
		{	
				
		}

		void OnCollisionEnter (Collision other)
		{	
				// An object is only hit by this axe, if it is on the choppable layer.
				if (other.gameObject.layer == LayerMask.NameToLayer ("Choppable")) {
						// The integer Random.Range excludes its upper bound, so chopsound is 1, 2
						// or 3 and one case always matches.
						int chopsound = UnityEngine.Random.Range (1, 4);
						switch (chopsound) {
						case 1:
								audio.clip = chopSound1;
								break;
						case 2:
								audio.clip = chopSound2;
								break;
						case 3:
								audio.clip = chopSound3;
								break;
						}
				
						audio.loop = false;
						audio.Play ();

						// Turning the collider off for a second stops one swing from counting
						// several hits. DoInSecs turns it back on.
						collider.enabled = false;
						StartCoroutine (DoInSecs (() => {
				
								collider.enabled = true;
                
						}, 1.0f));
		
						DebugUtils.Log (Mathf.Abs (Vector3.Dot (other.transform.up, transform.right)));
						// Both vectors have unit length, so the dot product is the cosine of the
						// angle between them. A threshold of 0.8 passes angles within about 37
						// degrees, and Abs accepts either direction.
						if (Mathf.Abs (Vector3.Dot (other.transform.up, transform.right)) > dotThreshold) {
								MeshFilter otherMeshFilter = other.gameObject.GetComponent<MeshFilter> ();
								MeshSplitter meshSplitter = new MeshSplitter ();
								// Each clone starts with the original's transform and children, so
								// it can take a mesh built in the original's local space.
								GameObject pos = (GameObject)Instantiate (other.gameObject);
								MeshFilter posMeshFilter = pos.GetComponent<MeshFilter> ();
				
								GameObject neg = (GameObject)Instantiate (other.gameObject);
								MeshFilter negMeshFilter = neg.GetComponent<MeshFilter> ();
								meshSplitter.SplitByPlane (otherMeshFilter, other.contacts [0].point, transform.right, ref posMeshFilter, ref negMeshFilter);
				
								// AssignNewMesh has moved each clone to its half's centre, so the
								// higher clone counts as the thrown piece.
								MeshFilter thrown = posMeshFilter.transform.position.y > negMeshFilter.transform.position.y ? posMeshFilter : negMeshFilter;
								MeshFilter left = posMeshFilter.transform.position.y > negMeshFilter.transform.position.y ? negMeshFilter : posMeshFilter;
				
								// Destroy any chips that are left to the cut log.
								foreach (Transform child in left.transform) {
										UnityEngine.Object.Destroy (child.gameObject);
								}
				
								CapsuleCollider thrownCollider = thrown.GetComponent<CapsuleCollider> ();
								CapsuleCollider leftCollider = left.GetComponent<CapsuleCollider> ();
								CapsuleCollider originalCollider = other.gameObject.GetComponent<CapsuleCollider> ();
				
				
								// Update the mass according to the proportional height of the capsule collider top the original one.
								if (thrownCollider) {
										// Heights come from AssignNewMesh. For example, mass 10,
										// original height 2 and piece height 0.5 give a mass of
										// 2.5.
										thrown.rigidbody.mass = other.rigidbody.mass * (thrownCollider.height / originalCollider.height);
								}
								if (leftCollider) {
										left.rigidbody.mass = other.rigidbody.mass * (leftCollider.height / originalCollider.height);
								}
								
								thrown.GetComponent<LogFixer> ().InGround = false; // thrown always goes up wards
								
								if (other.gameObject.GetComponent<LogFixer> ().InGround) // if log isnt done yet
										left.GetComponent<LogFixer> ().InGround = true;
								else
										left.GetComponent<LogFixer> ().InGround = false;
								
								
								
								UnityEngine.Object.Destroy (other.gameObject);
						}
				}
		}
		
		private IEnumerator DoInSecs(Action action, float seconds)
		{
				yield return new WaitForSeconds(seconds);
				action();
		}
}
