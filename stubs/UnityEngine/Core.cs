// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, Behaviour, MonoBehaviour): a plain hierarchy with components, Unity's null rules for
// destroyed objects and an Instantiate that clones a whole hierarchy with its inner links.
// Not Unity: only the members the game's scripts call; the frame loop lives in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string mName = "";

		public virtual string name { get { return mName; } set { mName = value; } }

		/// <summary>
		/// Unlike Unity, whose instance IDs differ between live objects, this ID is the runtime
		/// hash of the reference and is not guaranteed to be distinct.
		/// </summary>
		public int GetInstanceID () { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		static bool IsNull (Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator == (Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static implicit operator bool (Object o) { return !IsNull(o); }

		public override bool Equals (object other) { return other is Object o ? this == o : (other == null && destroyed); }

		public override int GetHashCode () { return GetInstanceID(); }

		public override string ToString () { return name; }

		public static void Destroy (Object obj) { Destroy(obj, 0f); }

		public static void Destroy (Object obj, float t) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }

		public static void DontDestroyOnLoad (Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// The root of the object's hierarchy is marked even when a child is passed, whereas
			// Unity applies DontDestroyOnLoad only to root objects.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate (Object original) { return Engine.Clone(original); }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Engine.Clone(original);
			GameObject go = clone as GameObject ?? (clone as Component)?.gameObject;
			if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
			return clone;
		}

		public static T Instantiate<T> (T original) where T : Object { return (T)Engine.Clone(original); }

		public static T FindObjectOfType<T> () where T : Object
		{
			foreach (GameObject go in Engine.AllLive())
				if (go.activeInHierarchy) { T c = go.GetComponent(typeof(T)) as T; if (c != null) return c; }
			return null;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool keepOnLoad;
		internal bool isAsset;
		public string tag = "Untagged";
		public int layer;

		public GameObject () : this("New Game Object") { }

		public GameObject (string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.activeSelfValue) return false;
				return true;
			}
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public void SetActive (bool value)
		{
			if (activeSelfValue == value) return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			bool now = activeInHierarchy;
			if (was != now) Engine.ActiveChanged(this, now);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent (Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public Component GetComponent (Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T> () where T : class { return GetComponent(typeof(T)) as T; }

		public T[] GetComponents<T> () where T : class
		{
			return components.Where(c => !c.destroyed).OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T> () where T : class { return GetComponentInChildren(typeof(T)) as T; }

		public Component GetComponentInChildren (Type type)
		{
			foreach (Transform t in transform.SelfAndDescendants())
				if (t.gameObject.activeInHierarchy) { Component c = t.gameObject.GetComponent(type); if (c != null) return c; }
			return null;
		}

		public T[] GetComponentsInChildren<T> () where T : class { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : class
		{
			List<T> list = new List<T>();
			foreach (Transform t in transform.SelfAndDescendants())
				if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
			return list.ToArray();
		}

		public void SendMessage (string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) received |= Engine.CallMethod(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		/// <summary>Finds an active object by name, or by a path of names from a root.</summary>
		public static GameObject Find (string name)
		{
			foreach (GameObject go in Engine.AllLive())
			{
				if (!go.activeInHierarchy) continue;
				if (name.Contains("/"))
				{
					if (go.transform.parent == null)
					{
						string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
						if (go.name == parts[0]) { Transform t = go.transform.Find(parts[1]); if (t != null && t.gameObject.activeInHierarchy) return t.gameObject; }
					}
				}
				else if (go.name == name) return go;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return Engine.AllLive().FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Engine.AllLive().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject != null ? gameObject.name : base.name; } set { if (gameObject != null) gameObject.name = value; else base.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }

		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T>(); }
		public Component GetComponent (Type type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T> () where T : class { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : class { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage (string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage (string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage (string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return mParent; }
			set
			{
				bool was = gameObject.activeInHierarchy;
				if (mParent != null) mParent.children.Remove(this);
				// Setting the parent keeps localPosition as it was, so the world position changes
				// with the new parent, whereas Unity's parent setter keeps the world position and
				// adjusts the local values.
				mParent = value;
				if (value != null) value.children.Add(this);
				Engine.Reparented(gameObject, was);
			}
		}

		public Transform root { get { Transform t = this; while (t.mParent != null) t = t.mParent; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }

		public Vector3 lossyScale
		{
			get { Vector3 p = mParent != null ? mParent.lossyScale : Vector3.one; return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z); }
		}

		/// <summary>World position: the parents' offsets and scales, rotation left out.</summary>
		public Vector3 position
		{
			get
			{
				if (mParent == null) return localPosition;
				Vector3 s = mParent.lossyScale;
				return mParent.position + new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z * s.z);
			}
			set
			{
				if (mParent == null) { localPosition = value; return; }
				Vector3 s = mParent.lossyScale, d = value - mParent.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}

		/// <summary>
		/// The world rotation here is just localRotation, ignoring the parents, whereas in Unity a
		/// child's world rotation includes its parents' rotations.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		/// <summary>
		/// The angles are added to the Euler angles, whereas Unity's Rotate multiplies by the
		/// rotation in local space, so turning on several axes at once can end differently.
		/// </summary>
		public void Rotate (float x, float y, float z) { localEulerAngles = localEulerAngles + new Vector3(x, y, z); }


		/// <summary>Finds a child by name, or by a path of names; inactive children count.</summary>
		public Transform Find (string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => !c.destroyed && c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild (string name) { return Find(name); }

		public IEnumerator GetEnumerator () { return children.ToList().GetEnumerator(); }

		internal IEnumerable<Transform> SelfAndDescendants ()
		{
			yield return this;
			foreach (Transform c in children.ToArray()) foreach (Transform d in c.SelfAndDescendants()) yield return d;
		}
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				Engine.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine(this, routine); }


		public void Invoke (string methodName, float time) { Engine.Invoke(this, methodName, time); }
		public void CancelInvoke () { Engine.CancelInvoke(this, null); }
		public void CancelInvoke (string methodName) { Engine.CancelInvoke(this, methodName); }

		public static void print (object message) { Debug.Log(message); }
	}
}
