// The host's typed commands over the engine stand-in: what a player's touches, keys and the
// engine's clock and physics would do.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
	/// <summary>Registers the scenes and prefabs, then loads the named scene (the title screen when none is
	/// named) and runs its first frames.</summary>
	public static void Start (string scene = "SplashScreen")
	{
		Engine.Reset();
		Scenes.RegisterAll();
		Engine.LoadLevelNow(scene);
		Engine.Run(0.1f);
	}

	public static string Execute (string line)
	{
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return "";
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "tap": return Tap(arg);
			case "key": return Key(arg);
			case "wait": Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); return "";
			case "look": return Look();
			case "drag": return Drag(arg);
			case "contact": return Contact(arg, words.Length > 2 ? words[2] : "");
			case "alert": Etcetera.Answer(arg); Engine.Step(Engine.FrameTime); return "";
			default: return "unknown command: " + words[0];
		}
	}

	/// <summary>A click on the active object of that name, as NGUI sends it: only through an enabled collider.</summary>
	public static string Tap (string name)
	{
		GameObject go = Engine.FindActive(name);
		if (go == null) return "no active object " + name;
		Collider col = go.GetComponent<Collider>();
		if (col == null || !col.enabled) return "not tappable: " + name;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Engine.Step(Engine.FrameTime);
		return "";
	}

	public static string Key (string name)
	{
		if (!Enum.TryParse(name, true, out KeyCode key)) return "unknown key " + name;
		Input.PressKey(key);
		Engine.Step(Engine.FrameTime);
		Engine.Step(Engine.FrameTime);
		return "";
	}

	/// <summary>The scene's name and every active label's text, sprite's name and slider's value.</summary>
	public static string Look ()
	{
		StringBuilder sb = new StringBuilder("scene " + Application.loadedLevelName);
		foreach (GameObject go in Engine.ActiveObjects())
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && label.enabled) sb.Append("\nlabel " + go.name + ": " + label.text);
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null && sprite.enabled) sb.Append("\nsprite " + go.name + ": " + sprite.spriteName);
			UISlider slider = go.GetComponent<UISlider>();
			if (slider != null) sb.Append("\nslider " + go.name + ": " + slider.sliderValue.ToString("0.00"));
		}
		return sb.ToString();
	}

	/// <summary>Drags the panel that holds NAME until NAME is centred, then ends the drag.</summary>
	public static string Drag (string name)
	{
		GameObject go = Engine.FindActive(name);
		if (go == null) return "no active object " + name;
		UIDraggablePanel panel = null;
		for (Transform t = go.transform.parent; t != null && panel == null; t = t.parent) panel = t.GetComponent<UIDraggablePanel>();
		if (panel == null) return "no draggable panel above " + name;
		panel.Drag(panel.center - go.transform.position);
		panel.EndDrag();
		Engine.Step(Engine.FrameTime);
		return "";
	}

	public static string Contact (string a, string b)
	{
		GameObject first = Engine.FindActive(a), second = Engine.FindActive(b);
		if (first == null || second == null) return "no active object " + (first == null ? a : b);
		Engine.Contact(first, second);
		Engine.Step(Engine.FrameTime);
		return "";
	}
}
