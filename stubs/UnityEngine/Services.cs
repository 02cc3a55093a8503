// Stand-in for the Unity engine's services and value types the game's scripts use: Application,
// Resources, PlayerPrefs (kept in a file in the data folder), WWW on file paths, Input keys, Time,
// Screen, Debug, Random, yield instructions, attributes, colliders and rigidbodies, audio sources,
// vectors, quaternions and colours. Not Unity: plain .NET code with only the called members.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string dataPath;

		/// <summary>The data folder: GAME_DATA_DIR, else ./data; tests and the host may set it.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null) dataPath = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "data");
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}

		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		/// <summary>The game's target; its Android plug-in calls reach their stand-ins.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>Reachable unless GAME_OFFLINE=1; tests may set it.</summary>
		public static NetworkReachability internetReachability =
			Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string loadedLevelName { get { return Engine.LoadedLevel; } }

		public static void Quit () { Engine.QuitRequested = true; }

		public static void LoadLevel (string name) { Engine.RequestLevel(name); }

		public static AsyncOperation LoadLevelAsync (string name) { return Engine.RequestLevel(name); }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone;
		/// <summary>
		/// Only 0 or 1 here, since the load finishes in one jump at the end of a Step; Unity's
		/// progress rises in steps while loading.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public static class Resources
	{
		internal static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load (string path) { return Engine.LoadAsset(path, null); }
		public static Object Load (string path, Type type) { return Engine.LoadAsset(path, type); }
		public static T Load<T> (string path) where T : Object { return Engine.LoadAsset(path, typeof(T)) as T; }
		/// <summary>
		/// Frees nothing and is done at once, while Unity unloads the assets that are no longer
		/// referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets () { return new AsyncOperation { isDone = true }; }
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; private set; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		/// <summary>A text resource: Resources/PATH with .txt, .xml, .bytes or .json.</summary>
		internal static TextAsset FromResources (string path)
		{
			foreach (string ext in new[] { ".txt", ".xml", ".bytes", ".json" })
			{
				string file = Path.Combine(Resources.Folder, path + ext);
				if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
			}
			return null;
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture { }

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				string file = FilePath;
				if (values == null || loadedFrom != file)
				{
					values = new Dictionary<string, string>();
					loadedFrom = file;
					if (File.Exists(file))
						foreach (string line in File.ReadAllLines(file))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
						}
				}
				return values;
			}
		}

		/// <summary>
		/// Every Set rewrites the whole file at once, whereas Unity keeps changes in memory until
		/// Save or quit.
		/// </summary>
		static void Set (string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static void Save ()
		{
			File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
		}

		public static bool HasKey (string key) { return Values.ContainsKey(key); }
		public static void DeleteKey (string key) { if (Values.Remove(key)) Save(); }
		public static void SetInt (string key, int value) { Set(key, value.ToString()); }
		public static void SetString (string key, string value) { Set(key, value ?? ""); }
		public static int GetInt (string key) { return GetInt(key, 0); }
		/// <summary>
		/// Values are kept as untyped text, so GetInt parses a string that SetString stored, and
		/// GetString returns an int's digits; Unity keeps the types apart and gives the default on
		/// a mismatch.
		/// </summary>
		public static int GetInt (string key, int defaultValue) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static string GetString (string key) { return GetString(key, ""); }
		public static string GetString (string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
	}

	/// <summary>Reads a file path (or file:// URL) at once; nothing else is fetched.</summary>
	public class WWW : YieldInstruction
	{
		public readonly string url;
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		/// <summary>
		/// Always true because the constructor reads the file synchronously. Unity's WWW downloads
		/// asynchronously and fetches http URLs; here such a URL fails the file read, so error
		/// holds the exception message and bytes is empty.
		/// </summary>
		public bool isDone { get { return true; } }
		public string text { get { return bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes); } }

		public WWW (string url)
		{
			this.url = url;
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			try { bytes = File.ReadAllBytes(path); }
			catch (Exception e) { error = e.Message; bytes = new byte[0]; }
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow, DownArrow, RightArrow, LeftArrow,
	}

	/// <summary>Keys the host presses: down on the next frame, up on the frame after.</summary>
	public static class Input
	{
		static readonly Queue<KeyCode> queued = new Queue<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		public static void PressKey (KeyCode key) { queued.Enqueue(key); }

		internal static void BeginFrame ()
		{
			up.Clear();
			foreach (KeyCode k in down) { held.Remove(k); up.Add(k); }
			down.Clear();
			if (queued.Count > 0) { KeyCode k = queued.Dequeue(); down.Add(k); held.Add(k); }
		}

		internal static void ResetKeys () { queued.Clear(); down.Clear(); held.Clear(); up.Clear(); }

		public static bool GetKeyDown (KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp (KeyCode key) { return up.Contains(key); }
		public static bool GetKeyDown (string name) { return down.Contains(Parse(name)); }

		static KeyCode Parse (string name)
		{
			if (name == "enter") return KeyCode.KeypadEnter;
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			return Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance (float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
		}

		internal static void ResetClock () { timeScale = 1f; time = 0; deltaTime = 0; realtimeSinceStartup = 0; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 unless a caller sets them; Unity's width and height are read-only
		/// properties giving the real screen or window size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Debug
	{
		/// <summary>Script logs go to standard error only when GAME_LOG=1, as a player log would hold them.</summary>
		public static bool Verbose = Environment.GetEnvironmentVariable("GAME_LOG") == "1";

		public static void Log (object message) { if (Verbose) Console.Error.WriteLine(message); }
		public static void LogError (object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		/// <summary>An int from min up to, not including, max (min when max is not above it).</summary>
		public static int Range (int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>
		/// Never returns max, since NextDouble stays below 1, while Unity's float Range includes
		/// both ends.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu (string menuName) { } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent (Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent (Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
	}

	public class Collision
	{
		public Collision (GameObject other) { gameObject = other; }
		public GameObject gameObject { get; private set; }
		public Transform transform { get { return gameObject.transform; } }
		public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
	}

	public class AudioClip : Object { }

	/// <summary>Keeps what it plays; no sound is made.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop even for a clip that does not loop, while Unity clears
		/// it when the clip ends.
		/// </summary>
		public void Play () { isPlaying = clip != null; }
		public void Stop () { isPlaying = false; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }
		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public override string ToString () { return "(" + x + ", " + y + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y) { this.x = x; this.y = y; z = 0; }
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals (object o) { return o is Vector3 v && this == v; }
		public override int GetHashCode () { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public override string ToString () { return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ", " + z.ToString("0.0") + ")"; }
	}

	/// <summary>Keeps Euler angles only; no rotation maths is needed by the scripts.</summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity { get { return new Quaternion(); } }
		public static Quaternion Euler (Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
		public static Quaternion Euler (float x, float y, float z) { return Euler(new Vector3(x, y, z)); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b) : this(r, g, b, 1f) { }
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color gray { get { return grey; } }
		public static Color red { get { return new Color(1, 0, 0); } }
		/// <summary>
		/// t is not clamped here, so t = 2 from black to white gives (2, 2, 2, 1); Unity's
		/// Color.Lerp clamps t to the range 0 to 1.
		/// </summary>
		public static Color Lerp (Color x, Color y, float t) { return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t); }
		public static bool operator == (Color x, Color y) { return Math.Abs(x.r - y.r) < 1e-4 && Math.Abs(x.g - y.g) < 1e-4 && Math.Abs(x.b - y.b) < 1e-4 && Math.Abs(x.a - y.a) < 1e-4; }
		public static bool operator != (Color x, Color y) { return !(x == y); }
		public override bool Equals (object o) { return o is Color c && this == c; }
		public override int GetHashCode () { return r.GetHashCode() ^ g.GetHashCode() << 2 ^ b.GetHashCode() >> 2; }
		public override string ToString () { return "RGBA(" + r.ToString("0.00") + ", " + g.ToString("0.00") + ", " + b.ToString("0.00") + ", " + a.ToString("0.00") + ")"; }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Clamp01 (float f) { return f < 0 ? 0 : f > 1 ? 1 : f; }
		public static float Sin (float f) { return (float)Math.Sin(f); }
	}
}
