// Stand-in for Unity's Rect, Bounds and Ray: plain 2D rectangles, axis-aligned boxes and rays, as Unity does them.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// A 2D rectangle given by its corner (x, y) and its width and height.
	/// </summary>
	public struct Rect
	{
		private float m_x;
		private float m_y;
		private float m_width;
		private float m_height;

		/// <summary>Makes a rectangle from its corner and size.</summary>
		public Rect(float x, float y, float width, float height)
		{
			m_x = x;
			m_y = y;
			m_width = width;
			m_height = height;
		}

		/// <summary>Left edge.</summary>
		public float x { get { return m_x; } set { m_x = value; } }
		/// <summary>Bottom edge.</summary>
		public float y { get { return m_y; } set { m_y = value; } }
		/// <summary>Width.</summary>
		public float width { get { return m_width; } set { m_width = value; } }
		/// <summary>Height.</summary>
		public float height { get { return m_height; } set { m_height = value; } }

		/// <summary>Smallest x; setting it keeps xMax.</summary>
		public float xMin
		{
			get { return m_x; }
			set { float max = xMax; m_x = value; m_width = max - m_x; }
		}

		/// <summary>Largest x; setting it keeps xMin.</summary>
		public float xMax
		{
			get { return m_x + m_width; }
			set { m_width = value - m_x; }
		}

		/// <summary>Smallest y; setting it keeps yMax.</summary>
		public float yMin
		{
			get { return m_y; }
			set { float max = yMax; m_y = value; m_height = max - m_y; }
		}

		/// <summary>Largest y; setting it keeps yMin.</summary>
		public float yMax
		{
			get { return m_y + m_height; }
			set { m_height = value - m_y; }
		}

		/// <summary>Centre point.</summary>
		public Vector2 center { get { return new Vector2(m_x + m_width * 0.5f, m_y + m_height * 0.5f); } }

		/// <summary>(width, height).</summary>
		public Vector2 size { get { return new Vector2(m_width, m_height); } }

		/// <summary>True when the point lies inside (min edges included, max edges excluded).</summary>
		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		/// <summary>True when the point's x, y lie inside (z is ignored).</summary>
		public bool Contains(Vector3 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		/// <summary>True when all four values are equal.</summary>
		public static bool operator ==(Rect a, Rect b)
		{
			return a.m_x == b.m_x && a.m_y == b.m_y && a.m_width == b.m_width && a.m_height == b.m_height;
		}

		/// <summary>True when a value differs.</summary>
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }

		/// <summary>Exact equality.</summary>
		public override bool Equals(object other) { return other is Rect && this == (Rect)other; }

		/// <summary>Hash of the values.</summary>
		public override int GetHashCode()
		{
			return m_x.GetHashCode() ^ (m_width.GetHashCode() << 2) ^ (m_y.GetHashCode() >> 2) ^ (m_height.GetHashCode() >> 1);
		}

		/// <summary>"(x:.., y:.., width:.., height:..)" as Unity prints it.</summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})",
				m_x, m_y, m_width, m_height);
		}
	}

	/// <summary>
	/// An axis-aligned box given by its centre and extents (half its size).
	/// </summary>
	public struct Bounds
	{
		private Vector3 m_center;
		private Vector3 m_extents;

		/// <summary>Makes a box from its centre and full size.</summary>
		public Bounds(Vector3 center, Vector3 size)
		{
			m_center = center;
			m_extents = size * 0.5f;
		}

		/// <summary>Centre of the box.</summary>
		public Vector3 center { get { return m_center; } set { m_center = value; } }
		/// <summary>Full size of the box.</summary>
		public Vector3 size { get { return m_extents * 2.0f; } set { m_extents = value * 0.5f; } }
		/// <summary>Half the size of the box.</summary>
		public Vector3 extents { get { return m_extents; } set { m_extents = value; } }

		/// <summary>Smallest corner; setting it keeps max.</summary>
		public Vector3 min
		{
			get { return m_center - m_extents; }
			set { SetMinMax(value, max); }
		}

		/// <summary>Largest corner; setting it keeps min.</summary>
		public Vector3 max
		{
			get { return m_center + m_extents; }
			set { SetMinMax(min, value); }
		}

		/// <summary>Sets the box from its two corners.</summary>
		public void SetMinMax(Vector3 min, Vector3 max)
		{
			m_extents = (max - min) * 0.5f;
			m_center = min + m_extents;
		}

		/// <summary>True when the two boxes overlap (touching counts).</summary>
		public bool Intersects(Bounds bounds)
		{
			Vector3 aMin = min, aMax = max, bMin = bounds.min, bMax = bounds.max;
			return aMin.x <= bMax.x && aMax.x >= bMin.x
				&& aMin.y <= bMax.y && aMax.y >= bMin.y
				&& aMin.z <= bMax.z && aMax.z >= bMin.z;
		}

		/// <summary>True when the point is inside the box (faces included).</summary>
		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x
				&& point.y >= lo.y && point.y <= hi.y
				&& point.z >= lo.z && point.z <= hi.z;
		}

		/// <summary>Grows the box to hold the point.</summary>
		public void Encapsulate(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			SetMinMax(
				new Vector3(Math.Min(lo.x, point.x), Math.Min(lo.y, point.y), Math.Min(lo.z, point.z)),
				new Vector3(Math.Max(hi.x, point.x), Math.Max(hi.y, point.y), Math.Max(hi.z, point.z)));
		}

		/// <summary>Grows the box to hold the other box.</summary>
		public void Encapsulate(Bounds bounds)
		{
			Encapsulate(bounds.min);
			Encapsulate(bounds.max);
		}

		/// <summary>True when centre and extents are (nearly) equal.</summary>
		public static bool operator ==(Bounds a, Bounds b) { return a.m_center == b.m_center && a.m_extents == b.m_extents; }
		/// <summary>True when centre or extents differ.</summary>
		public static bool operator !=(Bounds a, Bounds b) { return !(a == b); }

		/// <summary>Exact equality.</summary>
		public override bool Equals(object other)
		{
			if (!(other is Bounds)) return false;
			Bounds b = (Bounds)other;
			return m_center.Equals(b.m_center) && m_extents.Equals(b.m_extents);
		}

		/// <summary>Hash of centre and extents.</summary>
		public override int GetHashCode() { return m_center.GetHashCode() ^ (m_extents.GetHashCode() << 2); }

		/// <summary>"Center: (..), Extents: (..)" as Unity prints it.</summary>
		public override string ToString() { return "Center: " + m_center + ", Extents: " + m_extents; }
	}

	/// <summary>
	/// A ray from an origin along a unit direction.
	/// </summary>
	public struct Ray
	{
		private Vector3 m_origin;
		private Vector3 m_direction;

		/// <summary>Makes a ray; the direction is normalized.</summary>
		public Ray(Vector3 origin, Vector3 direction)
		{
			m_origin = origin;
			m_direction = direction.normalized;
		}

		/// <summary>Start point.</summary>
		public Vector3 origin { get { return m_origin; } set { m_origin = value; } }
		/// <summary>Unit direction (normalized when set).</summary>
		public Vector3 direction { get { return m_direction; } set { m_direction = value.normalized; } }

		/// <summary>The point at distance along the ray.</summary>
		public Vector3 GetPoint(float distance) { return m_origin + m_direction * distance; }

		/// <summary>"Origin: (..), Dir: (..)" as Unity prints it.</summary>
		public override string ToString() { return "Origin: " + m_origin + ", Dir: " + m_direction; }
	}
}
