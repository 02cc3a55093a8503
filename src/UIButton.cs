using UnityEngine;

/// <summary>
/// Another extension of UIButtonColor that allows you to specify a GameObject to select after the OnClick notification has been sent.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIButton : UIButtonColor
{
	/// <summary>
	/// Tint used while the collider is off.
	/// </summary>
	public Color disabledColor = Color.grey;

	/// <summary>
	/// Widget's collider is what's used to determine if the button is enabled and can be clicked.
	/// </summary>

	public bool isEnabled
	{
		get
		{
			// Without a collider the button always reads as disabled.
			Collider col = collider;
			return col && col.enabled;
		}
		set
		{
			Collider col = collider;
			// Without a collider, setting isEnabled does nothing.
			if (!col) return;

			if (col.enabled != value)
			{
				col.enabled = value;
				// The color changes only on a real state change, and it fades rather than jumps.
				UpdateColor(value, false);
			}
		}
	}

	protected override void OnEnable()
	{
		// A disabled button snaps straight to disabledColor instead of fading.
		if (isEnabled) base.OnEnable();
		else UpdateColor(false, true);
	}

	/// <summary>
	/// Hover and press are ignored while disabled, so disabledColor is not overridden.
	/// </summary>
	public override void OnHover (bool isOver)
	{
		if (isEnabled) base.OnHover(isOver);
	}

	public override void OnPress (bool isPressed)
	{
		if (isEnabled) base.OnPress(isPressed);
	}

	public void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		if (tweenTarget)
		{
			// Init runs at most once, guarded by mStarted, before the first color change.
			if (!mStarted)
			{
				mStarted = true;
				Init();
			}

			Color c = shouldBeEnabled ? defaultColor : disabledColor;

			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);
				
			// Jumps straight to the final color and stops the 0.15 s fade.
			if (immediate)
			{
				tc.color = c;
				tc.enabled = false;
			}
		}
	}
}
