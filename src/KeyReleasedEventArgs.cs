/*
 * Message built by InputManager for each key that comes up. Its priority and delay come from the
 * MessageEventArgs defaults.
 */
using UnityEngine;

/// <summary>
/// Class to hold data about a key being released, accessible from within the callback.
/// </summary>
public class KeyReleasedEventArgs : MessageEventArgs
{
	/// <summary>
	/// Create a new instance and specify the key that was released.
	/// </summary>
	/// <param name="keyCodeValue">The value of the released key.</param>
	public KeyReleasedEventArgs(KeyCode keyCodeValue)
	{
		KeyCode = keyCodeValue;
	}
	
	/// <summary>
	/// The key that was released.
	/// </summary>
	public KeyCode KeyCode { get; set; }
}
