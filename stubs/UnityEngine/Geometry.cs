// Stand-in for UnityEngine.Rect and Bounds.
using System;

namespace UnityEngine
{
	[Serializable]
	public partial struct Rect : IEquatable<Rect>
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float aX, float aY, float aWidth, float aHeight) { x = aX; y = aY; width = aWidth; height = aHeight; }
		public Rect(Vector2 aPosition, Vector2 aSize) : this(aPosition.x, aPosition.y, aSize.x, aSize.y) { }

		public static Rect zero { get { return new Rect(0f, 0f, 0f, 0f); } }
		public Vector2 position { get { return new Vector2(x, y); } set { x = value.x; y = value.y; } }
		public Vector2 size { get { return new Vector2(width, height); } set { width = value.x; height = value.y; } }
		public Vector2 center { get { return new Vector2(x + width / 2f, y + height / 2f); } }
		public Vector2 min { get { return new Vector2(xMin, yMin); } }
		public Vector2 max { get { return new Vector2(xMax, yMax); } }
		/// <summary>
		/// In this stub xMin, yMin, xMax and yMax pick the smaller and larger of x and x + width
		/// (and of y and y + height), so a rect with a negative size still gets its smaller edge as
		/// min, and Contains and Overlaps accept such inverted rects. Unity instead returns x
		/// itself for xMin and x + width for xMax, and also gives these four properties setters.
		/// </summary>
		public float xMin { get { return Math.Min(x, x + width); } }
		public float yMin { get { return Math.Min(y, y + height); } }
		public float xMax { get { return Math.Max(x, x + width); } }
		public float yMax { get { return Math.Max(y, y + height); } }

		public bool Contains(Vector2 aPoint) { return aPoint.x >= xMin && aPoint.x < xMax && aPoint.y >= yMin && aPoint.y < yMax; }
		public bool Contains(Vector3 aPoint) { return Contains((Vector2)aPoint); }
		public bool Overlaps(Rect aOther) { return aOther.xMax > xMin && aOther.xMin < xMax && aOther.yMax > yMin && aOther.yMin < yMax; }

		public static bool operator ==(Rect aA, Rect aB) { return aA.Equals(aB); }
		public static bool operator !=(Rect aA, Rect aB) { return !aA.Equals(aB); }
		public bool Equals(Rect aOther) { return x.Equals(aOther.x) && y.Equals(aOther.y) && width.Equals(aOther.width) && height.Equals(aOther.height); }
		public override bool Equals(object aOther) { return aOther is Rect r && Equals(r); }
		public override int GetHashCode() { return HashCode.Combine(x, y, width, height); }
	}

	[Serializable]
	public partial struct Bounds : IEquatable<Bounds>
	{
		private Vector3 centerValue;
		private Vector3 extentsValue;

		public Bounds(Vector3 aCenter, Vector3 aSize) { centerValue = aCenter; extentsValue = aSize * 0.5f; }

		public Vector3 center { get { return centerValue; } set { centerValue = value; } }
		public Vector3 size { get { return extentsValue * 2f; } set { extentsValue = value * 0.5f; } }
		public Vector3 extents { get { return extentsValue; } set { extentsValue = value; } }
		public Vector3 min { get { return centerValue - extentsValue; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return centerValue + extentsValue; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 aMin, Vector3 aMax)
		{
			extentsValue = (aMax - aMin) * 0.5f;
			centerValue = aMin + extentsValue;
		}

		public bool Contains(Vector3 aPoint)
		{
			Vector3 lo = min, hi = max;
			return aPoint.x >= lo.x && aPoint.x <= hi.x && aPoint.y >= lo.y && aPoint.y <= hi.y && aPoint.z >= lo.z && aPoint.z <= hi.z;
		}

		public bool Intersects(Bounds aOther)
		{
			Vector3 lo = min, hi = max, olo = aOther.min, ohi = aOther.max;
			return lo.x <= ohi.x && hi.x >= olo.x && lo.y <= ohi.y && hi.y >= olo.y && lo.z <= ohi.z && hi.z >= olo.z;
		}

		public void Encapsulate(Vector3 aPoint) { SetMinMax(Vector3.Min(min, aPoint), Vector3.Max(max, aPoint)); }
		public void Encapsulate(Bounds aBounds) { Encapsulate(aBounds.min); Encapsulate(aBounds.max); }
		public void Expand(float aAmount) { extentsValue += new Vector3(aAmount, aAmount, aAmount) * 0.5f; }

		public static bool operator ==(Bounds aA, Bounds aB) { return aA.centerValue == aB.centerValue && aA.extentsValue == aB.extentsValue; }
		public static bool operator !=(Bounds aA, Bounds aB) { return !(aA == aB); }
		public bool Equals(Bounds aOther) { return centerValue.Equals(aOther.centerValue) && extentsValue.Equals(aOther.extentsValue); }
		public override bool Equals(object aOther) { return aOther is Bounds b && Equals(b); }
		public override int GetHashCode() { return HashCode.Combine(centerValue, extentsValue); }
	}
}
