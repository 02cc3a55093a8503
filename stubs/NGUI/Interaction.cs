// Stands in for the NGUI UI library's input and layout parts: the event listener that turns the
// OnClick the host sends into its delegate, button colour and image swaps on press and hover, the popup
// list, the grid that lays out its children, the draggable panel and the centring on its nearest child,
// the localization singleton, UICamera's focus flag and NGUITools.SetActive.
// Not NGUI: nothing is drawn or touched; only the members the game's scripts and the host's scenes use.
using System.Collections.Generic;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate (GameObject go);
	public VoidDelegate onClick;

	void OnClick () { if (onClick != null) onClick(gameObject); }

	public static UIEventListener Get (GameObject go)
	{
		return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
	}
}

/// <summary>Fades the target widget's colour on hover and press, back to its own colour after.</summary>
public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
	public Color pressed = Color.grey;
	public float duration = 0.2f;
	protected Color mColor;
	protected bool mStarted;
	bool mHighlighted;

	public Color defaultColor { get { Start(); return mColor; } set { Start(); mColor = value; } }

	void Start () { if (!mStarted) { mStarted = true; Init(); } }

	/// <summary>Takes the target's colour as the default; a target without a widget is dropped.</summary>
	protected void Init ()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
		if (widget != null) mColor = widget.color;
		else tweenTarget = null;
	}

	protected virtual void OnEnable () { if (mStarted && mHighlighted) OnHover(false); }

	void OnDisable ()
	{
		TweenColor tc = mStarted && tweenTarget != null ? tweenTarget.GetComponent<TweenColor>() : null;
		if (tc != null) { tc.color = mColor; tc.enabled = false; }
	}

	public virtual void OnHover (bool isOver)
	{
		if (!enabled) return;
		Start();
		if (tweenTarget != null) TweenColor.Begin(tweenTarget, duration, isOver ? hover : mColor);
		mHighlighted = isOver;
	}

	public virtual void OnPress (bool isPressed)
	{
		if (!enabled) return;
		Start();
		if (tweenTarget != null) TweenColor.Begin(tweenTarget, duration, isPressed ? pressed : mHighlighted ? hover : mColor);
	}
}

/// <summary>Its press-and-release scale bump leaves nothing behind; it keeps only its enabled switch.</summary>
public class UIButtonScale : MonoBehaviour { }

/// <summary>Shows the normal, hover or pressed sprite name on its target sprite.</summary>
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite, hoverSprite, pressedSprite;

	void Show (string name)
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
		if (target != null && !string.IsNullOrEmpty(name)) target.spriteName = name;
	}

	void OnEnable () { Show(normalSprite); }
	void OnHover (bool isOver) { Show(isOver ? hoverSprite : normalSprite); }
	void OnPress (bool isPressed) { Show(isPressed ? pressedSprite : normalSprite); }
}

/// <summary>Shows its selection on its label. A click opens the list, one tappable child per item, named
/// and labelled after it; a tap on an item sets the selection, which sends functionName to eventReceiver
/// with the picked item, and closes the list. A second click on the popup closes it too.</summary>
public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public UILabel textLabel;
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	string mSelected;
	GameObject mChild;

	public string selection
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			mSelected = value;
			if (textLabel != null) textLabel.text = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mSelected, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnClick ()
	{
		if (mChild != null) { Close(); return; }
		mChild = new GameObject("Drop-down List");
		mChild.transform.parent = transform;
		foreach (string item in items)
		{
			GameObject go = new GameObject(item);
			go.transform.parent = mChild.transform;
			go.AddComponent<BoxCollider>();
			go.AddComponent<UILabel>().text = item;
			UIEventListener.Get(go).onClick = (picked) => { selection = picked.name; Close(); };
		}
	}

	void Close () { Destroy(mChild); mChild = null; }
}

public class UICamera : MonoBehaviour
{
	/// <summary>True while a text input has the keyboard.</summary>
	public static bool inputHasFocus;
}

public static class NGUITools
{
	public static void SetActive (GameObject go, bool state) { go.SetActive(state); }
}

