// Stand-in for Unity's Color: an RGBA colour with components in [0, 1] (no rendering).
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// An RGBA colour, each component normally in [0, 1].
	/// </summary>
	public struct Color
	{
		/// <summary>Red.</summary>
		public float r;
		/// <summary>Green.</summary>
		public float g;
		/// <summary>Blue.</summary>
		public float b;
		/// <summary>Alpha (1 is opaque).</summary>
		public float a;

		/// <summary>Makes a colour from its components.</summary>
		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		/// <summary>Makes an opaque colour.</summary>
		public Color(float r, float g, float b) : this(r, g, b, 1.0f) {}

		/// <summary>(0, 0, 0, 1).</summary>
		public static Color black { get { return new Color(0.0f, 0.0f, 0.0f, 1.0f); } }
		/// <summary>(1, 1, 1, 1).</summary>
		public static Color white { get { return new Color(1.0f, 1.0f, 1.0f, 1.0f); } }
		/// <summary>(0.5, 0.5, 0.5, 1).</summary>
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1.0f); } }
		/// <summary>(0.5, 0.5, 0.5, 1).</summary>
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1.0f); } }
		/// <summary>(1, 0, 0, 1).</summary>
		public static Color red { get { return new Color(1.0f, 0.0f, 0.0f, 1.0f); } }
		/// <summary>(0, 1, 0, 1).</summary>
		public static Color green { get { return new Color(0.0f, 1.0f, 0.0f, 1.0f); } }
		/// <summary>(0, 0, 1, 1).</summary>
		public static Color blue { get { return new Color(0.0f, 0.0f, 1.0f, 1.0f); } }
		/// <summary>(0, 0, 0, 0).</summary>
		public static Color clear { get { return new Color(0.0f, 0.0f, 0.0f, 0.0f); } }

		/// <summary>Interpolates from a to b by t clamped to [0, 1].</summary>
		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		/// <summary>Component-wise product.</summary>
		public static Color operator *(Color x, Color y) { return new Color(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a); }
		/// <summary>Scales every component.</summary>
		public static Color operator *(Color x, float d) { return new Color(x.r * d, x.g * d, x.b * d, x.a * d); }

		/// <summary>True when the colours are (nearly) equal, as Unity compares them.</summary>
		public static bool operator ==(Color x, Color y)
		{
			float dr = x.r - y.r, dg = x.g - y.g, db = x.b - y.b, da = x.a - y.a;
			return dr * dr + dg * dg + db * db + da * da < 1e-10f;
		}

		/// <summary>True when the colours differ.</summary>
		public static bool operator !=(Color x, Color y) { return !(x == y); }

		/// <summary>Exact component equality.</summary>
		public override bool Equals(object other)
		{
			if (!(other is Color)) return false;
			Color c = (Color)other;
			return r.Equals(c.r) && g.Equals(c.g) && b.Equals(c.b) && a.Equals(c.a);
		}

		/// <summary>Hash of the components.</summary>
		public override int GetHashCode()
		{
			return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1);
		}

		/// <summary>"RGBA(r, g, b, a)" with three decimals, as Unity prints it.</summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}
}
