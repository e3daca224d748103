/*
 * Message built by InputManager for each key that goes down. Its priority and delay come from the
 * MessageEventArgs defaults.
 */
using UnityEngine;

/// <summary>
/// A class to hold data about a key being pressed.
/// </summary>
public class KeyPressedEventArgs : MessageEventArgs
{
	/// <summary>
	/// Create a new instance and specify the keycode that was pressed.
	/// </summary>
	/// <param name="keyCodeValue">The pressed key's keycode.</param>
	public KeyPressedEventArgs(KeyCode keyCodeValue)
	{
		KeyCode = keyCodeValue;
	}
	
	/// <summary>
	/// The key that was pressed.
	/// </summary>
	public KeyCode KeyCode { get; set; }
}
