// Stand-in for UnityEngine.Color and Color32.
using System;

namespace UnityEngine
{
	[Serializable]
	public partial struct Color : IEquatable<Color>
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float aR, float aG, float aB, float aA) { r = aR; g = aG; b = aB; a = aA; }
		public Color(float aR, float aG, float aB) : this(aR, aG, aB, 1f) { }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.921568632f, 0.0156862754f, 1f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
		public static Color grey { get { return gray; } }
		public static Color cyan { get { return new Color(0f, 1f, 1f, 1f); } }
		public static Color magenta { get { return new Color(1f, 0f, 1f, 1f); } }

		public static Color Lerp(Color aA, Color aB, float aT)
		{
			aT = Mathf.Clamp01(aT);
			return new Color(aA.r + (aB.r - aA.r) * aT, aA.g + (aB.g - aA.g) * aT, aA.b + (aB.b - aA.b) * aT, aA.a + (aB.a - aA.a) * aT);
		}

		public static Color operator +(Color aA, Color aB) { return new Color(aA.r + aB.r, aA.g + aB.g, aA.b + aB.b, aA.a + aB.a); }
		public static Color operator -(Color aA, Color aB) { return new Color(aA.r - aB.r, aA.g - aB.g, aA.b - aB.b, aA.a - aB.a); }
		public static Color operator *(Color aA, Color aB) { return new Color(aA.r * aB.r, aA.g * aB.g, aA.b * aB.b, aA.a * aB.a); }
		public static Color operator *(Color aA, float aD) { return new Color(aA.r * aD, aA.g * aD, aA.b * aD, aA.a * aD); }
		public static Color operator /(Color aA, float aD) { return new Color(aA.r / aD, aA.g / aD, aA.b / aD, aA.a / aD); }
		public static bool operator ==(Color aA, Color aB) { return new Vector4(aA.r - aB.r, aA.g - aB.g, aA.b - aB.b, aA.a - aB.a).magnitude < 1e-5f; }
		public static bool operator !=(Color aA, Color aB) { return !(aA == aB); }
		public static implicit operator Vector4(Color aC) { return new Vector4(aC.r, aC.g, aC.b, aC.a); }
		public static implicit operator Color(Vector4 aV) { return new Color(aV.x, aV.y, aV.z, aV.w); }

		public bool Equals(Color aOther) { return r.Equals(aOther.r) && g.Equals(aOther.g) && b.Equals(aOther.b) && a.Equals(aOther.a); }
		public override bool Equals(object aOther) { return aOther is Color c && Equals(c); }
		public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	[Serializable]
	public partial struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte aR, byte aG, byte aB, byte aA) { r = aR; g = aG; b = aB; a = aA; }

		public static implicit operator Color(Color32 aC) { return new Color(aC.r / 255f, aC.g / 255f, aC.b / 255f, aC.a / 255f); }
		public static implicit operator Color32(Color aC)
		{
			return new Color32((byte)Mathf.Round(Mathf.Clamp01(aC.r) * 255f), (byte)Mathf.Round(Mathf.Clamp01(aC.g) * 255f), (byte)Mathf.Round(Mathf.Clamp01(aC.b) * 255f), (byte)Mathf.Round(Mathf.Clamp01(aC.a) * 255f));
		}
	}
}
