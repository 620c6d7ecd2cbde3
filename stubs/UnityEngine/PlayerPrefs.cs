// Stand-in for UnityEngine.PlayerPrefs: a dictionary saved as JSON under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static partial class PlayerPrefs
	{
		private static Dictionary<string, object> values;

		private static string FilePath { get { return Path.Combine(Engine.PersistentDataPath, "playerprefs.json"); } }

		private static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : null;
					values = values ?? new Dictionary<string, object>();
				}
				return values;
			}
		}

		/// <summary>
		/// Each setter here, and DeleteKey and DeleteAll, rewrites the whole JSON file at once,
		/// while Unity keeps changes in memory until Save is called or the application quits.
		/// </summary>
		public static void SetInt(string aKey, int aValue) { Values[aKey] = (long)aValue; Save(); }
		public static void SetFloat(string aKey, float aValue) { Values[aKey] = (double)aValue; Save(); }
		public static void SetString(string aKey, string aValue) { Values[aKey] = aValue; Save(); }
		public static int GetInt(string aKey, int aDefault = 0) { return Values.TryGetValue(aKey, out object v) && v is long l ? (int)l : aDefault; }
		public static float GetFloat(string aKey, float aDefault = 0f) { return Values.TryGetValue(aKey, out object v) && v is double d ? (float)d : aDefault; }
		public static string GetString(string aKey, string aDefault = "") { return Values.TryGetValue(aKey, out object v) && v is string s ? s : aDefault; }
		public static bool HasKey(string aKey) { return Values.ContainsKey(aKey); }
		public static void DeleteKey(string aKey) { Values.Remove(aKey); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }

		internal static void ResetState() { values = null; }
	}
}
