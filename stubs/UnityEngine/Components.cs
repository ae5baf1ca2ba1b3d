// Stand-in for Unity's built-in components: the top-down orthographic Camera, box colliders, rigidbodies, renderers
// (visibility only), legacy Animation (clip timing only), particles, audio and meshes (no drawing and no sound).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A top-down orthographic camera: screen X,Y map to world x,z around its position at a fixed scale.
	/// </summary>
	public class Camera : Behaviour
	{
		public const float PixelsPerUnit = 10.0f;

		/// <summary>The enabled camera tagged MainCamera on an active object.</summary>
		public static Camera main
		{
			get
			{
				foreach (Component c in PlayerLoop.ActiveComponents(typeof(Camera)))
				{
					if (c.tag == "MainCamera" && ((Camera)c).enabled) return (Camera)c;
				}
				return null;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3((position.x - eye.x) * PixelsPerUnit + Screen.width * 0.5f,
				(position.z - eye.z) * PixelsPerUnit + Screen.height * 0.5f, eye.y - position.y);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3(eye.x + (position.x - Screen.width * 0.5f) / PixelsPerUnit, eye.y - position.z,
				eye.z + (position.y - Screen.height * 0.5f) / PixelsPerUnit);
		}

		/// <summary>A ray straight down from the camera's height through the world point under the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0.0f));
			return new Ray(origin, Vector3.down);
		}

		/// <summary>Whether a world point is inside the view.</summary>
		internal bool Sees(Vector3 position)
		{
			Vector3 screen = WorldToScreenPoint(position);
			return screen.x >= 0 && screen.x <= Screen.width && screen.y >= 0 && screen.y <= Screen.height;
		}
	}

	/// <summary>
	/// Base of the colliders: an axis-aligned box in world space.
	/// </summary>
	public class Collider : Component
	{
		[SerializeField] private bool m_Enabled = true;
		public bool isTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	/// <summary>
	/// A box collider: center and size, scaled by the transform.
	/// </summary>
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				Vector3 worldSize = Vector3.Scale(size, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z)));
				return new Bounds(transform.TransformPoint(center), worldSize);
			}
		}
	}

	/// <summary>
	/// Moves its object by its velocity each frame.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public bool isKinematic;
		public bool useGravity;
	}

	/// <summary>
	/// A character mover: SimpleMove moves by speed over the frame.
	/// </summary>
	public class CharacterController : Collider
	{
		public bool SimpleMove(Vector3 speed)
		{
			transform.position = transform.position + speed * Time.deltaTime;
			return true;
		}
	}

	/// <summary>
	/// Physics queries and the rigidbody step.
	/// </summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray, out hitInfo, maxDistance, -1);
		}

		/// <summary>The nearest enabled collider on active objects (in the layer mask) that the ray meets.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (Component c in PlayerLoop.ActiveComponents(typeof(Collider)))
			{
				Collider col = (Collider)c;
				if (!col.enabled || (layerMask & (1 << col.gameObject.layer)) == 0) continue;
				float distance;
				if (!Intersect(ray, col.bounds, out distance) || distance > maxDistance || distance >= best) continue;
				best = distance;
				hitInfo = new RaycastHit(col, ray.origin + ray.direction * distance, distance);
			}
			return hitInfo.collider != null;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.MaxValue, -1); }

		private static bool Intersect(Ray ray, Bounds b, out float distance)
		{
			float tMin = 0.0f, tMax = float.MaxValue;
			Vector3 o = ray.origin, d = ray.direction, min = b.min, max = b.max;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-8f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i]) { distance = 0; return false; }
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tMin = Math.Max(tMin, t1);
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) { distance = 0; return false; }
			}
			distance = tMin;
			return true;
		}

		internal static void MoveBodies()
		{
			foreach (Component c in PlayerLoop.ActiveComponents(typeof(Rigidbody)))
			{
				Rigidbody body = (Rigidbody)c;
				if (body.velocity != Vector3.zero) body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// What a raycast hit.
	/// </summary>
	public struct RaycastHit
	{
		private Collider m_collider;
		private Vector3 m_point;
		private float m_distance;

		internal RaycastHit(Collider collider, Vector3 point, float distance)
		{
			m_collider = collider;
			m_point = point;
			m_distance = distance;
		}

		public Collider collider { get { return m_collider; } }
		public Transform transform { get { return m_collider == null ? null : m_collider.transform; } }
		public Vector3 point { get { return m_point; } }
		public float distance { get { return m_distance; } }
	}

	/// <summary>
	/// A material reference (no drawing).
	/// </summary>
	public class Material : Object
	{
	}

	/// <summary>
	/// A renderer: visible while its object is active and inside the main camera's view.
	/// </summary>
	public class Renderer : Component
	{
		[SerializeField] private bool m_Enabled = true;
		public Material material;
		public Material sharedMaterial;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public bool isVisible
		{
			get
			{
				Camera cam = Camera.main;
				return m_Enabled && gameObject.activeInHierarchy && cam != null && cam.Sees(transform.position);
			}
		}
	}

	/// <summary>A mesh renderer (visibility only).</summary>
	public class MeshRenderer : Renderer
	{
	}

	/// <summary>A mesh (no vertices are kept).</summary>
	public class Mesh : Object
	{
		public void CombineMeshes(CombineInstance[] combine) { }
	}

	/// <summary>Holds a mesh.</summary>
	public class MeshFilter : Component
	{
		public Mesh mesh;
		public Mesh sharedMesh;
	}

	/// <summary>One mesh to combine.</summary>
	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	/// <summary>A sound clip (never played).</summary>
	public class AudioClip : Object
	{
	}

	/// <summary>An audio source: keeps its volume.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1.0f;
		public AudioClip clip;
	}

	/// <summary>The audio listener (nothing is heard).</summary>
	public class AudioListener : Behaviour
	{
	}

	/// <summary>
	/// A particle system: only whether it plays.
	/// </summary>
	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		private bool m_playing;

		public bool isPlaying { get { return m_playing && gameObject.activeInHierarchy; } }
		public float playbackSpeed = 1.0f;
		public void Play() { m_playing = true; }
		public void Play(bool withChildren) { m_playing = true; }
		public void Stop() { m_playing = false; }
		public void Stop(bool withChildren) { m_playing = false; }
	}

	/// <summary>
	/// The legacy particle emitter: its emission settings.
	/// </summary>
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission;
		public float maxEmission;
	}

	/// <summary>
	/// An animation clip: a name and a length in seconds.
	/// </summary>
	public class AnimationClip : Object
	{
		public float length;
	}

	/// <summary>
	/// The playing state of one clip.
	/// </summary>
	public class AnimationState
	{
		internal AnimationClip m_clip;
		internal bool m_playing;
		public float speed = 1.0f;
		public float time;
		public bool enabled;
		public string name { get { return m_clip.name; } }
		public float length { get { return m_clip.length; } }
		public AnimationClip clip { get { return m_clip; } }

		public float normalizedTime
		{
			get { return length > 0 ? time / length : 1.0f; }
			set { time = value * length; }
		}
	}

	/// <summary>
	/// The legacy Animation: named clips with lengths; a played clip is playing for its length / speed.
	/// </summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public AnimationClip[] clips = new AnimationClip[0];
		public bool playAutomatically = true;
		public AnimationCullingType cullingType;

		private Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

		/// <summary>The state of a clip, made on demand (a clip that no file names has length 0).</summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (m_states.TryGetValue(name, out state)) return state;
				AnimationClip found = GetClip(name);
				if (found == null)
				{
					found = new AnimationClip();
					found.name = name;
				}
				state = new AnimationState();
				state.m_clip = found;
				m_states[name] = state;
				return state;
			}
		}

		public AnimationClip GetClip(string name)
		{
			foreach (AnimationClip c in clips) if (c != null && c.name == name) return c;
			if (clip != null && clip.name == name) return clip;
			return null;
		}

		public void AddClip(AnimationClip newClip, string newName)
		{
			AnimationClip named = new AnimationClip();
			named.name = newName;
			named.length = newClip == null ? 0 : newClip.length;
			List<AnimationClip> list = new List<AnimationClip>(clips);
			list.Add(named);
			clips = list.ToArray();
			m_states.Remove(newName);
		}

		public bool Play() { return clip != null && Play(clip.name); }

		/// <summary>Plays a clip from its start, stopping the others.</summary>
		public bool Play(string animation)
		{
			foreach (AnimationState s in m_states.Values) s.m_playing = false;
			AnimationState state = this[animation];
			state.time = 0.0f;
			state.enabled = true;
			state.m_playing = state.length > 0.0f;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in m_states.Values) { s.m_playing = false; s.time = 0.0f; }
		}

		public void Sample() { }

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_states.Values) if (IsPlaying(s.name)) return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state;
			return m_states.TryGetValue(name, out state) && state.m_playing;
		}

		/// <summary>Advances the playing clips by the frame's time.</summary>
		internal void Tick()
		{
			foreach (AnimationState s in m_states.Values)
			{
				if (!s.m_playing) continue;
				s.time += Time.deltaTime * s.speed;
				if (s.speed >= 0 ? s.time >= s.length : s.time <= 0) s.m_playing = false;
			}
		}
	}
}
