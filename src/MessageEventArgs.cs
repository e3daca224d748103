/*
 * Base message carrying a priority and a delay. Subclasses such as the key events add their own
 * data.
 */
using System;

/// <summary>
/// Base EventArgs class for any messages sent via the Messenger, you can extend it to make your own
/// message types. You can also include your own methods in these subclasses for easy accessibility.
/// </summary>
public class MessageEventArgs : EventArgs
{
	/// <summary>
	/// Messages that never set a priority keep MessagePriority.Default. DelayTime starts at 0.
	/// </summary>
	private MessagePriority _priority = MessagePriority.Default;

	/// <summary>
	/// The priority of calling the callback methods.
	/// </summary>
	public MessagePriority Priority
	{
		get { return _priority; }
		set { _priority = value; }
	}

	/// <summary>
	/// The time that must elapse after the message has been sent before the callback methods will be called.
	/// This is automatically initialized by the Messenger once it is sent.
	/// </summary>
	public float DelayTime { get; set; }
}
