// Stand-in for the Unity engine's player loop: Awake/OnEnable/Start/Update/LateUpdate, coroutines
// (WaitForSeconds in scaled time), Invoke, deferred Destroy, scene loading by name from the scene
// builders that the host registers, prefabs the host registers for Resources.Load, and the
// physics contacts the host delivers. Not Unity: a plain loop driven by the host (example/).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public Coroutine handle;
			public object wait;
			public float until;
			public int lastFrame;
		}

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
		}

		static readonly List<GameObject> live = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly List<Component> pending = new List<Component>();
		static int building;
		static string nextLevel;
		static AsyncOperation nextLevelOperation;

		/// <summary>Errors that scripts threw; the loop goes on, as Unity's does.</summary>
		public static readonly List<string> Errors = new List<string>();
		public static bool QuitRequested;
		public static string LoadedLevel = "";
		public const float FrameTime = 1f / 30f;

		public static void RegisterScene (string name, Action build) { scenes[name] = build; }
		public static void RegisterPrefab (string path, Func<GameObject> build) { prefabs[path] = build; }

		internal static IEnumerable<GameObject> AllLive () { return live.Where(g => !g.destroyed).ToList(); }

		/// <summary>The active object of that name that was made last, or null. "Parent/Name" also names its parents.</summary>
		public static GameObject FindActive (string name)
		{
			string[] path = name.Split('/');
			return AllLive().LastOrDefault(g => g.activeInHierarchy && Named(g.transform, path, path.Length - 1));
		}

		static bool Named (Transform t, string[] path, int i) { return i < 0 || (t != null && t.name == path[i] && Named(t.parent, path, i - 1)); }

		public static IEnumerable<GameObject> ActiveObjects () { return AllLive().Where(g => g.activeInHierarchy); }

		internal static void Register (GameObject go)
		{
			live.Add(go);
		}

		/// <summary>Builds scene or prefab objects: Awake and OnEnable wait until the outermost build ends.</summary>
		public static T Build<T> (Func<T> build)
		{
			building++;
			T result;
			try { result = build(); }
			finally { building--; }
			if (building == 0) WakePending();
			return result;
		}

		static void WakePending ()
		{
			List<Component> list = pending.ToList();
			pending.Clear();
			foreach (Component c in list)
			{
				if (c.destroyed || c.gameObject.isAsset || !c.gameObject.activeInHierarchy) continue;
				Wake(c);
			}
		}

		static void Wake (Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				if (c is MonoBehaviour) CallMethod(c, "Awake", null);
			}
			if (!c.destroyed && c is MonoBehaviour mb && mb.enabled && mb.gameObject.activeInHierarchy) CallMethod(c, "OnEnable", null);
		}

		internal static void ComponentAdded (Component c)
		{
			if (building > 0) { pending.Add(c); return; }
			if (!c.gameObject.isAsset && c.gameObject.activeInHierarchy) Wake(c);
		}

		static IEnumerable<GameObject> ActiveSubtree (GameObject root)
		{
			yield return root;
			foreach (Transform c in root.transform.children.ToArray())
				if (c.gameObject.activeSelfValue) foreach (GameObject g in ActiveSubtree(c.gameObject)) yield return g;
		}

		internal static void ActiveChanged (GameObject go, bool now)
		{
			if (building > 0 || go.isAsset) return;
			foreach (GameObject g in ActiveSubtree(go).ToList())
				foreach (Component c in g.components.ToArray())
				{
					if (c.destroyed || !(c is MonoBehaviour mb)) continue;
					if (now) Wake(c);
					else
					{
						if (c.awoken && mb.enabled) CallMethod(c, "OnDisable", null);
						routines.RemoveAll(r => r.owner == c);
					}
				}
		}

		internal static void EnabledChanged (Behaviour b)
		{
			if (building > 0 || b.gameObject.isAsset || !b.awoken || !b.gameObject.activeInHierarchy || !(b is MonoBehaviour)) return;
			CallMethod(b, b.enabled ? "OnEnable" : "OnDisable", null);
		}

		internal static void Reparented (GameObject go, bool wasActive)
		{
			if (building > 0 || go.isAsset) return;
			bool now = go.activeInHierarchy;
			if (now != wasActive) ActiveChanged(go, now);
		}

		// ---- methods called by name ----

		internal static MethodInfo FindMethod (Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			MethodInfo best = null;
			for (Type t = type; t != null && best == null; t = t.BaseType)
			{
				MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod).ToArray();
				best = candidates.FirstOrDefault(m => m.GetParameters().Length == args) ?? candidates.FirstOrDefault();
			}
			methods[key] = best;
			return best;
		}

		/// <summary>Calls a script method by name, as SendMessage and the loop do; a coroutine it returns is started.</summary>
		internal static bool CallMethod (Component c, string name, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), name, arg == null ? 0 : 1);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				object result = m.Invoke(c, args);
				if (result is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException ex)
			{
				Report(ex.InnerException ?? ex);
			}
			return true;
		}

		static void Report (Exception ex)
		{
			Errors.Add(ex.ToString());
			Console.Error.WriteLine("Exception: " + ex);
		}

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body, handle = new Coroutine() };
			if (Advance(r)) routines.Add(r);
			return r.handle;
		}

		static bool Advance (Routine r)
		{
			bool more;
			try { more = r.body.MoveNext(); }
			catch (Exception ex) { Report(ex); more = false; }
			if (!more) { r.handle.done = true; return false; }
			r.lastFrame = Time.frameCount;
			r.wait = r.body.Current;
			if (r.wait is WaitForSeconds w) r.until = Time.time + w.seconds;
			else if (r.wait is IEnumerator nested) r.wait = StartCoroutine(r.owner, nested);
			return true;
		}

		static bool Ready (Routine r)
		{
			if (r.lastFrame == Time.frameCount) return false;
			switch (r.wait)
			{
				case WaitForSeconds _: return Time.time >= r.until;
				case Coroutine c: return c.done;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}

		static void RunRoutines ()
		{
			foreach (Routine r in routines.ToList())
			{
				if (!routines.Contains(r)) continue;
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				if (Ready(r) && !Advance(r)) routines.Remove(r);
			}
		}

		internal static void Invoke (MonoBehaviour owner, string method, float time)
		{
			invocations.Add(new Invocation { owner = owner, method = method, at = Time.time + time });
		}

		internal static void CancelInvoke (MonoBehaviour owner, string method)
		{
			invocations.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}

		static void RunInvocations ()
		{
			foreach (Invocation i in invocations.OrderBy(i => i.at).ToList())
			{
				if (!invocations.Contains(i) || Time.time < i.at) continue;
				if (i.owner.destroyed) { invocations.Remove(i); continue; }
				invocations.Remove(i);
				CallMethod(i.owner, i.method, null);
			}
		}

		// ---- destroy ----

		internal static void ScheduleDestroy (Object obj, float t)
		{
			doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow (Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				bool active = go.activeInHierarchy;
				foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToList())
				{
					foreach (Component c in t.gameObject.components.ToArray()) DestroyComponent(c, active && t.gameObject.activeInHierarchy);
					t.gameObject.destroyed = true;
					live.Remove(t.gameObject);
				}
				Transform parent = go.transform.parent;
				if (parent != null) parent.children.Remove(go.transform);
			}
			else if (obj is Component c)
			{
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent (Component c, bool active)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb && c.awoken)
			{
				if (active && mb.enabled) CallMethod(c, "OnDisable", null);
				CallMethod(c, "OnDestroy", null);
			}
			c.destroyed = true;
			routines.RemoveAll(r => r.owner == c);
			invocations.RemoveAll(i => i.owner == c);
		}

		static void RunDestroys ()
		{
			foreach (KeyValuePair<Object, float> d in doomed.ToList())
				if (Time.time >= d.Value) { doomed.Remove(d); DestroyNow(d.Key); }
		}

		// ---- Instantiate ----

		internal static Object Clone (Object original)
		{
			if (original is Component comp) return FindClone(Clone(comp.gameObject), comp);
			GameObject src = (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			return Build(() =>
			{
				GameObject copy = CopyTree(src, null, map);
				copy.name = src.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
				return copy;
			});
		}

		static Object FindClone (Object copyRoot, Component comp)
		{
			GameObject root = (GameObject)copyRoot;
			string path = PathFrom(comp.gameObject.transform.root, comp.transform);
			Transform t = path.Length == 0 ? root.transform : root.transform.Find(path);
			return t.gameObject.GetComponent(comp.GetType());
		}

		static string PathFrom (Transform root, Transform t)
		{
			List<string> parts = new List<string>();
			for (; t != root; t = t.parent) parts.Insert(0, t.name);
			return string.Join("/", parts);
		}

		static GameObject CopyTree (GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelfValue = src.activeSelfValue;
			Transform st = src.transform, t = go.transform;
			t.localPosition = st.localPosition;
			t.localScale = st.localScale;
			t.localRotation = st.localRotation;
			if (parent != null) t.parent = parent;
			map[src] = go;
			map[st] = t;
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component n = go.AddComponent(c.GetType());
					map[c] = n;
				}
			foreach (Transform child in st.children.ToArray()) CopyTree(child.gameObject, t, map);
			return go;
		}

		/// <summary>
		/// Copies every non-readonly instance field not marked NonSerialized, including private
		/// fields without SerializeField. Unity's Instantiate copies only serialized fields and
		/// leaves the rest at their initial values. Here a [Serializable] class instance, and the
		/// elements of lists and arrays, are shared by reference, and only Unity objects inside the
		/// clone are remapped. Unity gives the copy its own deep copies of these.
		/// </summary>
		static void CopyFields (Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type type = src.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType) || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
					if (f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(MonoBehaviour)) { f.SetValue(dst, f.GetValue(src)); continue; }
					object value = f.GetValue(src);
					Type ft = f.FieldType;
					if (value == null) { if (!ft.IsValueType) f.SetValue(dst, null); continue; }
					if (ft.IsValueType || value is string) f.SetValue(dst, value);
					else if (value is Object o) f.SetValue(dst, map.TryGetValue(o, out Object m) ? m : o);
					else if (value is Array arr)
					{
						Array copy = (Array)arr.Clone();
						for (int i = 0; i < copy.Length; i++) if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) copy.SetValue(me, i);
						f.SetValue(dst, copy);
					}
					else if (value is IList list && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
					{
						IList copy = (IList)Activator.CreateInstance(ft);
						foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out Object me) ? me : e);
						f.SetValue(dst, copy);
					}
					else if ((ft.Attributes & TypeAttributes.Serializable) != 0 && !(value is IDictionary)) f.SetValue(dst, value);
				}
			}
		}

		/// <summary>Marks a built hierarchy as an asset: out of the scene, never awoken, only cloned.</summary>
		public static GameObject MakeAsset (GameObject root)
		{
			foreach (Transform t in root.transform.SelfAndDescendants())
			{
				t.gameObject.isAsset = true;
				live.Remove(t.gameObject);
			}
			return root;
		}

		/// <summary>
		/// Unlike Unity's Resources.Load, which gives null for a path with no resource, this stub
		/// gives a blank placeholder object for a missing Component type. For an untyped or texture
		/// load that finds nothing, it gives a Texture2D named after the path, unless the path
		/// starts with Prefabs/. Each result, null included, is cached per path and type until
		/// Reset.
		/// </summary>
		internal static Object LoadAsset (string path, Type type)
		{
			if (assets.TryGetValue(path + "|" + type, out Object found)) return found;
			Object result = null;
			if (prefabs.TryGetValue(path, out Func<GameObject> build))
			{
				GameObject go = MakeAsset(Build(build));
				result = type == null || type == typeof(GameObject) || type == typeof(Object) ? go : (Object)go.GetComponent(type);
			}
			else if (type != null && typeof(Component).IsAssignableFrom(type))
			{
				// Art such as an atlas: a blank placeholder named after its path.
				GameObject go = MakeAsset(Build(() => new GameObject(path)));
				result = Build(() => go.AddComponent(type));
			}
			else
			{
				TextAsset text = TextAsset.FromResources(path);
				if (text != null && (type == null || type == typeof(TextAsset) || type == typeof(Object))) result = text;
				else if (text == null && (type == null || typeof(Texture).IsAssignableFrom(type)) && !path.StartsWith("Prefabs/"))
					result = new Texture2D { name = path };
			}
			assets[path + "|" + type] = result;
			return result;
		}

		// ---- the frame ----

		/// <summary>Runs one frame of dt unscaled seconds.</summary>
		public static void Step (float dt)
		{
			Input.BeginFrame();
			Time.Advance(dt);
			List<MonoBehaviour> all = Behaviours();
			foreach (MonoBehaviour mb in all)
				if (Runs(mb) && !mb.started) { mb.started = true; CallMethod(mb, "Start", null); }
			foreach (MonoBehaviour mb in all)
				if (Runs(mb) && mb.started) CallMethod(mb, "Update", null);
			RunInvocations();
			RunRoutines();
			foreach (MonoBehaviour mb in Behaviours())
				if (Runs(mb) && mb.started) CallMethod(mb, "LateUpdate", null);
			RunDestroys();
			RunLevelLoad();
		}

		static bool Runs (MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> Behaviours ()
		{
			return live.ToList().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().ToList();
		}

		/// <summary>Runs frames for the given seconds of unscaled time.</summary>
		public static void Run (float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames && !QuitRequested; i++) Step(FrameTime);
		}

		internal static AsyncOperation RequestLevel (string name)
		{
			nextLevel = name;
			nextLevelOperation = new AsyncOperation();
			return nextLevelOperation;
		}

		static void RunLevelLoad ()
		{
			if (nextLevel == null) return;
			string name = nextLevel;
			AsyncOperation op = nextLevelOperation;
			nextLevel = null;
			LoadLevelNow(name);
			op.isDone = true;
		}

		/// <summary>Unloads every object not kept across loads and builds the named scene.</summary>
		public static void LoadLevelNow (string name)
		{
			if (!scenes.TryGetValue(name, out Action build)) { Report(new InvalidOperationException("No scene named " + name)); return; }
			foreach (GameObject go in live.ToList())
				if (go.transform.parent == null && !go.transform.root.gameObject.keepOnLoad) DestroyNow(go);
			LoadedLevel = name;
			Build(() => { build(); return 0; });
		}

		/// <summary>Delivers a physics contact, as the engine would: OnCollisionEnter, then OnCollisionStay, to both.</summary>
		public static void Contact (GameObject a, GameObject b)
		{
			foreach (string message in new[] { "OnCollisionEnter", "OnCollisionStay" })
			{
				a.SendMessage(message, new Collision(b), SendMessageOptions.DontRequireReceiver);
				b.SendMessage(message, new Collision(a), SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>Clears every object, routine, asset and clock: a fresh player for the next run.</summary>
		public static void Reset ()
		{
			foreach (GameObject go in live.ToList()) if (go.transform.parent == null) DestroyNow(go);
			live.Clear();
			routines.Clear();
			invocations.Clear();
			doomed.Clear();
			assets.Clear();
			pending.Clear();
			Errors.Clear();
			building = 0;
			nextLevel = null;
			QuitRequested = false;
			LoadedLevel = "";
			Time.ResetClock();
			Input.ResetKeys();
		}
	}
}
