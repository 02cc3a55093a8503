using UnityEngine;

/// <summary>
/// Simple script that can be used to activate or deactivate the target game object on button click.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	/// <summary>
	/// Activates target when state is true and deactivates it when false. With no target it does
	/// nothing.
	/// </summary>
	void OnClick () { if (target != null) NGUITools.SetActive(target, state); }
}
