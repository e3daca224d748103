/*
 * Plays the soundtrack from Start. When a Player-tagged object enters or leaves this trigger,
 * crossfades to the fire crackle or back.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(AudioSource))]
public class MusicSystem : MonoBehaviour
{
		public AudioClip soundTrack;
		public AudioClip fireCrackle;
		private AudioClip changingTo;
		private float originalVolume;
		public float fadeRate = 0.5f;
	
		void Start ()
		{	
				originalVolume = audio.volume;
				audio.clip = soundTrack;
				audio.Play ();
		}
	
		void Update ()
		{
	
		}
	
		void OnTriggerEnter (Collider other)
		{
				if (other.tag == "Player") {
						StartCoroutine (ChangeClip (fireCrackle));
				}
		}
	
		void OnTriggerExit (Collider other)
		{
				if (other.tag == "Player") {
						StartCoroutine (ChangeClip (soundTrack));
				}
		}
	
		IEnumerator ChangeClip (AudioClip clip)
		{		
				// A request for the clip already in progress is ignored. A newer request changes
				// changingTo, which makes the older coroutine quit.
				if (changingTo != clip) {
			
						changingTo = clip;
						while (audio.volume >= 0.05f) {
								if (changingTo != clip) { //exit if we wanted to change back
										yield break;
								}
								// Each frame removes a fixed share of the remaining volume. At
								// fadeRate 0.5 and 60 fps that share is about 0.8%, so fading from
								// 1 to below 0.05 takes about six seconds.
								audio.volume = Mathf.Lerp (audio.volume, 0, fadeRate * Time.deltaTime);
								yield return null;	
						}
						audio.clip = clip;
						audio.Play ();
						while (audio.volume < originalVolume - 0.05f) {
								if (changingTo != clip) { //exit if we wanted to change back
										yield break;
								}
								audio.volume = Mathf.Lerp (audio.volume, originalVolume, fadeRate * Time.deltaTime);
								yield return null;	
						}
						audio.volume = originalVolume;
						changingTo = null;	
				}
		}
}
