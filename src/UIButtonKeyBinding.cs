using UnityEngine;

/// <summary>
/// Key binding is able to simulate a button OnPress event when the specified key gets pressed,
/// and an OnClick event when the key gets released (if the press was based on this key).
/// </summary>

[AddComponentMenu("Game/UI/Button Key Binding")]
public class UIButtonKeyBinding : MonoBehaviour
{
	/// <summary>
	/// Key binding to use to activate the button's onClick event.
	/// </summary>

	public KeyCode keyCode;

	void Update ()
	{
		// Skipped while a text input has focus, so typing the key does not press the button.
		if (!UICamera.inputHasFocus && keyCode != KeyCode.None)
		{
			if (Input.GetKeyDown(keyCode))
			{
				SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			}

			if (Input.GetKeyUp(keyCode))
			{
				// On release, OnPress(false) is sent before OnClick, the same order as a pointer
				// click. Nothing is sent if no receiver exists.
				SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
