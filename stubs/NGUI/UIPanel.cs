// Stand-in for NGUI's UIPanel (no rendering): a clipped rectangle centred on its object plus clipOffset.
using UnityEngine;

/// <summary>A clipping panel, as a scroll view uses it.</summary>
public class UIPanel : MonoBehaviour
{
	[SerializeField]
	private Vector2 m_clipOffset;

	[SerializeField]
	private Vector2 m_clipSize = new Vector2(1280f, 720f);

	/// <summary>Offset of the clip region from the panel's position.</summary>
	public Vector2 clipOffset
	{
		get { return m_clipOffset; }
		set { m_clipOffset = value; }
	}

	/// <summary>This object's transform.</summary>
	public Transform cachedTransform
	{
		get { return transform; }
	}

	/// <summary>This object.</summary>
	public GameObject cachedGameObject
	{
		get { return gameObject; }
	}

	/// <summary>Corners of the clip region in world space: bottom-left, top-left, top-right, bottom-right.</summary>
	public Vector3[] worldCorners
	{
		get
		{
			Vector3 center = transform.position + new Vector3(m_clipOffset.x, m_clipOffset.y, 0f);
			float halfWidth = m_clipSize.x * 0.5f;
			float halfHeight = m_clipSize.y * 0.5f;
			return new Vector3[]
			{
				center + new Vector3(-halfWidth, -halfHeight, 0f),
				center + new Vector3(-halfWidth, halfHeight, 0f),
				center + new Vector3(halfWidth, halfHeight, 0f),
				center + new Vector3(halfWidth, -halfHeight, 0f),
			};
		}
	}
}
