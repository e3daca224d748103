/*
 * Lets the player pick up a light rigidbody with E, carry it in front of the camera, and throw it
 * with E again. While something is carried, the axe and its AxeChop script are switched off.
 * handsFull and held hold the carry state across frames. Each frame, updateHeld moves the held
 * object, and drop releases it and restores the axe.
 */
using UnityEngine;

public class PickupAction : MonoBehaviour {
	
	public GameObject axe;
	public int maxWeight = 50;
	public int force = 5;
	public float myRange = 2f;
	public LayerMask filter;
	bool handsFull;

	Transform held;
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		// If the held object is destroyed while carried, held becomes null, and drop resets the
		// state and brings the axe back.
		if (handsFull) {
			if(held != null){
				updateHeld ();
			} else{
				drop();
			}
		}
		
		if (Input.GetKeyUp(KeyCode.E)) { 
			if(handsFull){
				drop();
			} else {		
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay (new Vector3 (Camera.main.pixelWidth / 2, Camera.main.pixelHeight / 2, 0));
				if(Physics.Raycast (ray, out hit, myRange,filter)){
					DebugUtils.Log ("Hit something.");
					// Mass must be strictly below maxWeight, so a mass of 50 is rejected at the
					// default. The hit object must also have a LogFixer that is not InGround.
					if(hit.rigidbody.mass < maxWeight && !hit.transform.GetComponent<LogFixer>().InGround){
						DebugUtils.Log ("Hit valid");
						AxeChop chopScript = axe.GetComponent<AxeChop>();				
						chopScript.enabled = false;
						axe.SetActive (false);
						handsFull = true;
						held = hit.transform;					
					}
				}			
			}
		}
	}
	
	void updateHeld(){
		Ray ray = Camera.main.ScreenPointToRay (new Vector3 (Camera.main.pixelWidth/2, Camera.main.pixelHeight / 2, 0));
		// Pins the object myRange units along the screen-centre ray, 2 units by default.
		Vector3 endPt = ray.GetPoint (myRange);
		held.position = endPt;
		held.rigidbody.freezeRotation = true;
	}
	
	void drop(){
		if (held != null) {
			held.rigidbody.freezeRotation = false;		
			// Normalizing makes the throw impulse exactly force in size, 5 by default, along the
			// view direction.
			Vector3 look = Camera.main.ScreenPointToRay (new Vector3 (Camera.main.pixelWidth/2, Camera.main.pixelHeight / 2, 0)).direction.normalized * force;
			held.rigidbody.AddForce (look,ForceMode.Impulse);
			Debug.DrawLine (transform.position, transform.position + look , Color.red, 1000);
		}
		// Runs even when held is null, so the axe is always restored.
		handsFull = false;		
		held = null;
		AxeChop chopScript = axe.GetComponent<AxeChop>();		
		chopScript.enabled = true;
		axe.SetActive (true);
		
	}
}
