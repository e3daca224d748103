/*
 * Checks the Messenger singleton. Subscriptions are typed by their event args, and InputManager
 * turns a held key into one press and one release message that the PlayerController acts on.
 * Delayed messages wait for their DelayTime, and due messages go out in priority order.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MessengerTests
{
	public MessengerTests ()
	{
		Engine.Reset ();
	}

	[Fact]
	public void KeyPressThroughInputManagerReachesPlayerControllerOnce ()
	{
		Scene.Player ();
		new GameObject ("Input").AddComponent<InputManager> ();
		int presses = 0, releases = 0;
		// Counting subscribers sit beside the PlayerController, so the test sees every key message
		// that goes out.
		Messenger.Instance.Subscribe (new Messenger.Subscription<KeyPressedEventArgs> (e => presses++));
		Messenger.Instance.Subscribe (new Messenger.Subscription<KeyReleasedEventArgs> (e => releases++));
		Engine.Frame (Scene.Step);
		// W is held for several frames yet gives a single press, which loops the camera bob;
		// releasing it sets the bob to play once.
		Input.keys.Add (KeyCode.W);
		Scene.RunUntil (0.1f);
		Animation bob = Camera.main.animation;
		Assert.True (bob.IsPlaying ("Bob"));
		Assert.Equal (WrapMode.Loop, bob.wrapMode);
		Input.keys.Remove (KeyCode.W);
		Scene.RunUntil (0.2f);
		Assert.Equal (WrapMode.Once, bob.wrapMode);
		Assert.Equal (1, presses);
		Assert.Equal (1, releases);
	}

	[Fact]
	public void DelayedMessageWaitsForItsDelay ()
	{
		int received = 0;
		Messenger.Instance.Subscribe (new Messenger.Subscription<ExampleEventArgs> (e => received++));
		// DelayTime is in seconds of game time, so delivery falls between 0.9 and 1.1 s.
		Messenger.Instance.SendMessage (new ExampleEventArgs { DelayTime = 1 });
		Scene.RunUntil (0.9f);
		Assert.Equal (0, received);
		Scene.RunUntil (1.1f);
		Assert.Equal (1, received);
	}

	[Fact]
	public void DueMessagesGoOutByPriorityToTheirTypeOnly ()
	{
		List<MessageEventArgs> received = new List<MessageEventArgs> ();
		Messenger.Instance.Subscribe (new Messenger.Subscription<ExampleEventArgs> (received.Add));
		// The key-press subscriber must get none of the example messages.
		Messenger.Instance.Subscribe (new Messenger.Subscription<KeyPressedEventArgs> (received.Add));
		ExampleEventArgs firstLow = new ExampleEventArgs { Priority = MessagePriority.Low };
		ExampleEventArgs high = new ExampleEventArgs { Priority = MessagePriority.High };
		ExampleEventArgs secondLow = new ExampleEventArgs { Priority = MessagePriority.Low };
		ExampleEventArgs unset = new ExampleEventArgs ();
		foreach (ExampleEventArgs message in new[] { firstLow, high, secondLow, unset })
			Messenger.Instance.SendMessage (message);
		Engine.Frame (Scene.Step);
		// An unset priority goes before High, and equal priorities keep their send order.
		Assert.Equal (new MessageEventArgs[] { unset, high, firstLow, secondLow }, received);
	}
}
