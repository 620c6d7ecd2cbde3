// Stand-in for UnityEngine.Quaternion: rotations (Euler angles in degrees, Z then X then Y as Unity applies them).
using System;

namespace UnityEngine
{
	[Serializable]
	public partial struct Quaternion : IEquatable<Quaternion>
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float aX, float aY, float aZ, float aW) { x = aX; y = aY; z = aZ; w = aW; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion Euler(float aX, float aY, float aZ)
		{
			return AngleAxis(aY, Vector3.up) * AngleAxis(aX, Vector3.right) * AngleAxis(aZ, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 aEuler) { return Euler(aEuler.x, aEuler.y, aEuler.z); }

		public static Quaternion AngleAxis(float aAngle, Vector3 aAxis)
		{
			Vector3 n = aAxis.normalized;
			double half = aAngle * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}

		public static Quaternion Inverse(Quaternion aQ)
		{
			float n = aQ.x * aQ.x + aQ.y * aQ.y + aQ.z * aQ.z + aQ.w * aQ.w;
			return n == 0f ? identity : new Quaternion(-aQ.x / n, -aQ.y / n, -aQ.z / n, aQ.w / n);
		}

		public static float Dot(Quaternion aA, Quaternion aB) { return aA.x * aB.x + aA.y * aB.y + aA.z * aB.z + aA.w * aB.w; }

		public static float Angle(Quaternion aA, Quaternion aB)
		{
			float d = Math.Min(Math.Abs(Dot(aA, aB)), 1f);
			return d > 0.999999f ? 0f : (float)(Math.Acos(d) * 2.0 * 180.0 / Math.PI);
		}

		/// <summary>
		/// Unity's Lerp blends the components linearly and then normalizes, while this stub calls
		/// Slerp, so halfway results differ slightly from Unity's when the two rotations are far
		/// apart.
		/// </summary>
		public static Quaternion Lerp(Quaternion aA, Quaternion aB, float aT) { return Slerp(aA, aB, aT); }

		public static Quaternion Slerp(Quaternion aA, Quaternion aB, float aT)
		{
			aT = Mathf.Clamp01(aT);
			float cos = Dot(aA, aB);
			if (cos < 0f)
			{
				aB = new Quaternion(-aB.x, -aB.y, -aB.z, -aB.w);
				cos = -cos;
			}
			float k0 = 1f - aT, k1 = aT;
			if (cos < 0.9995f)
			{
				double angle = Math.Acos(cos), sin = Math.Sin(angle);
				k0 = (float)(Math.Sin((1f - aT) * angle) / sin);
				k1 = (float)(Math.Sin(aT * angle) / sin);
			}
			Quaternion q = new Quaternion(aA.x * k0 + aB.x * k1, aA.y * k0 + aB.y * k1, aA.z * k0 + aB.z * k1, aA.w * k0 + aB.w * k1);
			float m = (float)Math.Sqrt(Dot(q, q));
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public Vector3 eulerAngles
		{
			get
			{
				// Inverse of Euler: R = Ry * Rx * Rz.
				float sx = 2f * (w * x - y * z);
				float ex = Math.Abs(sx) >= 1f ? Math.Sign(sx) * 90f : (float)(Math.Asin(sx) * 180.0 / Math.PI);
				float ey = (float)(Math.Atan2(2f * (w * y + x * z), 1f - 2f * (x * x + y * y)) * 180.0 / Math.PI);
				float ez = (float)(Math.Atan2(2f * (w * z + x * y), 1f - 2f * (x * x + z * z)) * 180.0 / Math.PI);
				return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
			}
			set { this = Euler(value); }
		}

		private static float Wrap(float aAngle)
		{
			aAngle %= 360f;
			return aAngle < 0f ? aAngle + 360f : aAngle;
		}

		public static Quaternion operator *(Quaternion aA, Quaternion aB)
		{
			return new Quaternion(
				aA.w * aB.x + aA.x * aB.w + aA.y * aB.z - aA.z * aB.y,
				aA.w * aB.y + aA.y * aB.w + aA.z * aB.x - aA.x * aB.z,
				aA.w * aB.z + aA.z * aB.w + aA.x * aB.y - aA.y * aB.x,
				aA.w * aB.w - aA.x * aB.x - aA.y * aB.y - aA.z * aB.z);
		}

		public static Vector3 operator *(Quaternion aQ, Vector3 aV)
		{
			Vector3 u = new Vector3(aQ.x, aQ.y, aQ.z);
			Vector3 t = 2f * Vector3.Cross(u, aV);
			return aV + aQ.w * t + Vector3.Cross(u, t);
		}

		public static bool operator ==(Quaternion aA, Quaternion aB) { return Dot(aA, aB) > 0.999999f; }
		public static bool operator !=(Quaternion aA, Quaternion aB) { return !(aA == aB); }

		public bool Equals(Quaternion aOther) { return x.Equals(aOther.x) && y.Equals(aOther.y) && z.Equals(aOther.z) && w.Equals(aOther.w); }
		public override bool Equals(object aOther) { return aOther is Quaternion q && Equals(q); }
		public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }
		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}
}
