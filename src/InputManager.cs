/*
 * Each frame, checks every KeyCode and sends a press or release message to the Messenger for each
 * key that went down or up, while keeping a static count of held keys.
 */
using UnityEngine;

/// <summary>
/// Handles input events via Unity's built-in systems. Translates keypresses and such into signals that can be caught
/// by other objects.
/// </summary>
public class InputManager : MonoBehaviour
{
		private static readonly System.Array KeyCodeValues = System.Enum.GetValues (typeof(KeyCode));
		private static int _numberKeysPressed = 0;

		void Start ()
		{
		}

	void Update() {
		DebugUtils.Assert(_numberKeysPressed >= 0);
		// The count keeps the loop running on the frame the last key is released, when anyKey is
		// already false but GetKeyUp is still true.
		if(!Input.anyKey && _numberKeysPressed == 0) return;
		foreach(KeyCode kcode in KeyCodeValues) {
			if(Input.GetKeyDown(kcode)) {
				Messenger.Instance.SendMessage(new KeyPressedEventArgs(kcode));
				_numberKeysPressed++;
			}
			if(Input.GetKeyUp(kcode)) {
				Messenger.Instance.SendMessage(new KeyReleasedEventArgs(kcode));
				_numberKeysPressed--;
			}
		}
	}		
}