/// <summary>Lays out its active children in cells, by name when sorted, at Start and when repositionNow is set.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;
	public bool sorted;
	bool mStarted;

	void Start () { mStarted = true; Reposition(); }

	void Update () { if (repositionNow) { repositionNow = false; Reposition(); } }

	public void Reposition ()
	{
		if (!mStarted) { repositionNow = true; return; }
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform) if (t.gameObject.activeSelf) list.Add(t);
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

/// <summary>
/// A scrolling view: dragging moves the panel (and so its children); its view centre stays where the
/// panel's origin was when it woke. The host drags with Drag and lets go with EndDrag.
/// </summary>
public class UIDraggablePanel : MonoBehaviour
{
	public delegate void OnDragFinished ();
	public OnDragFinished onDragFinished;
	[System.NonSerialized] Vector3 mHome;

	void Awake () { mHome = transform.localPosition; }

	/// <summary>The view centre in world space.</summary>
	public Vector3 center
	{
		get { Transform p = transform.parent; return p == null ? mHome : p.position + Vector3.Scale(mHome, p.lossyScale); }
	}

	/// <summary>Moves the panel by a world-space offset.</summary>
	public void Drag (Vector3 delta) { transform.position = transform.position + delta; }

	public void EndDrag () { if (onDragFinished != null) onDragFinished(); }
}

/// <summary>On its grid: Recenter moves the panel above so the child nearest the view centre sits on it.</summary>
public class UICenterOnChild : MonoBehaviour
{
	GameObject mCentered;

	public GameObject centeredObject { get { return mCentered; } }

	public void Recenter ()
	{
		UIDraggablePanel drag = null;
		for (Transform t = transform; t != null && drag == null; t = t.parent) drag = t.GetComponent<UIDraggablePanel>();
		if (drag == null) return;
		Vector3 center = drag.center;
		Transform closest = null;
		float min = float.MaxValue;
		foreach (Transform t in transform)
		{
			float d = (t.position - center).magnitude;
			if (t.gameObject.activeSelf && d < min) { min = d; closest = t; }
		}
		mCentered = closest != null ? closest.gameObject : null;
		if (closest != null) drag.Drag(new Vector3(center.x - closest.position.x, center.y - closest.position.y, 0f));
	}
}

/// <summary>
/// The language singleton: languages are text assets; choosing one loads its "key = value" lines,
/// from the list or else from Resources, and keeps the choice in PlayerPrefs under "Language".
/// </summary>
public class Localization : MonoBehaviour
{
	static Localization mInstance;
	public string startingLanguage = "English";
	public TextAsset[] languages;
	readonly Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	string mLanguage;

	public static Localization instance
	{
		get
		{
			if (mInstance == null) mInstance = FindObjectOfType<Localization>();
			if (mInstance == null)
			{
				GameObject go = new GameObject("_Localization");
				DontDestroyOnLoad(go);
				mInstance = go.AddComponent<Localization>();
			}
			return mInstance;
		}
	}

	void Awake ()
	{
		if (mInstance != null && mInstance != this) { Destroy(gameObject); return; }
		mInstance = this;
		DontDestroyOnLoad(gameObject);
		currentLanguage = PlayerPrefs.GetString("Language", startingLanguage);
		if (mLanguage == null && languages != null && languages.Length > 0 && languages[0] != null) currentLanguage = languages[0].name;
	}

	void OnDestroy () { if (mInstance == this) mInstance = null; }

	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (mLanguage == value) return;
			TextAsset asset = null;
			if (languages != null) foreach (TextAsset a in languages) if (a != null && a.name == value) asset = a;
			if (asset == null && !string.IsNullOrEmpty(value)) asset = Resources.Load(value, typeof(TextAsset)) as TextAsset;
			mDictionary.Clear();
			mLanguage = asset != null ? asset.name : null;
			if (asset == null) { PlayerPrefs.DeleteKey("Language"); return; }
			PlayerPrefs.SetString("Language", mLanguage);
			foreach (string line in asset.text.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq > 0) mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
		}
	}

	/// <summary>The current language's text for the key, or the key itself.</summary>
	public string Get (string key) { string v; return mDictionary.TryGetValue(key, out v) ? v : key; }
}
