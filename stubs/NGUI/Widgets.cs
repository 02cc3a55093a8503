// Stands in for the NGUI UI library's widgets: labels hold their text and colour, sprites their atlas,
// sprite name and fill, textures their texture, sliders their value; a sprite animation steps through
// the frames its atlas lists under a name prefix; atlases and fonts are placeholders; an anchor keeps its
// offset. Not NGUI: nothing is drawn, only the members the game's scripts use.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;

	public float alpha { get { return color.a; } set { color.a = value; } }

	/// <summary>Would size the widget to its art; there is no art, so sizes stay as they are.</summary>
	public void MakePixelPerfect () { }
}

public class UILabel : UIWidget
{
	public string text = "";
	public UIFont font;
	public int lineWidth;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	public bool invert;
	float mFill = 1f;

	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

/// <summary>Art: a blank placeholder. It lists the sprites it holds (none unless the host names some).</summary>
public class UIAtlas : MonoBehaviour
{
	public List<string> spriteNames = new List<string>();
}

public class UIFont : MonoBehaviour { }

/// <summary>Keeps its offset; nothing is laid out against the screen.</summary>
public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}

/// <summary>Steps the sprite through its atlas's sprites that start with namePrefix, in name order.</summary>
[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;
	UISprite mSprite;
	UIAtlas mAtlas;
	string mPrefix;
	readonly List<string> mFrames = new List<string>();
	float mDelta;
	int mIndex;
	bool mActive = true;

	List<string> Frames ()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		if (mSprite.atlas != mAtlas || namePrefix != mPrefix)
		{
			mAtlas = mSprite.atlas;
			mPrefix = namePrefix;
			mFrames.Clear();
			if (mAtlas != null) foreach (string s in mAtlas.spriteNames) if (s.StartsWith(mPrefix ?? "")) mFrames.Add(s);
			mFrames.Sort(string.CompareOrdinal);
		}
		return mFrames;
	}

	void Update ()
	{
		List<string> frames = Frames();
		if (!mActive || frames.Count < 2 || framesPerSecond <= 0) return;
		mDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		if (mDelta < rate) return;
		mDelta -= rate;
		if (++mIndex >= frames.Count) { mIndex = 0; mActive = loop; }
		if (mActive) mSprite.spriteName = frames[mIndex];
	}

	/// <summary>Plays again from the first frame.</summary>
	public void Reset ()
	{
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
		List<string> frames = Frames();
		if (frames.Count > 0) mSprite.spriteName = frames[0];
	}
}
