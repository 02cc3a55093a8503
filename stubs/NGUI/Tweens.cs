// Stands in for the NGUI UI library's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha,
// TweenColor, TweenRotation): in Update each moves its value from `from` to `to` over `duration`
// seconds of game time, after `delay`, once, looping or ping-ponging, forward or in reverse; a tween
// played once switches itself off at the end. Not NGUI: only the members the game's scripts use.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	/// <summary>False here: tweens run on scaled time, so Time.timeScale = 0 holds them.</summary>
	public bool ignoreTimeScale;
	bool mStarted;
	float mStartTime, mFactor, mDirection = 1f;

	void Update ()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		if (!mStarted) { mStarted = true; mStartTime = time + delay; }
		if (time < mStartTime) return;
		mFactor += (duration > 0f ? 1f / duration : 1000f) * mDirection * delta;
		if (style == Style.Loop && mFactor > 1f) mFactor -= (float)Math.Floor(mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 1f - (mFactor - (float)Math.Floor(mFactor)) : -mFactor - (float)Math.Floor(-mFactor);
			mDirection = -mDirection;
		}
		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor);
			enabled = false;
		}
		else Sample(mFactor);
	}

	protected void Sample (float factor)
	{
		float v = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) v = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - v));
		else if (method == Method.EaseOut) v = Mathf.Sin(0.5f * Mathf.PI * v);
		else if (method == Method.EaseInOut) v -= Mathf.Sin(v * 2f * Mathf.PI) / (2f * Mathf.PI);
		OnUpdate(v);
	}

	protected abstract void OnUpdate (float factor);

	/// <summary>Plays forward (true) or back towards `from` (false), from where the tween stands.</summary>
	public void Play (bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
		Update();
	}

	/// <summary>Back to the start of the current direction; the delay counts again.</summary>
	public void Reset ()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	/// <summary>Adds or reuses the tween on the object and starts it once, forward, from the start.</summary>
	protected static T Begin<T> (GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}

	protected void FinishAtOnce () { if (duration <= 0f) { Sample(1f); enabled = false; } }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate (float f) { transform.localPosition = from * (1f - f) + to * f; }

	public static TweenPosition Begin (GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		comp.FinishAtOnce();
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void OnUpdate (float f) { transform.localScale = from * (1f - f) + to * f; }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate (float f) { transform.localEulerAngles = from * (1f - f) + to * f; }
}

/// <summary>Fades the widget on its object, or, with none there, every widget beneath (as a panel would).</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	protected override void OnUpdate (float f)
	{
		UIWidget own = GetComponent<UIWidget>();
		foreach (UIWidget w in own != null ? new[] { own } : GetComponentsInChildren<UIWidget>(true)) w.alpha = from + (to - from) * f;
	}
}

/// <summary>Tints the widget on its object, or the first one beneath.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;

	UIWidget Widget { get { return GetComponent<UIWidget>() ?? GetComponentInChildren<UIWidget>(); } }

	public Color color
	{
		get { UIWidget w = Widget; return w != null ? w.color : Color.white; }
		set { UIWidget w = Widget; if (w != null) w.color = value; }
	}

	protected override void OnUpdate (float f) { color = Color.Lerp(from, to, f); }

	public static TweenColor Begin (GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		comp.FinishAtOnce();
		return comp;
	}
}
