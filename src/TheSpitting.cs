/*
 * All three methods have empty bodies, so this component adds no behaviour.
 */
using UnityEngine;

public class TheSpitting : MonoBehaviour 
{
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}

	void spitIt()
	{

	}
}
