// Stand-in for UnityEngine.Resources: loads the assets registered with Engine.RegisterAsset (folders by '/').
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static partial class Resources
	{
		internal static string Normalize(string aPath)
		{
			return (aPath ?? "").Replace('\\', '/').Trim('/');
		}

		// The asset itself when it is of the type, else the component of a GameObject asset.
		private static Object As(Object aAsset, Type aType)
		{
			if (aAsset == null)
			{
				return null;
			}
			if (aType.IsInstanceOfType(aAsset))
			{
				return aAsset;
			}
			if (aAsset is GameObject go && typeof(Component).IsAssignableFrom(aType))
			{
				return go.GetComponent(aType);
			}
			return null;
		}

		public static Object Load(string aPath) { return Load(aPath, typeof(Object)); }

		public static Object Load(string aPath, Type aType)
		{
			Engine.assets.TryGetValue(Normalize(aPath), out Object asset);
			return As(asset, aType);
		}

		public static T Load<T>(string aPath) where T : Object { return (T)Load(aPath, typeof(T)); }

		public static Object[] LoadAll(string aPath) { return LoadAll(aPath, typeof(Object)); }

		// Every asset at the path or in the folder and its subfolders, in registration order.
		public static Object[] LoadAll(string aPath, Type aType)
		{
			string path = Normalize(aPath);
			List<Object> found = new List<Object>();
			foreach (KeyValuePair<string, Object> entry in Engine.assets)
			{
				if (path.Length == 0 || entry.Key == path || entry.Key.StartsWith(path + "/", StringComparison.Ordinal))
				{
					Object asset = As(entry.Value, aType);
					if (asset != null)
					{
						found.Add(asset);
					}
				}
			}
			return found.ToArray();
		}

		public static T[] LoadAll<T>(string aPath) where T : Object
		{
			return Array.ConvertAll(LoadAll(aPath, typeof(T)), o => (T)o);
		}

		public static void UnloadAsset(Object aAsset) { }

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation operation = new AsyncOperation();
			operation.Complete();
			return operation;
		}
	}
}
