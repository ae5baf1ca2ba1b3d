using UnityEngine;

/// <summary>
/// Screen-space rectangle around an enemy's BoxCollider, in pixels: the min/max of its 8 bounds
/// corners seen by the main camera. Arrows hit-test against it instead of using physics.
/// </summary>
public class Bounds2DBox
{
	private Rect m_rect;

	/// <summary>
	/// Computes the box at once from the collider's current bounds.
	/// </summary>
	public Bounds2DBox(BoxCollider collider)
	{
		Position(collider);
	}

	/// <summary>
	/// Recomputes the box from the collider's current bounds. Without a main camera the box is
	/// left as it was.
	/// </summary>
	public void Position(BoxCollider collider)
	{
		Camera camera = Camera.main;
		if(collider == null || camera == null) {
			return;
		}

		Bounds bounds = collider.bounds;
		Vector3 center = bounds.center;
		Vector3 extents = bounds.extents;

		float minX = float.MaxValue;
		float minY = float.MaxValue;
		float maxX = float.MinValue;
		float maxY = float.MinValue;
		for(int i = 0; i < 8; i++) {
			Vector3 corner = new Vector3(
				center.x + ((i & 1) == 0 ? -extents.x : extents.x),
				center.y + ((i & 2) == 0 ? -extents.y : extents.y),
				center.z + ((i & 4) == 0 ? -extents.z : extents.z));
			Vector3 screen = camera.WorldToScreenPoint(corner);
			minX = Mathf.Min(minX, screen.x);
			minY = Mathf.Min(minY, screen.y);
			maxX = Mathf.Max(maxX, screen.x);
			maxY = Mathf.Max(maxY, screen.y);
		}

		m_rect = new Rect(minX, minY, maxX - minX, maxY - minY);
	}

	/// <summary>
	/// Whether the screen point's x and y lie inside the box (edges included); z is ignored.
	/// </summary>
	public bool Contains(Vector3 screenPoint)
	{
		return screenPoint.x >= m_rect.xMin && screenPoint.x <= m_rect.xMax
			&& screenPoint.y >= m_rect.yMin && screenPoint.y <= m_rect.yMax;
	}

	/// <summary>
	/// Middle of the box, in screen pixels.
	/// </summary>
	public Vector2 Center
	{
		get { return m_rect.center; }
	}
}
