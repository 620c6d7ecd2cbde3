// Stand-in for Unity's message dispatch: calls a method by name on a component (any access level), logging its exceptions as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
	/// <summary>
	/// Send calls a named method of at most one parameter on one component and returns its result,
	/// unlike Unity's SendMessage, which reaches every MonoBehaviour on the GameObject and returns
	/// nothing.
	/// </summary>
	internal static class Messages
	{
		private static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		private static MethodInfo[] Find(Type aType, string aName)
		{
			if (!cache.TryGetValue((aType, aName), out MethodInfo[] found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = aType; t != null && t != typeof(Object); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == aName && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
						{
							list.Add(m);
						}
					}
					if (list.Count > 0)
					{
						break;
					}
				}
				found = list.ToArray();
				cache[(aType, aName)] = found;
			}
			return found;
		}

		internal static bool Has(Component aTarget, string aName)
		{
			return Find(aTarget.GetType(), aName).Length > 0;
		}

		// Calls the method: the one-parameter form when a value fits it, else the parameterless one.
		internal static object Send(Component aTarget, string aName, object aValue)
		{
			MethodInfo[] methods = Find(aTarget.GetType(), aName);
			MethodInfo chosen = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (aValue == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(aValue)))
				{
					chosen = m;
					break;
				}
				if (ps.Length == 0 && chosen == null)
				{
					chosen = m;
				}
			}
			if (chosen == null)
			{
				return null;
			}
			try
			{
				return chosen.Invoke(aTarget, chosen.GetParameters().Length == 1 ? new[] { aValue } : null);
			}
			catch (TargetInvocationException e)
			{
				Engine.LogException(e.InnerException ?? e);
				return null;
			}
		}
	}
}
