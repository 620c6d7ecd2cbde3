// Stand-in for UnityEngine.Vector2, Vector3 and Vector4: the usual vector math.
using System;

namespace UnityEngine
{
	[Serializable]
	public partial struct Vector2 : IEquatable<Vector2>
	{
		public float x;
		public float y;

		public Vector2(float aX, float aY) { x = aX; y = aY; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }
		public static Vector2 up { get { return new Vector2(0f, 1f); } }
		public static Vector2 down { get { return new Vector2(0f, -1f); } }
		public static Vector2 left { get { return new Vector2(-1f, 0f); } }
		public static Vector2 right { get { return new Vector2(1f, 0f); } }

		public float this[int aIndex]
		{
			// Any index other than 0 reads or writes y here, unlike Unity, which throws
			// IndexOutOfRangeException for any index but 0 and 1.
			get { return aIndex == 0 ? x : y; }
			set { if (aIndex == 0) { x = value; } else { y = value; } }
		}

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public void Normalize() { this = normalized; }
		public void Set(float aX, float aY) { x = aX; y = aY; }

		public static float Distance(Vector2 aA, Vector2 aB) { return (aA - aB).magnitude; }
		public static float Dot(Vector2 aA, Vector2 aB) { return aA.x * aB.x + aA.y * aB.y; }
		public static Vector2 Lerp(Vector2 aA, Vector2 aB, float aT) { aT = Mathf.Clamp01(aT); return aA + (aB - aA) * aT; }
		public static Vector2 LerpUnclamped(Vector2 aA, Vector2 aB, float aT) { return aA + (aB - aA) * aT; }
		public static Vector2 Scale(Vector2 aA, Vector2 aB) { return new Vector2(aA.x * aB.x, aA.y * aB.y); }
		public static Vector2 Min(Vector2 aA, Vector2 aB) { return new Vector2(Math.Min(aA.x, aB.x), Math.Min(aA.y, aB.y)); }
		public static Vector2 Max(Vector2 aA, Vector2 aB) { return new Vector2(Math.Max(aA.x, aB.x), Math.Max(aA.y, aB.y)); }
		public static float Angle(Vector2 aFrom, Vector2 aTo)
		{
			float d = (float)Math.Sqrt(aFrom.sqrMagnitude * aTo.sqrMagnitude);
			return d < 1e-15f ? 0f : (float)Math.Acos(Mathf.Clamp(Dot(aFrom, aTo) / d, -1f, 1f)) * Mathf.Rad2Deg;
		}

		public static Vector2 MoveTowards(Vector2 aCurrent, Vector2 aTarget, float aMaxDelta)
		{
			Vector2 delta = aTarget - aCurrent;
			float m = delta.magnitude;
			return m <= aMaxDelta || m == 0f ? aTarget : aCurrent + delta / m * aMaxDelta;
		}

		public static Vector2 operator +(Vector2 aA, Vector2 aB) { return new Vector2(aA.x + aB.x, aA.y + aB.y); }
		public static Vector2 operator -(Vector2 aA, Vector2 aB) { return new Vector2(aA.x - aB.x, aA.y - aB.y); }
		public static Vector2 operator -(Vector2 aA) { return new Vector2(-aA.x, -aA.y); }
		public static Vector2 operator *(Vector2 aA, float aD) { return new Vector2(aA.x * aD, aA.y * aD); }
		public static Vector2 operator *(float aD, Vector2 aA) { return new Vector2(aA.x * aD, aA.y * aD); }
		public static Vector2 operator *(Vector2 aA, Vector2 aB) { return new Vector2(aA.x * aB.x, aA.y * aB.y); }
		public static Vector2 operator /(Vector2 aA, float aD) { return new Vector2(aA.x / aD, aA.y / aD); }
		public static bool operator ==(Vector2 aA, Vector2 aB) { return (aA - aB).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector2 aA, Vector2 aB) { return !(aA == aB); }
		public static implicit operator Vector2(Vector3 aV) { return new Vector2(aV.x, aV.y); }
		public static implicit operator Vector3(Vector2 aV) { return new Vector3(aV.x, aV.y, 0f); }

		public bool Equals(Vector2 aOther) { return x.Equals(aOther.x) && y.Equals(aOther.y); }
		public override bool Equals(object aOther) { return aOther is Vector2 v && Equals(v); }
		public override int GetHashCode() { return HashCode.Combine(x, y); }
		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
	}

