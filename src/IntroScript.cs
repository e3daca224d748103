/*
 * Hides and disables the axe, starts this object's audio after half a second, and then restores
 * the axe 27.6 seconds after that.
 */
using System.Collections;
using UnityEngine;

public class IntroScript : MonoBehaviour
{
		public GameObject axe;
	
		void Start ()
		{		
				StartCoroutine (Intro ());
		}
	
		void Update ()
		{	}
	
		IEnumerator Intro ()
		{
				AxeChop chop = axe.GetComponent<AxeChop> ();
				chop.enabled = false;
				axe.SetActive (false);

				yield return new WaitForSeconds (0.5f);
		
				audio.Play ();
		
				yield return new WaitForSeconds (27.6f);

				chop.enabled = true;
				axe.SetActive (true);

				yield break;
		}
}
