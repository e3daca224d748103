/*
 * Loops an idle sound from Start. SpitChips runs a coroutine that plays the working clip and waits
 * for its length. It then spawns shardNumber shards pushed forward, plays the power-down clip and
 * the reward sound, and finally returns to the idle loop.
 */
using UnityEngine;
using System.Collections;

public class SpitIt : MonoBehaviour 
{
	public GameObject woodshard;
	public int speed = 10;
	public int shardNumber = 150;
	public AudioClip idleClip;
	public AudioClip workingClip;
	public AudioClip powerDownClip;
	public AudioSource rewardSource;


	void Start () 
	{
		audio.loop = true;
		audio.clip = idleClip;
		audio.Play();

	}
	
	void Update () 
	{
	
	}

	public void SpitChips(float mass)
	{
		// Each call starts its own coroutine, so repeated calls overlap and compete for the same
		// AudioSource.
		StartCoroutine(SpitChipsDelayed(mass));
	}

	IEnumerator SpitChipsDelayed(float mass)
	{
		audio.clip = workingClip;
		audio.Play();
		yield return new WaitForSeconds(workingClip.length);

		var amount = (int)mass;
		for(var i = 0; i < shardNumber; i++)
		{
			GameObject shard = Instantiate (woodshard, transform.position, Random.rotation) as GameObject;
			// Random.value lies in [0,1], so each shard gets a forward force between 0 and speed,
			// 10 by default.
			shard.rigidbody.AddForce(transform.forward * speed * Random.value);
		}

		audio.clip = powerDownClip;
		audio.Play();
		rewardSource.Play();
		yield return new WaitForSeconds(powerDownClip.length);

		audio.loop = true;
		audio.clip = idleClip;
		audio.Play();

	}
}