	[Serializable]
	public partial struct Vector3 : IEquatable<Vector3>
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float aX, float aY, float aZ) { x = aX; y = aY; z = aZ; }
		public Vector3(float aX, float aY) { x = aX; y = aY; z = 0f; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

		public float this[int aIndex]
		{
			// Any index above 1 reads or writes z here, and so does a negative one, unlike Unity,
			// which throws IndexOutOfRangeException outside 0 to 2.
			get { return aIndex == 0 ? x : aIndex == 1 ? y : z; }
			set { if (aIndex == 0) { x = value; } else if (aIndex == 1) { y = value; } else { z = value; } }
		}

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public void Normalize() { this = normalized; }
		public void Set(float aX, float aY, float aZ) { x = aX; y = aY; z = aZ; }

		public static float Distance(Vector3 aA, Vector3 aB) { return (aA - aB).magnitude; }
		public static float Dot(Vector3 aA, Vector3 aB) { return aA.x * aB.x + aA.y * aB.y + aA.z * aB.z; }
		public static Vector3 Cross(Vector3 aA, Vector3 aB) { return new Vector3(aA.y * aB.z - aA.z * aB.y, aA.z * aB.x - aA.x * aB.z, aA.x * aB.y - aA.y * aB.x); }
		public static Vector3 Lerp(Vector3 aA, Vector3 aB, float aT) { aT = Mathf.Clamp01(aT); return aA + (aB - aA) * aT; }
		public static Vector3 LerpUnclamped(Vector3 aA, Vector3 aB, float aT) { return aA + (aB - aA) * aT; }
		public static Vector3 Scale(Vector3 aA, Vector3 aB) { return new Vector3(aA.x * aB.x, aA.y * aB.y, aA.z * aB.z); }
		public static Vector3 Min(Vector3 aA, Vector3 aB) { return new Vector3(Math.Min(aA.x, aB.x), Math.Min(aA.y, aB.y), Math.Min(aA.z, aB.z)); }
		public static Vector3 Max(Vector3 aA, Vector3 aB) { return new Vector3(Math.Max(aA.x, aB.x), Math.Max(aA.y, aB.y), Math.Max(aA.z, aB.z)); }
		public static Vector3 ClampMagnitude(Vector3 aV, float aMax) { return aV.sqrMagnitude > aMax * aMax ? aV.normalized * aMax : aV; }
		public static float Angle(Vector3 aFrom, Vector3 aTo)
		{
			float d = (float)Math.Sqrt(aFrom.sqrMagnitude * aTo.sqrMagnitude);
			return d < 1e-15f ? 0f : (float)Math.Acos(Mathf.Clamp(Dot(aFrom, aTo) / d, -1f, 1f)) * Mathf.Rad2Deg;
		}

		public static Vector3 MoveTowards(Vector3 aCurrent, Vector3 aTarget, float aMaxDelta)
		{
			Vector3 delta = aTarget - aCurrent;
			float m = delta.magnitude;
			return m <= aMaxDelta || m == 0f ? aTarget : aCurrent + delta / m * aMaxDelta;
		}

		public static Vector3 operator +(Vector3 aA, Vector3 aB) { return new Vector3(aA.x + aB.x, aA.y + aB.y, aA.z + aB.z); }
		public static Vector3 operator -(Vector3 aA, Vector3 aB) { return new Vector3(aA.x - aB.x, aA.y - aB.y, aA.z - aB.z); }
		public static Vector3 operator -(Vector3 aA) { return new Vector3(-aA.x, -aA.y, -aA.z); }
		public static Vector3 operator *(Vector3 aA, float aD) { return new Vector3(aA.x * aD, aA.y * aD, aA.z * aD); }
		public static Vector3 operator *(float aD, Vector3 aA) { return new Vector3(aA.x * aD, aA.y * aD, aA.z * aD); }
		public static Vector3 operator /(Vector3 aA, float aD) { return new Vector3(aA.x / aD, aA.y / aD, aA.z / aD); }
		public static bool operator ==(Vector3 aA, Vector3 aB) { return (aA - aB).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector3 aA, Vector3 aB) { return !(aA == aB); }

		public bool Equals(Vector3 aOther) { return x.Equals(aOther.x) && y.Equals(aOther.y) && z.Equals(aOther.z); }
		public override bool Equals(object aOther) { return aOther is Vector3 v && Equals(v); }
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }
		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	[Serializable]
	public partial struct Vector4 : IEquatable<Vector4>
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float aX, float aY, float aZ, float aW) { x = aX; y = aY; z = aZ; w = aW; }

		public static Vector4 zero { get { return new Vector4(0f, 0f, 0f, 0f); } }
		public static Vector4 one { get { return new Vector4(1f, 1f, 1f, 1f); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z + w * w); } }

		public static Vector4 operator +(Vector4 aA, Vector4 aB) { return new Vector4(aA.x + aB.x, aA.y + aB.y, aA.z + aB.z, aA.w + aB.w); }
		public static Vector4 operator -(Vector4 aA, Vector4 aB) { return new Vector4(aA.x - aB.x, aA.y - aB.y, aA.z - aB.z, aA.w - aB.w); }
		public static Vector4 operator *(Vector4 aA, float aD) { return new Vector4(aA.x * aD, aA.y * aD, aA.z * aD, aA.w * aD); }
		public static bool operator ==(Vector4 aA, Vector4 aB) { return (aA - aB).magnitude < 1e-5f; }
		public static bool operator !=(Vector4 aA, Vector4 aB) { return !(aA == aB); }
		public static implicit operator Vector4(Vector3 aV) { return new Vector4(aV.x, aV.y, aV.z, 0f); }
		public static implicit operator Vector3(Vector4 aV) { return new Vector3(aV.x, aV.y, aV.z); }

		public bool Equals(Vector4 aOther) { return x.Equals(aOther.x) && y.Equals(aOther.y) && z.Equals(aOther.z) && w.Equals(aOther.w); }
		public override bool Equals(object aOther) { return aOther is Vector4 v && Equals(v); }
		/// <summary>
		/// ToString is not overridden in this stub, so a Vector4 prints as its type name, unlike
		/// Unity, which prints its four components in parentheses.
		/// </summary>
		public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }
	}
}
