/*
 * Freezes the log's rigidbody position and rotation while InGround is true and clears all
 * constraints when it is set false. Awake applies the default state of true.
 */
using UnityEngine;

public class LogFixer : MonoBehaviour
{
		bool inGround = true;
	
		public bool InGround {
				get { return this.inGround; }
				set {
						inGround = value;
						rigidbody.constraints = inGround ? RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePosition : 0;						
				}
		}
	
		void Awake ()
		{
				if (inGround)
						rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePosition;
		}
	
		void Update ()
		{
	
		}
}
