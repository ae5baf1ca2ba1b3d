// Stand-in for Unity's Vector2, Vector3, Quaternion and Matrix4x4: the vector, rotation and matrix maths, as Unity does it.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// A 2D vector (screen points, drag deltas, clip offsets).
	/// </summary>
	public struct Vector2
	{
		/// <summary>Smallest distance at which two vectors are still different (as Unity's kEpsilon).</summary>
		public const float kEpsilon = 1e-5f;

		/// <summary>X component.</summary>
		public float x;
		/// <summary>Y component.</summary>
		public float y;

		/// <summary>Makes a vector from its components.</summary>
		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>(0, 0).</summary>
		public static Vector2 zero { get { return new Vector2(0.0f, 0.0f); } }
		/// <summary>(1, 1).</summary>
		public static Vector2 one { get { return new Vector2(1.0f, 1.0f); } }

		/// <summary>Length of the vector.</summary>
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		/// <summary>Squared length of the vector.</summary>
		public float sqrMagnitude { get { return x * x + y * y; } }

		/// <summary>The vector scaled to length 1, or zero when it is too small.</summary>
		public Vector2 normalized
		{
			get
			{
				float length = magnitude;
				return length > kEpsilon ? this / length : zero;
			}
		}

		/// <summary>Distance between two points.</summary>
		public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }

		/// <summary>Interpolates from a to b by t clamped to [0, 1].</summary>
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}

		/// <summary>Component-wise sum.</summary>
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		/// <summary>Component-wise difference.</summary>
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		/// <summary>Negation.</summary>
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		/// <summary>Scales by a number.</summary>
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		/// <summary>Scales by a number.</summary>
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		/// <summary>Divides by a number.</summary>
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		/// <summary>True when the vectors are within kEpsilon of each other.</summary>
		public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < kEpsilon * kEpsilon; }
		/// <summary>True when the vectors are farther apart than kEpsilon.</summary>
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

		/// <summary>Drops z.</summary>
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		/// <summary>Adds z = 0.</summary>
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0.0f); }

		/// <summary>Exact component equality.</summary>
		public override bool Equals(object other)
		{
			if (!(other is Vector2)) return false;
			Vector2 v = (Vector2)other;
			return x.Equals(v.x) && y.Equals(v.y);
		}

		/// <summary>Hash of the components.</summary>
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }

		/// <summary>"(x, y)" with one decimal, as Unity prints it.</summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
		}
	}

	/// <summary>
	/// A 3D vector: positions, directions, scales.
	/// </summary>
	public struct Vector3
	{
		/// <summary>Smallest distance at which two vectors are still different (as Unity's kEpsilon).</summary>
		public const float kEpsilon = 1e-5f;

		/// <summary>X component.</summary>
		public float x;
		/// <summary>Y component.</summary>
		public float y;
		/// <summary>Z component.</summary>
		public float z;

		/// <summary>Makes a vector from its components.</summary>
		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>Makes a vector with z = 0.</summary>
		public Vector3(float x, float y)
		{
			this.x = x;
			this.y = y;
			this.z = 0.0f;
		}

		/// <summary>(0, 0, 0).</summary>
		public static Vector3 zero { get { return new Vector3(0.0f, 0.0f, 0.0f); } }
		/// <summary>(1, 1, 1).</summary>
		public static Vector3 one { get { return new Vector3(1.0f, 1.0f, 1.0f); } }
		/// <summary>(0, 1, 0).</summary>
		public static Vector3 up { get { return new Vector3(0.0f, 1.0f, 0.0f); } }
		/// <summary>(0, -1, 0).</summary>
		public static Vector3 down { get { return new Vector3(0.0f, -1.0f, 0.0f); } }
		/// <summary>(-1, 0, 0).</summary>
		public static Vector3 left { get { return new Vector3(-1.0f, 0.0f, 0.0f); } }
		/// <summary>(1, 0, 0).</summary>
		public static Vector3 right { get { return new Vector3(1.0f, 0.0f, 0.0f); } }
		/// <summary>(0, 0, 1).</summary>
		public static Vector3 forward { get { return new Vector3(0.0f, 0.0f, 1.0f); } }
		/// <summary>(0, 0, -1).</summary>
		public static Vector3 back { get { return new Vector3(0.0f, 0.0f, -1.0f); } }

		/// <summary>Length of the vector.</summary>
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		/// <summary>Squared length of the vector.</summary>
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		/// <summary>The vector scaled to length 1, or zero when it is too small.</summary>
		public Vector3 normalized { get { return Normalize(this); } }

		/// <summary>Scales this vector to length 1, or makes it zero when it is too small.</summary>
		public void Normalize() { this = Normalize(this); }

		/// <summary>The vector scaled to length 1, or zero when it is too small.</summary>
		public static Vector3 Normalize(Vector3 value)
		{
			float length = value.magnitude;
			return length > kEpsilon ? value / length : zero;
		}

		/// <summary>Distance between two points.</summary>
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		/// <summary>Dot product.</summary>
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		/// <summary>Cross product (left-handed, as Unity).</summary>
		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		/// <summary>Component-wise product.</summary>
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		/// <summary>Multiplies this vector component-wise by scale.</summary>
		public void Scale(Vector3 scale)
		{
			x *= scale.x;
			y *= scale.y;
			z *= scale.z;
		}

		/// <summary>Interpolates from a to b by t clamped to [0, 1].</summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		/// <summary>Moves current towards target by at most maxDistanceDelta, without overshooting.</summary>
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 delta = target - current;
			float distance = delta.magnitude;
			if (distance <= maxDistanceDelta || distance == 0.0f) return target;
			return current + delta / distance * maxDistanceDelta;
		}

		/// <summary>Component-wise sum.</summary>
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		/// <summary>Component-wise difference.</summary>
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		/// <summary>Negation.</summary>
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		/// <summary>Scales by a number.</summary>
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		/// <summary>Scales by a number.</summary>
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		/// <summary>Divides by a number.</summary>
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		/// <summary>True when the vectors are within kEpsilon of each other.</summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < kEpsilon * kEpsilon; }
		/// <summary>True when the vectors are farther apart than kEpsilon.</summary>
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		/// <summary>Exact component equality.</summary>
		public override bool Equals(object other)
		{
			if (!(other is Vector3)) return false;
			Vector3 v = (Vector3)other;
			return x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
		}

		/// <summary>Hash of the components.</summary>
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }

		/// <summary>"(x, y, z)" with one decimal, as Unity prints it.</summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	/// <summary>
	/// A rotation as a quaternion (x, y, z, w). Euler angles are in degrees, applied z, then x, then y, as Unity does.
	/// </summary>
	public struct Quaternion
	{
		/// <summary>Tolerance of the dot product in ==, as Unity's kEpsilon.</summary>
		public const float kEpsilon = 1e-6f;

		/// <summary>X component.</summary>
		public float x;
		/// <summary>Y component.</summary>
		public float y;
		/// <summary>Z component.</summary>
		public float z;
		/// <summary>W component.</summary>
		public float w;

		/// <summary>Makes a quaternion from its components.</summary>
		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		/// <summary>No rotation.</summary>
		public static Quaternion identity { get { return new Quaternion(0.0f, 0.0f, 0.0f, 1.0f); } }

		/// <summary>The rotation as Euler angles in degrees, each in [0, 360).</summary>
		public Vector3 eulerAngles
		{
			get { return ToEuler(this); }
			set { this = Euler(value); }
		}

		/// <summary>Rotation by z degrees around z, then x around x, then y around y.</summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			Quaternion qx = AngleAxis(x, Vector3.right);
			Quaternion qy = AngleAxis(y, Vector3.up);
			Quaternion qz = AngleAxis(z, Vector3.forward);
			return qy * qx * qz;
		}

		/// <summary>Rotation from Euler angles in degrees.</summary>
		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		/// <summary>Rotation by angle degrees around axis.</summary>
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			double half = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}

		/// <summary>Rotation whose forward (z) axis looks along forward, with its up axis towards Vector3.up.</summary>
		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

		/// <summary>Rotation whose forward (z) axis looks along forward, with its up axis towards upwards.
		/// A zero forward gives identity.</summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			if (f == Vector3.zero) return identity;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1e-12f)
			{
				// Forward is parallel to up: take the world right axis, made square to forward.
				r = Vector3.right - f * Vector3.Dot(Vector3.right, f);
				if (r.sqrMagnitude < 1e-12f) r = Vector3.Cross(Vector3.forward, f);
			}
			r.Normalize();
			Vector3 u = Vector3.Cross(f, r);
			return FromAxes(r, u, f);
		}

		/// <summary>The opposite rotation (the conjugate, for a unit quaternion).</summary>
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		/// <summary>Dot product of two quaternions.</summary>
		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		/// <summary>Angle in degrees between two rotations.</summary>
		public static float Angle(Quaternion a, Quaternion b)
		{
			float dot = Math.Min(Math.Abs(Dot(a, b)), 1.0f);
			return dot > 1.0f - kEpsilon ? 0.0f : (float)(Math.Acos(dot) * 2.0 * Mathf.Rad2Deg);
		}

		/// <summary>Rotation lhs applied after rhs.</summary>
		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		/// <summary>Rotates a vector (Unity's formula: a zero quaternion leaves the vector as it is).</summary>
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float x2 = q.x * 2.0f, y2 = q.y * 2.0f, z2 = q.z * 2.0f;
			float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
			float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
			float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			return new Vector3(
				(1.0f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
				(xy + wz) * v.x + (1.0f - (xx + zz)) * v.y + (yz - wx) * v.z,
				(xz - wy) * v.x + (yz + wx) * v.y + (1.0f - (xx + yy)) * v.z);
		}

		/// <summary>True when both are (nearly) the same rotation, as Unity: dot product above 1 - kEpsilon.</summary>
		public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 1.0f - kEpsilon; }
		/// <summary>True when the rotations differ.</summary>
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

		/// <summary>Exact component equality.</summary>
		public override bool Equals(object other)
		{
			if (!(other is Quaternion)) return false;
			Quaternion q = (Quaternion)other;
			return x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
		}

		/// <summary>Hash of the components.</summary>
		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		}

		/// <summary>"(x, y, z, w)" with one decimal, as Unity prints it.</summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}

		/// <summary>The quaternion of the rotation whose columns are the given right, up and forward axes.</summary>
		internal static Quaternion FromAxes(Vector3 r, Vector3 u, Vector3 f)
		{
			// Rotation matrix with columns r, u, f: m[row, col].
			float m00 = r.x, m01 = u.x, m02 = f.x;
			float m10 = r.y, m11 = u.y, m12 = f.y;
			float m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0.0f)
			{
				float s = (float)Math.Sqrt(trace + 1.0f) * 2.0f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1.0f + m00 - m11 - m22) * 2.0f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1.0f + m11 - m00 - m22) * 2.0f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1.0f + m22 - m00 - m11) * 2.0f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return q;
		}

		/// <summary>Euler angles (z, then x, then y) of a rotation, in degrees in [0, 360).</summary>
		private static Vector3 ToEuler(Quaternion q)
		{
			Vector3 r = q * Vector3.right;
			Vector3 u = q * Vector3.up;
			Vector3 f = q * Vector3.forward;
			// With R = Ry * Rx * Rz: m12 = -sin(x), m02 = sin(y) cos(x), m22 = cos(y) cos(x), m10 = cos(x) sin(z), m11 = cos(x) cos(z).
			float sinX = Mathf.Clamp(-f.y, -1.0f, 1.0f);
			double ex = Math.Asin(sinX);
			double ey, ez;
			if (Math.Abs(sinX) < 0.9999f)
			{
				ey = Math.Atan2(f.x, f.z);
				ez = Math.Atan2(r.y, u.y);
			}
			else
			{
				// Gimbal lock: all of the turn about the vertical is put in y.
				ey = Math.Atan2(-r.z, r.x);
				ez = 0.0;
			}
			return new Vector3(Wrap360(ex), Wrap360(ey), Wrap360(ez));
		}

		private static float Wrap360(double radians)
		{
			float degrees = (float)(radians * Mathf.Rad2Deg);
			degrees %= 360.0f;
			if (degrees < 0.0f) degrees += 360.0f;
			if (degrees >= 360.0f) degrees -= 360.0f;
			return degrees + 0.0f; // turns -0 into 0
		}
	}

	/// <summary>
	/// A 4x4 transform matrix (row, column), as Unity's: TRS, products, inverse, point and vector transforms.
	/// </summary>
	public struct Matrix4x4
	{
		/// <summary>Element (row, column).</summary>
		public float m00, m01, m02, m03;
		/// <summary>Element (row, column).</summary>
		public float m10, m11, m12, m13;
		/// <summary>Element (row, column).</summary>
		public float m20, m21, m22, m23;
		/// <summary>Element (row, column).</summary>
		public float m30, m31, m32, m33;

		/// <summary>The identity matrix.</summary>
		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1.0f; m.m11 = 1.0f; m.m22 = 1.0f; m.m33 = 1.0f;
				return m;
			}
		}

		/// <summary>The zero matrix.</summary>
		public static Matrix4x4 zero { get { return new Matrix4x4(); } }

		/// <summary>Element at row, column.</summary>
		public float this[int row, int column]
		{
			get { return this[row + column * 4]; }
			set { this[row + column * 4] = value; }
		}

		/// <summary>Element by column-major index (row + column * 4), as Unity.</summary>
		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30;
					case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31;
					case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32;
					case 12: return m03; case 13: return m13; case 14: return m23; case 15: return m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: m00 = value; break; case 1: m10 = value; break; case 2: m20 = value; break; case 3: m30 = value; break;
					case 4: m01 = value; break; case 5: m11 = value; break; case 6: m21 = value; break; case 7: m31 = value; break;
					case 8: m02 = value; break; case 9: m12 = value; break; case 10: m22 = value; break; case 11: m32 = value; break;
					case 12: m03 = value; break; case 13: m13 = value; break; case 14: m23 = value; break; case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		/// <summary>Translation, then rotation, then scale: M * p = pos + q * (s * p).</summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 r = q * new Vector3(s.x, 0.0f, 0.0f);
			Vector3 u = q * new Vector3(0.0f, s.y, 0.0f);
			Vector3 f = q * new Vector3(0.0f, 0.0f, s.z);
			Matrix4x4 m = new Matrix4x4();
			m.m00 = r.x; m.m01 = u.x; m.m02 = f.x; m.m03 = pos.x;
			m.m10 = r.y; m.m11 = u.y; m.m12 = f.y; m.m13 = pos.y;
			m.m20 = r.z; m.m21 = u.z; m.m22 = f.z; m.m23 = pos.z;
			m.m33 = 1.0f;
			return m;
		}

		/// <summary>Matrix product.</summary>
		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 m = new Matrix4x4();
			for (int row = 0; row < 4; row++)
			{
				for (int col = 0; col < 4; col++)
				{
					float sum = 0.0f;
					for (int k = 0; k < 4; k++) sum += a[row, k] * b[k, col];
					m[row, col] = sum;
				}
			}
			return m;
		}

		/// <summary>Transforms a point, with the projective divide.</summary>
		public Vector3 MultiplyPoint(Vector3 p)
		{
			Vector3 v = MultiplyPoint3x4(p);
			float w = m30 * p.x + m31 * p.y + m32 * p.z + m33;
			return w == 0.0f ? v : v / w;
		}

		/// <summary>Transforms a point by the affine part.</summary>
		public Vector3 MultiplyPoint3x4(Vector3 p)
		{
			return new Vector3(
				m00 * p.x + m01 * p.y + m02 * p.z + m03,
				m10 * p.x + m11 * p.y + m12 * p.z + m13,
				m20 * p.x + m21 * p.y + m22 * p.z + m23);
		}

		/// <summary>Transforms a direction (no translation).</summary>
		public Vector3 MultiplyVector(Vector3 v)
		{
			return new Vector3(
				m00 * v.x + m01 * v.y + m02 * v.z,
				m10 * v.x + m11 * v.y + m12 * v.z,
				m20 * v.x + m21 * v.y + m22 * v.z);
		}

		/// <summary>The inverse matrix, or zero when the matrix is singular.</summary>
		public Matrix4x4 inverse
		{
			get
			{
				// Gauss-Jordan elimination with partial pivoting, in double precision.
				double[,] a = new double[4, 8];
				for (int r = 0; r < 4; r++)
				{
					for (int c = 0; c < 4; c++) a[r, c] = this[r, c];
					a[r, 4 + r] = 1.0;
				}
				for (int col = 0; col < 4; col++)
				{
					int pivot = col;
					for (int r = col + 1; r < 4; r++) if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col])) pivot = r;
					if (Math.Abs(a[pivot, col]) < 1e-12) return zero;
					for (int c = 0; c < 8; c++)
					{
						double t = a[col, c]; a[col, c] = a[pivot, c]; a[pivot, c] = t;
					}
					double d = a[col, col];
					for (int c = 0; c < 8; c++) a[col, c] /= d;
					for (int r = 0; r < 4; r++)
					{
						if (r == col || a[r, col] == 0.0) continue;
						double f = a[r, col];
						for (int c = 0; c < 8; c++) a[r, c] -= f * a[col, c];
					}
				}
				Matrix4x4 m = new Matrix4x4();
				for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) m[r, c] = (float)a[r, 4 + c];
				return m;
			}
		}

		/// <summary>True when all elements are equal.</summary>
		public static bool operator ==(Matrix4x4 a, Matrix4x4 b)
		{
			for (int i = 0; i < 16; i++) if (a[i] != b[i]) return false;
			return true;
		}

		/// <summary>True when an element differs.</summary>
		public static bool operator !=(Matrix4x4 a, Matrix4x4 b) { return !(a == b); }

		/// <summary>Exact element equality.</summary>
		public override bool Equals(object other) { return other is Matrix4x4 && this == (Matrix4x4)other; }

		/// <summary>Hash of the elements.</summary>
		public override int GetHashCode()
		{
			int hash = 0;
			for (int i = 0; i < 16; i++) hash = hash * 31 + this[i].GetHashCode();
			return hash;
		}

		/// <summary>Four tab-separated rows with five decimals, as Unity prints it.</summary>
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int r = 0; r < 4; r++)
			{
				sb.AppendFormat(CultureInfo.InvariantCulture, "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n",
					this[r, 0], this[r, 1], this[r, 2], this[r, 3]);
			}
			return sb.ToString();
		}
	}
}
