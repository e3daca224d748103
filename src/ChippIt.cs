/*
 * On any collision, destroys the other object and passes its rigidbody mass to SpitChips on
 * chipSpawner's SpitIt.
 */
using System;
using UnityEngine;

public class ChippIt : MonoBehaviour
{
		public Transform chipSpawner;
	
		// Use this for initialization
		void Start ()
		{	
		}
	
		// Update is called once per frame
		void Update ()
		{	
		}

		void OnCollisionEnter (Collision collision)
		{
				UnityEngine.Object.Destroy (collision.gameObject);
				chipSpawner.GetComponent<SpitIt> ().SpitChips (collision.rigidbody.mass);
		}
	
}
