// Stand-in for UnityEngine.Random: int Range max-exclusive, float Range max-inclusive; InitState seeds it.
namespace UnityEngine
{
	public static partial class Random
	{
		private static System.Random generator = new System.Random();

		/// <summary>
		/// The sequence comes from System.Random, so a given seed yields different numbers here
		/// than in Unity.
		/// </summary>
		public static void InitState(int aSeed) { generator = new System.Random(aSeed); }
		public static float value { get { return (float)(generator.Next(0, 16777217) / 16777216.0); } }
		public static int Range(int aMin, int aMax) { return aMin >= aMax ? aMin : generator.Next(aMin, aMax); }
		public static float Range(float aMin, float aMax) { return aMin + (aMax - aMin) * value; }
		public static int RandomRange(int aMin, int aMax) { return Range(aMin, aMax); }
		public static float RandomRange(float aMin, float aMax) { return Range(aMin, aMax); }
		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = Range(0f, Mathf.PI * 2f), radius = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
			}
		}
	}
}
