/*
 * The message bus. SendMessage keeps a message with the time it was sent; each Update hands every
 * message whose DelayTime has passed to the subscriptions of its type, by descending Priority as
 * the enum ranks them, and in sending order within one priority.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Messenger : MonoBehaviour
{
	private static Messenger _instance;
	private readonly Dictionary<Type, List<Action<MessageEventArgs>>> _subscriptions = new Dictionary<Type, List<Action<MessageEventArgs>>> ();
	private readonly List<KeyValuePair<float, MessageEventArgs>> _messages = new List<KeyValuePair<float, MessageEventArgs>> ();

	/// <summary>
	/// The one Messenger, made on first use on a GameObject of its own so that the engine updates it.
	/// </summary>
	public static Messenger Instance
	{
		get
		{
			if (!_instance)
				_instance = new GameObject ("Messenger").AddComponent<Messenger> ();
			return _instance;
		}
	}

	/// <summary>
	/// A callback for the messages of type T.
	/// </summary>
	public class Subscription<T> where T : MessageEventArgs
	{
		public Subscription (Action<T> callback)
		{
			Callback = callback;
		}

		public Action<T> Callback { get; private set; }
	}

	public void Subscribe<T> (Subscription<T> subscription) where T : MessageEventArgs
	{
		if (!_subscriptions.ContainsKey (typeof(T)))
			_subscriptions [typeof(T)] = new List<Action<MessageEventArgs>> ();
		_subscriptions [typeof(T)].Add (message => subscription.Callback ((T)message));
	}

	public void SendMessage (MessageEventArgs message)
	{
		_messages.Add (new KeyValuePair<float, MessageEventArgs> (Time.time, message));
	}

	void Update ()
	{
		// OrderByDescending is stable, so one priority keeps the sending order.
		var due = _messages.Where (m => Time.time - m.Key >= m.Value.DelayTime).OrderByDescending (m => m.Value.Priority).ToList ();
		_messages.RemoveAll (due.Contains);
		foreach (var message in due) {
			List<Action<MessageEventArgs>> callbacks;
			if (_subscriptions.TryGetValue (message.Value.GetType (), out callbacks))
				foreach (var callback in callbacks.ToList ())
					callback (message.Value);
		}
	}
}
