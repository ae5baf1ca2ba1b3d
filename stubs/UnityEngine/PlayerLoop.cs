// Stand-in for Unity's player loop: the objects of the loaded scenes, lifecycle messages found by name, coroutines,
// time, physics triggers, visibility and deferred destroys, one frame of 1/30 s at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs frames: input, Start, Update, coroutines, LateUpdate, tweens, triggers and visibility, then destroys.
	/// </summary>
	public static class PlayerLoop
	{
		/// <summary>
		/// Every frame advances by this fixed step, whatever the real time taken, unlike Unity,
		/// whose frame time varies with the real frame rate.
		/// </summary>
		public const float FrameTime = 1.0f / 30.0f;

		/// <summary>Raised once a frame after LateUpdate, for tweens that are not components.</summary>
		public static event Action LateTick;

		/// <summary>What the player's fingers do at the input step of the next frame (run once).</summary>
		internal static Action InputPhase;

		/// <summary>Raised by Reset so that stand-ins with static state clear it.</summary>
		public static event Action Resetting;

		private static List<GameObject> s_roots = new List<GameObject>();
		private static List<Coroutine> s_coroutines = new List<Coroutine>();
		private static List<KeyValuePair<Object, float>> s_pendingDestroys = new List<KeyValuePair<Object, float>>();
		private static List<Invocation> s_invokes = new List<Invocation>();
		private static HashSet<long> s_overlaps = new HashSet<long>();
		private static HashSet<Renderer> s_visible = new HashSet<Renderer>();
		private static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

		private class Invocation
		{
			public MonoBehaviour Owner;
			public string Method;
			public float Time;
		}

		/// <summary>Clears every object, pending work and the clock (a new run of the player).</summary>
		public static void Reset()
		{
			foreach (GameObject root in s_roots.ToArray()) root.m_destroyed = true;
			s_roots.Clear();
			s_coroutines.Clear();
			s_pendingDestroys.Clear();
			s_invokes.Clear();
			s_overlaps.Clear();
			s_visible.Clear();
			s_pairs.Clear();
			InputPhase = null;
			Time.Reset();
			Input.Reset();
			if (Resetting != null) Resetting();
		}

		internal static void Register(GameObject go) { s_roots.Add(go); }

		internal static void RootChanged(GameObject go)
		{
			if (go.m_isAsset) return;
			if (go.m_transform.m_parent == null) { if (!s_roots.Contains(go)) s_roots.Add(go); }
			else s_roots.Remove(go);
		}

		/// <summary>Every live scene object, roots in load order, depth first.</summary>
		internal static IEnumerable<GameObject> AllObjects()
		{
			foreach (GameObject root in s_roots.ToArray())
			{
				foreach (GameObject go in Walk(root)) yield return go;
			}
		}

		private static IEnumerable<GameObject> Walk(GameObject go)
		{
			if (go.m_destroyed) yield break;
			yield return go;
			foreach (Transform child in go.m_transform.m_children.ToArray())
			{
				foreach (GameObject c in Walk(child.gameObject)) yield return c;
			}
		}

		internal static GameObject FindPath(string path)
		{
			string[] parts = path.Split(new[] { '/' }, 2);
			foreach (GameObject root in s_roots)
			{
				if (root.m_destroyed || root.m_name != parts[0]) continue;
				if (parts.Length == 1) return root;
				Transform t = root.m_transform.Find(parts[1]);
				if (t != null) return t.gameObject;
			}
			return null;
		}

		/// <summary>Components of a type on active scene objects.</summary>
		internal static IEnumerable<Component> ActiveComponents(Type type)
		{
			foreach (GameObject go in AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_components.ToArray())
				{
					if (type.IsInstanceOfType(c) && !c.m_destroyed) yield return c;
				}
			}
		}

		#region messages

		/// <summary>Calls a message method by name on a component (most derived first, any access); returns its result.</summary>
		internal static object Send(Component target, string name, object[] args)
		{
			MethodInfo method = FindMethod(target.GetType(), name, args.Length);
			if (method == null) return null;
			try
			{
				return method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine("Exception in " + target.GetType().Name + "." + name + ": " + e.InnerException);
				return null;
			}
		}

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int count = m.GetParameters().Length;
					if (m.Name == name && (count == argCount || count == 0)) { found = m; break; }
				}
				if (found != null) break;
			}
			s_methods[key] = found;
			return found;
		}

		private static void SendToObject(GameObject go, string name, params object[] args)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_destroyed && mb.enabled && go.activeInHierarchy) Send(mb, name, args);
			}
		}

		#endregion

		#region activity

		/// <summary>Awake, then OnEnable, for a component whose object has become active.</summary>
		internal static void AwakeAndEnable(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.m_destroyed) return;
			if (!b.m_awoken)
			{
				b.m_awoken = true;
				if (b is MonoBehaviour) Send(b, "Awake", new object[0]);
			}
			if (b.enabled && !b.m_onEnableCalled && !b.m_destroyed && b.gameObject.activeInHierarchy)
			{
				b.m_onEnableCalled = true;
				if (b is MonoBehaviour) Send(b, "OnEnable", new object[0]);
			}
		}

		/// <summary>Runs Awake and OnEnable over an object and its active children, once they are active.</summary>
		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				AwakeAndEnable(c);
			}
			foreach (Transform child in go.m_transform.m_children.ToArray())
			{
				if (child.gameObject.m_activeSelf) Activate(child.gameObject);
			}
		}

		/// <summary>OnDisable over an object and its children that were active; their coroutines stop.</summary>
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null) continue;
				if (b is MonoBehaviour) StopAllCoroutines((MonoBehaviour)b);
				if (b.m_onEnableCalled)
				{
					b.m_onEnableCalled = false;
					if (b is MonoBehaviour) Send(b, "OnDisable", new object[0]);
				}
			}
			foreach (Transform child in go.m_transform.m_children.ToArray())
			{
				if (child.gameObject.m_activeSelf) Deactivate(child.gameObject);
			}
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (value) AwakeAndEnable(b);
			else if (b.m_onEnableCalled)
			{
				b.m_onEnableCalled = false;
				if (b is MonoBehaviour) Send(b, "OnDisable", new object[0]);
			}
		}

		#endregion

		#region coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.m_owner = owner;
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutine(Coroutine co)
		{
			if (co != null) { co.m_done = true; s_coroutines.Remove(co); }
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_owner == (object)owner) StopCoroutine(co);
			}
		}

		private static bool IsReady(Coroutine co)
		{
			if (co.m_waitFor != null) return co.m_waitFor.m_done;
			return Time.time >= co.m_resumeTime;
		}

		/// <summary>Moves a coroutine on until it yields; nested enumerators run inside it.</summary>
		private static void Step(Coroutine co)
		{
			while (!co.m_done && co.m_stack.Count > 0)
			{
				IEnumerator top = co.m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("Exception in coroutine of " + co.m_owner.GetType().Name + ": " + e);
					more = false;
					co.m_stack.Clear();
				}
				if (co.m_done) return;
				if (!more)
				{
					if (co.m_stack.Count > 0) co.m_stack.Pop();
					continue;
				}
				object current = top.Current;
				co.m_waitFor = null;
				co.m_resumeTime = Time.time;
				if (current is IEnumerator) { co.m_stack.Push((IEnumerator)current); continue; }
				if (current is WaitForSeconds) co.m_resumeTime = Time.time + ((WaitForSeconds)current).m_seconds;
				else if (current is Coroutine) co.m_waitFor = (Coroutine)current;
				else co.m_resumeTime = Time.time + 1e-6f;
				return;
			}
			co.m_done = true;
			s_coroutines.Remove(co);
		}

		internal static void Invoke(MonoBehaviour owner, string method, float delay)
		{
			s_invokes.Add(new Invocation { Owner = owner, Method = method, Time = Time.time + delay });
		}

		internal static void CancelInvoke(MonoBehaviour owner)
		{
			s_invokes.RemoveAll(i => i.Owner == (object)owner);
		}

		#endregion

		#region destroy

		internal static void Destroy(Object obj, float delay)
		{
			if (ReferenceEquals(obj, null)) return;
			s_pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (comp is Transform) go = comp.gameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) Deactivate(go);
				MarkDestroyed(go);
				if (go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
				s_roots.Remove(go);
			}
			else if (comp != null)
			{
				Behaviour b = comp as Behaviour;
				if (b != null && b.m_onEnableCalled) { b.m_onEnableCalled = false; Send(b, "OnDisable", new object[0]); }
				if (b is MonoBehaviour && b.m_awoken) Send(b, "OnDestroy", new object[0]);
				if (b is MonoBehaviour) StopAllCoroutines((MonoBehaviour)b);
				comp.m_destroyed = true;
				comp.gameObject.m_components.Remove(comp);
			}
			else obj.m_destroyed = true;
		}

		private static void MarkDestroyed(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b is MonoBehaviour && b.m_awoken) Send(b, "OnDestroy", new object[0]);
				if (b is MonoBehaviour) StopAllCoroutines((MonoBehaviour)b);
				c.m_destroyed = true;
			}
			go.m_destroyed = true;
			foreach (Transform child in go.m_transform.m_children.ToArray()) MarkDestroyed(child.gameObject);
		}

		/// <summary>Destroys every root object that is not kept with DontDestroyOnLoad (a non-additive level load).</summary>
		internal static void UnloadScene()
		{
			foreach (GameObject root in s_roots.ToArray()) if (!root.m_dontDestroy) DestroyNow(root);
		}

		#endregion

		#region the frame

		/// <summary>Runs frames for the given seconds of game time (unscaled frames of 1/30 s).</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++) RunFrame();
		}

		/// <summary>One frame.</summary>
		public static void RunFrame()
		{
			// FixedUpdate is never sent in this stub, unlike Unity, which calls it on the
			// fixedDeltaTime step ahead of Update.
			Time.Advance(FrameTime);
			Input.BeginFrame();
			Action input = InputPhase;
			InputPhase = null;
			if (input != null) input();

			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (Component c in ActiveComponents(typeof(MonoBehaviour))) behaviours.Add((MonoBehaviour)c);

			foreach (MonoBehaviour mb in behaviours)
			{
				if (!mb.m_started && IsRunning(mb)) { mb.m_started = true; Send(mb, "Start", new object[0]); }
			}
			foreach (MonoBehaviour mb in behaviours)
			{
				if (mb.m_started && IsRunning(mb)) Send(mb, "Update", new object[0]);
			}
			foreach (Invocation inv in s_invokes.ToArray())
			{
				if (Time.time < inv.Time) continue;
				s_invokes.Remove(inv);
				if (IsRunning(inv.Owner)) Send(inv.Owner, inv.Method, new object[0]);
			}
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done || co.m_owner.m_destroyed || !co.m_owner.gameObject.activeInHierarchy) continue;
				if (IsReady(co)) Step(co);
			}
			foreach (MonoBehaviour mb in behaviours)
			{
				if (mb.m_started && IsRunning(mb)) Send(mb, "LateUpdate", new object[0]);
			}
			foreach (Component c in ActiveComponents(typeof(Animation))) ((Animation)c).Tick();
			if (LateTick != null) LateTick();
			Physics.MoveBodies();
			Triggers();
			Visibility();
			Destroys();
		}

		private static bool IsRunning(MonoBehaviour mb)
		{
			return !mb.m_destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		private static void Triggers()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (Component c in ActiveComponents(typeof(Collider)))
			{
				if (((Collider)c).enabled) colliders.Add((Collider)c);
			}
			HashSet<long> now = new HashSet<long>();
			List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject) continue;
					// Any overlapping pair where one side is a trigger or has a Rigidbody gets
					// OnTriggerEnter here, and only the bounds boxes are tested. Unity sends
					// trigger messages only when one collider is a trigger and one of the two has
					// a Rigidbody, sends collision messages for two solid colliders, and tests the
					// colliders' real shapes.
					bool sensing = a.isTrigger || b.isTrigger || a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null;
					if (!sensing || !a.bounds.Intersects(b.bounds)) continue;
					long key = PairKey(a, b);
					now.Add(key);
					if (!s_overlaps.Contains(key)) entered.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			}
			List<long> exited = new List<long>();
			foreach (long key in s_overlaps) if (!now.Contains(key)) exited.Add(key);
			Dictionary<long, KeyValuePair<Collider, Collider>> known = s_pairs;
			s_overlaps = now;
			foreach (KeyValuePair<Collider, Collider> pair in entered)
			{
				s_pairs[PairKey(pair.Key, pair.Value)] = pair;
				SendToObject(pair.Key.gameObject, "OnTriggerEnter", pair.Value);
				SendToObject(pair.Value.gameObject, "OnTriggerEnter", pair.Key);
			}
			foreach (long key in exited)
			{
				KeyValuePair<Collider, Collider> pair;
				if (!known.TryGetValue(key, out pair)) continue;
				s_pairs.Remove(key);
				if (!pair.Key.m_destroyed && pair.Key.gameObject.activeInHierarchy) SendToObject(pair.Key.gameObject, "OnTriggerExit", pair.Value);
				if (!pair.Value.m_destroyed && pair.Value.gameObject.activeInHierarchy) SendToObject(pair.Value.gameObject, "OnTriggerExit", pair.Key);
			}
		}

		private static Dictionary<long, KeyValuePair<Collider, Collider>> s_pairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();

		private static long PairKey(Collider a, Collider b)
		{
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x << 32) | y : (y << 32) | x;
		}

		private static void Visibility()
		{
			HashSet<Renderer> now = new HashSet<Renderer>();
			foreach (Component c in ActiveComponents(typeof(Renderer)))
			{
				if (((Renderer)c).isVisible) now.Add((Renderer)c);
			}
			foreach (Renderer r in s_visible)
			{
				// Only OnBecameInvisible is sent; OnBecameVisible, which Unity also sends, is
				// never sent in this stub.
				if (!now.Contains(r) && !r.m_destroyed && r.gameObject.activeInHierarchy) SendToObject(r.gameObject, "OnBecameInvisible");
			}
			s_visible = now;
		}

		private static void Destroys()
		{
			foreach (KeyValuePair<Object, float> pending in s_pendingDestroys.ToArray())
			{
				if (Time.time + 1e-5f < pending.Value) continue;
				s_pendingDestroys.Remove(pending);
				DestroyNow(pending.Key);
			}
		}

		#endregion
	}

	/// <summary>
	/// Game time: frames of 1/30 s, scaled by timeScale.
	/// </summary>
	public static class Time
	{
		private static float s_timeScale = 1.0f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// This is the sum of unscaled frame steps, not wall-clock time as in Unity, so it does not
		/// move between frames.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		/// <summary>
		/// This returns the same value as time, unlike Unity, where it counts from the latest level
		/// load.
		/// </summary>
		public static float timeSinceLevelLoad { get { return time; } }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime = 0.02f;

		public static float timeScale
		{
			get { return s_timeScale; }
			set { s_timeScale = value; }
		}

		internal static void Advance(float frame)
		{
			unscaledDeltaTime = frame;
			unscaledTime += frame;
			deltaTime = frame * s_timeScale;
			time += deltaTime;
			frameCount++;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0.0f;
			frameCount = 0;
			s_timeScale = 1.0f;
		}
	}
}
