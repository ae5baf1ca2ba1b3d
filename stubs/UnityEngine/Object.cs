// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject):
// objects, components, activity and the lifecycle messages, run by PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base of every engine object: a name, and equality with null once destroyed.
	/// </summary>
	public class Object
	{
		private static int s_nextID = 1;

		[NonSerialized] internal bool m_destroyed;
		[NonSerialized] internal string m_name;
		[NonSerialized] private int m_instanceID = s_nextID++;

		public string name
		{
			get { return this is Component ? ((Component)this).gameObject.m_name : m_name; }
			set { if (this is Component) ((Component)this).gameObject.m_name = value; else m_name = value; }
		}

		public int GetInstanceID() { return m_instanceID; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && m_destroyed); }

		public override int GetHashCode() { return m_instanceID; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.m_destroyed;
			bool bNull = ReferenceEquals(b, null) || b.m_destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		/// <summary>Destroys an object or component at the end of the frame, or after t seconds.</summary>
		public static void Destroy(Object obj, float t = 0.0f) { PlayerLoop.Destroy(obj, t); }

		public static void DestroyImmediate(Object obj) { PlayerLoop.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null) go.transform.root.gameObject.m_dontDestroy = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, null); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			// Only components on active scene objects are searched here, so asking for GameObject
			// or ScriptableObject finds nothing. Unity instead returns any loaded object of the
			// type that is not an asset.
			foreach (Component c in PlayerLoop.ActiveComponents(type)) return c;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (Component c in PlayerLoop.ActiveComponents(typeof(T))) found.Add((T)(Object)c);
			return found.ToArray();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return new List<Component>(PlayerLoop.ActiveComponents(type)).ToArray();
		}
	}

	/// <summary>
	/// A data asset (LevelDef, SkillDef...) loaded from Resources.
	/// </summary>
	public class ScriptableObject : Object
	{
		/// <summary>
		/// This stub only constructs the instance and runs no Awake or OnEnable on it, unlike
		/// Unity, which calls both on a new ScriptableObject.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
	}

	/// <summary>
	/// A scene or prefab object: a name, a tag, a layer, activity, its transform and components.
	/// </summary>
	public class GameObject : Object
	{
		[NonSerialized] internal List<Component> m_components = new List<Component>();
		[NonSerialized] internal bool m_activeSelf = true;
		[NonSerialized] internal bool m_isAsset;
		/// <summary>The scene file a root object was loaded from.</summary>
		[NonSerialized] internal string m_sceneName;
		[NonSerialized] internal bool m_dontDestroy;
		[NonSerialized] internal Transform m_transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool asAsset)
		{
			m_name = name;
			m_isAsset = asAsset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!asAsset) PlayerLoop.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || m_isAsset || !m_activeSelf) return false;
				Transform parent = m_transform.m_parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public bool CompareTag(string t) { return tag == t; }

		/// <summary>Sets the local active state; Awake, OnEnable and OnDisable run as the hierarchy's activity changes.</summary>
		public void SetActive(bool value)
		{
			if (m_activeSelf == value || m_destroyed) return;
			bool wasActive = activeInHierarchy;
			m_activeSelf = value;
			bool isActive = activeInHierarchy;
			if (!wasActive && isActive) PlayerLoop.Activate(this);
			else if (wasActive && !isActive) PlayerLoop.Deactivate(this);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components) if (c is T && !c.m_destroyed) list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			CollectInChildren(this, list, includeInactive);
			return list.ToArray();
		}

		private static void CollectInChildren<T>(GameObject go, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !go.m_activeSelf) return;
			foreach (Component c in go.m_components) if (c is T && !c.m_destroyed) list.Add((T)(object)c);
			foreach (Transform child in go.m_transform.m_children) CollectInChildren(child.gameObject, list, includeInactive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			if (activeInHierarchy) PlayerLoop.AwakeAndEnable(c);
			return c;
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in m_components.ToArray())
			{
				// A message that no component answers is skipped silently here, while Unity's
				// default SendMessage option, RequireReceiver, logs an error for it.
				if (c is MonoBehaviour) PlayerLoop.Send(c, methodName, value == null ? new object[0] : new object[] { value });
			}
		}

		/// <summary>An active object by name, or by a path of names from a root.</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				GameObject go = PlayerLoop.FindPath(name.TrimStart('/'));
				return go != null && go.activeInHierarchy ? go : null;
			}
			foreach (GameObject go in PlayerLoop.AllObjects()) if (go.m_name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in PlayerLoop.AllObjects()) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in PlayerLoop.AllObjects()) if (go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}

	/// <summary>
	/// A part of a game object.
	/// </summary>
	public class Component : Object
	{
		[NonSerialized] internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.m_transform; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

		public bool CompareTag(string t) { return m_gameObject.tag == t; }
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null) { m_gameObject.SendMessage(methodName, value); }

		public Animation animation { get { return m_gameObject.animation; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Camera camera { get { return m_gameObject.camera; } }
		public ParticleSystem particleSystem { get { return m_gameObject.particleSystem; } }
		public ParticleEmitter particleEmitter { get { return m_gameObject.GetComponent<ParticleEmitter>(); } }
	}

	/// <summary>
	/// A component that can be enabled and disabled.
	/// </summary>
	public class Behaviour : Component
	{
		[SerializeField] private bool m_Enabled = true;
		[NonSerialized] internal bool m_awoken;
		[NonSerialized] internal bool m_onEnableCalled;
		[NonSerialized] internal bool m_started;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (m_gameObject != null && m_gameObject.activeInHierarchy) PlayerLoop.SetEnabled(this, value);
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && m_gameObject.activeInHierarchy; } }
	}

	/// <summary>
	/// A script: its message methods are found by name and called by the frame loop.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// The coroutine starts even when the object is inactive, unlike Unity, which refuses to
		/// start a coroutine on an inactive object and logs an error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName)
		{
			object result = PlayerLoop.Send(this, methodName, new object[0]);
			return result is IEnumerator ? StartCoroutine((IEnumerator)result) : null;
		}

		public void StopCoroutine(Coroutine routine) { PlayerLoop.StopCoroutine(routine); }

		public void StopAllCoroutines() { PlayerLoop.StopAllCoroutines(this); }

		public void Invoke(string methodName, float time) { PlayerLoop.Invoke(this, methodName, time); }

		public void CancelInvoke() { PlayerLoop.CancelInvoke(this); }

		public static void print(object message) { Debug.Log(message); }
	}

	/// <summary>
	/// Handle of a running coroutine.
	/// </summary>
	public sealed class Coroutine
	{
		internal MonoBehaviour m_owner;
		internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal float m_resumeTime;
		internal Coroutine m_waitFor;
		internal bool m_done;
	}

	/// <summary>
	/// Yield instruction: resumes after the given seconds of game time.
	/// </summary>
	public class WaitForSeconds
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	/// <summary>
	/// Yield instruction: resumes at the next frame.
	/// </summary>
	public class WaitForEndOfFrame
	{
	}
}
