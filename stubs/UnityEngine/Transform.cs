// Stand-in for Unity's Transform: the hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Position, rotation and scale of an object, relative to its parent.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition = Vector3.zero;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value); }
		}

		public Transform root { get { return m_parent == null ? this : m_parent.root; } }

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index) { return m_children[index]; }

		public IEnumerator GetEnumerator() { return new List<Transform>(m_children).GetEnumerator(); }

		/// <summary>Re-parents, keeping the world position as Unity does.</summary>
		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			Quaternion worldRotation = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			bool wasRoot = m_parent == null;
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = newParent;
			if (newParent != null) newParent.m_children.Add(this);
			if (wasRoot != (newParent == null)) PlayerLoop.RootChanged(gameObject);
			if (worldPositionStays)
			{
				position = world;
				rotation = worldRotation;
			}
			bool isActive = gameObject.activeInHierarchy;
			if (!wasActive && isActive) PlayerLoop.Activate(gameObject);
			else if (wasActive && !isActive) PlayerLoop.Deactivate(gameObject);
		}

		/// <summary>A descendant by name or by a path of names.</summary>
		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_children)
				{
					if (child.gameObject.m_name == part) { next = child; break; }
				}
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild(string path) { return Find(path); }

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = Valid(value); } }

		/// <summary>An all-zero quaternion (as `new Quaternion()`) is taken as no rotation.</summary>
		private static Quaternion Valid(Quaternion q)
		{
			return q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w < 1e-6f ? Quaternion.identity : q;
		}
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		public Vector3 lossyScale
		{
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? Valid(value) : Quaternion.Inverse(m_parent.rotation) * Valid(value); }
		}

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (point - position);
			Vector3 scale = lossyScale;
			return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
		}

		private static float Divide(float a, float b) { return b == 0.0f ? 0.0f : a / b; }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		/// <summary>Moves in local space, as Unity's default Space.Self.</summary>
		public void Translate(Vector3 translation) { position = position + rotation * translation; }

		public void Rotate(Vector3 eulerAngles) { m_localRotation = m_localRotation * Quaternion.Euler(eulerAngles); }

		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 0.0f) rotation = Quaternion.LookRotation(direction, worldUp);
		}

		public void LookAt(Transform target) { LookAt(target.position); }

		public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(position, rotation, lossyScale); } }

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public bool IsChildOf(Transform other)
		{
			for (Transform t = this; t != null; t = t.m_parent) if (t == other) return true;
			return false;
		}
	}
}
