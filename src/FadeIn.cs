/*
 * Draws a full-screen texture tinted black, with an alpha that steps toward 0 or 1 at fadeSpeed
 * per second. Start makes it opaque and sets it fading toward transparent.
 */
using UnityEngine;

public class FadeIn : MonoBehaviour
{
		public Texture2D fadeOutTexture;
		public float fadeSpeed = 0.3f;
	
		private int drawDepth = -1000;
		private float alpha = 1.0f;
		private int fadeDir = -1;
	
		private void OnGUI ()
		{
				// Each call moves alpha by fadeSpeed × deltaTime. At 0.3 it takes about 3.3
				// seconds to go from 1 to 0, and Clamp01 holds it at the end.
				alpha += fadeDir * fadeSpeed * Time.deltaTime;
				alpha = Mathf.Clamp01 (alpha);
		
				GUI.color = new Color (0, 0, 0, alpha);
				GUI.depth = drawDepth;
				GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), fadeOutTexture);
		}
	
		private void fadeIn ()
		{
				fadeDir = -1;
		}
	
		private void fadeOut ()
		{
				fadeDir = 1;
		}
	
		private void Start ()
		{
				alpha = 1;
				fadeIn ();
		}
	
		void Update ()
		{
				
		}
}
