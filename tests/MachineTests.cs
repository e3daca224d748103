/*
 * Checks two machines driven by messages. A chipper that receives OnCollisionEnter destroys the
 * touching body and makes the spawner it points to spit shards, while the spawner's clip changes
 * from working to power-down to idle. A music zone fades from the soundtrack to the fire crackle
 * while a Player-tagged collider is inside, and back when it leaves.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MachineTests
{
	public MachineTests ()
	{
		Engine.Reset ();
	}

	[Fact]
	public void ChipperEatsWhatTouchesItAndSpitsShards ()
	{
		// The shard is the template that gets spat, and Shards counts every body named Shard, the
		// template included.
		GameObject shard = new GameObject ("Shard");
		shard.AddComponent<Rigidbody> ();
		GameObject spawner = new GameObject ("Chip spawner");
		AudioSource audio = spawner.AddComponent<AudioSource> ();
		SpitIt spit = spawner.AddComponent<SpitIt> ();
		spit.woodshard = shard;
		spit.shardNumber = 5;
		spit.idleClip = new AudioClip ("Idle", 3);
		spit.workingClip = new AudioClip ("Working", 2);
		spit.powerDownClip = new AudioClip ("Power down", 1);
		spit.rewardSource = new GameObject ("Reward").AddComponent<AudioSource> ();
		GameObject chipper = new GameObject ("Chipper");
		chipper.AddComponent<ChippIt> ().chipSpawner = spawner.transform;
		GameObject piece = new GameObject ("Piece");
		piece.AddComponent<Rigidbody> ().mass = 3;
		// A frame runs before the hit, so both machines have started.
		Engine.Frame (Scene.Step);
		chipper.SendMessage ("OnCollisionEnter", new Collision (piece, Vector3.zero));
		Engine.Frame (Scene.Step);
		Assert.True (piece == null);
		Assert.Same (spit.workingClip, audio.clip);
		// By 1.9 s only the template exists; by 2.1 s, at the end of the 2 s working clip,
		// shardNumber = 5 more are out, 6 in all.
		Scene.RunUntil (1.9f);
		Assert.Equal (1, Shards ());
		Scene.RunUntil (2.1f);
		Assert.Equal (6, Shards ());
		Assert.Same (spit.powerDownClip, audio.clip);
		Assert.True (spit.rewardSource.isPlaying);
		// The 1 s power-down clip is over by 3.1 s, and the idle clip then loops.
		Scene.RunUntil (3.1f);
		Assert.Same (spit.idleClip, audio.clip);
		Assert.True (audio.loop && audio.isPlaying);
	}

	static int Shards ()
	{
		return Object.FindObjectsOfType<Rigidbody> ().Count (b => b.gameObject.name == "Shard");
	}

	[Fact]
	public void MusicFadesToTheFireWhileThePlayerIsInTheZone ()
	{
		GameObject zone = new GameObject ("Fire zone");
		MusicSystem music = zone.AddComponent<MusicSystem> ();
		music.soundTrack = new AudioClip ("Soundtrack", 120);
		music.fireCrackle = new AudioClip ("Fire", 10);
		Collider player = new GameObject ("Player") { tag = "Player" }.AddComponent<CapsuleCollider> ();
		Engine.Frame (Scene.Step);
		Assert.True (music.audio.isPlaying);
		// Only the Player tag counts, so the untagged rock leaves the volume at 1.
		zone.SendMessage ("OnTriggerEnter", new GameObject ("Rock").AddComponent<CapsuleCollider> ());
		Scene.RunUntil (1);
		Assert.Equal (1, music.audio.volume);
		zone.SendMessage ("OnTriggerEnter", player);
		// Entering starts a fade down on the soundtrack; by 16 s the fire crackle plays at full
		// volume.
		Scene.RunUntil (2);
		Assert.True (music.audio.volume < 1);
		Assert.Same (music.soundTrack, music.audio.clip);
		Scene.RunUntil (16);
		Assert.Same (music.fireCrackle, music.audio.clip);
		Assert.Equal (1, music.audio.volume);
		zone.SendMessage ("OnTriggerExit", player);
		// Leaving swaps back to the soundtrack, at full volume by 31 s.
		Scene.RunUntil (31);
		Assert.Same (music.soundTrack, music.audio.clip);
		Assert.Equal (1, music.audio.volume);
		// Leaving before the fade ends still brings the music back to its full volume.
		zone.SendMessage ("OnTriggerEnter", player);
		Scene.RunUntil (33);
		zone.SendMessage ("OnTriggerExit", player);
		Scene.RunUntil (48);
		Assert.Same (music.soundTrack, music.audio.clip);
		Assert.Equal (1, music.audio.volume);
	}
}
