// Stands in for Unity's serializer as Instantiate uses it: clones a hierarchy, copying serialized fields and remapping references inside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn
{
	internal static class Cloner
	{
		private static readonly object Skip = new object();
		private static readonly Assembly EngineAssembly = typeof(Object).Assembly;
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object aOriginal, Transform aParent, bool aWorldPositionStays, Vector3? aPosition, Quaternion? aRotation)
		{
			if (aOriginal == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject source = aOriginal as GameObject ?? (aOriginal as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)RuntimeHelpers.GetUninitializedObject(aOriginal.GetType());
				copy.Identify();
				map[aOriginal] = copy;
				CopyFields(aOriginal, copy, map);
				copy.name = aOriginal.name + "(Clone)";
				return copy;
			}

			List<(Component, Component)> pairs = new List<(Component, Component)>();
			GameObject root = CloneTree(source, map, pairs);
			foreach ((Component from, Component to) in pairs)
			{
				CopyFields(from, to, map);
				if (from is Behaviour b)
				{
					((Behaviour)to).enabledFlag = b.enabledFlag;
				}
			}

			root.name = source.name + "(Clone)";
			Transform t = root.transform;
			if (aPosition.HasValue)
			{
				t.SetParent(aParent, false);
				t.position = aPosition.Value;
				t.rotation = aRotation.Value;
			}
			else if (aParent != null)
			{
				t.SetParent(aParent, false);
				if (aWorldPositionStays)
				{
					t.position = source.transform.position;
					t.rotation = source.transform.rotation;
				}
			}
			else if (source.transform.parent != null)
			{
				t.localPosition = source.transform.position;
				t.localRotation = source.transform.rotation;
			}
			root.sceneHandle = Engine.ActiveSceneHandle;
			if (!root.IsAsset && root.activeInHierarchy && !Engine.Suspended)
			{
				Engine.SendEnableTree(root);
			}
			return aOriginal is GameObject ? root : (Object)map[aOriginal];
		}

		// New objects and components, linked but with no messages and no field values yet.
		private static GameObject CloneTree(GameObject aSource, Dictionary<object, object> aMap, List<(Component, Component)> aPairs)
		{
			GameObject go = new GameObject(aSource.name, aSource.transform is RectTransform, true);
			go.activeSelfFlag = aSource.activeSelfFlag;
			go.tag = aSource.tag;
			go.layer = aSource.layer;
			go.isStatic = aSource.isStatic;
			aMap[aSource] = go;
			Transform from = aSource.transform, to = go.transform;
			aMap[from] = to;
			to.localPositionValue = from.localPositionValue;
			to.localRotationValue = from.localRotationValue;
			to.localScaleValue = from.localScaleValue;
			aPairs.Add((from, to));
			foreach (Component c in aSource.components)
			{
				if (c is Transform || c.destroyed)
				{
					continue;
				}
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				aMap[c] = copy;
				aPairs.Add((c, copy));
			}
			foreach (Transform child in from.children)
			{
				if (!child.destroyed)
				{
					GameObject childCopy = CloneTree(child.gameObject, aMap, aPairs);
					childCopy.transform.parentTransform = to;
					to.children.Add(childCopy.transform);
				}
			}
			return go;
		}

		private static bool IsEngineBase(Type aType)
		{
			return aType == typeof(Object) || aType == typeof(Component) || aType == typeof(Behaviour) || aType == typeof(MonoBehaviour)
				|| aType == typeof(Transform) || aType == typeof(GameObject) || aType == typeof(object);
		}

		// Engine types copy all their fields; the game's types their serialized ones (public or [SerializeField]).
		private static void CopyFields(object aFrom, object aTo, Dictionary<object, object> aMap)
		{
			for (Type t = aFrom.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
			{
				bool all = t.Assembly == EngineAssembly;
				foreach (FieldInfo field in t.GetFields(Fields))
				{
					if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsLiteral)
					{
						continue;
					}
					if (!all && (field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false))))
					{
						continue;
					}
					object value = CopyValue(field.GetValue(aFrom), field.FieldType, aMap, all);
					if (value != Skip)
					{
						field.SetValue(aTo, value);
					}
				}
			}
		}

		private static object CopyValue(object aValue, Type aDeclared, Dictionary<object, object> aMap, bool aAll)
		{
			if (aValue == null)
			{
				// Unity's serializer never leaves a field of a serializable custom class null;
				// after cloning such a field holds a new instance. This stub skips the field, so
				// the copy keeps whatever its constructor set, which may be null.
				return aAll || typeof(Object).IsAssignableFrom(aDeclared) ? null : Skip;
			}
			if (aMap.TryGetValue(aValue, out object mapped))
			{
				return mapped;
			}
			if (aValue is Object)
			{
				return aValue;
			}
			Type type = aValue.GetType();
			if (type.IsPrimitive || type.IsEnum || aValue is string || aValue is decimal)
			{
				return aValue;
			}
			if (aValue is Delegate d)
			{
				return aAll ? Remap(d, aMap) : Skip;
			}
			if (aValue is Array array)
			{
				Type element = type.GetElementType();
				Array copy = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object item = CopyValue(array.GetValue(i), element, aMap, aAll);
					copy.SetValue(item == Skip ? null : item, i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = type.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)aValue)
				{
					object value = CopyValue(item, element, aMap, aAll);
					copy.Add(value == Skip ? null : value);
				}
				return copy;
			}
			if (aAll && aValue is IDictionary dictionary && type.GetConstructor(Type.EmptyTypes) != null)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry entry in dictionary)
				{
					object value = CopyValue(entry.Value, typeof(object), aMap, true);
					copy[entry.Key] = value == Skip ? null : value;
				}
				return copy;
			}
			bool engineType = type.Assembly == EngineAssembly;
			bool serializable = type.IsDefined(typeof(SerializableAttribute), false) && !IsSystemType(type);
			if (type.IsValueType)
			{
				if (engineType || !serializable)
				{
					return aAll || serializable || engineType ? aValue : Skip;
				}
				object boxed = RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(aValue, boxed, aMap);
				return boxed;
			}
			if ((engineType && (aAll || serializable)) || (!engineType && serializable && !aAll))
			{
				object copy = New(type);
				// Recording the copy makes every later reference to the same source object reuse
				// this one copy, so sharing survives the clone. Unity's default serializer,
				// without SerializeReference, gives each field its own separate copy.
				aMap[aValue] = copy;
				CopyFields(aValue, copy, aMap);
				return copy;
			}
			return aAll ? aValue : Skip;
		}

		// .NET's own types (Dictionary, HashSet...) are [Serializable] but not to Unity.
		internal static bool IsSystemType(Type aType)
		{
			return aType.Namespace != null && (aType.Namespace == "System" || aType.Namespace.StartsWith("System.", StringComparison.Ordinal));
		}

		// A new instance by its parameterless constructor (any access), else uninitialized, as Unity's serializer makes them.
		internal static object New(Type aType)
		{
			ConstructorInfo ctor = aType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(aType);
		}

		// A delegate whose targets inside the clone call the copies.
		private static Delegate Remap(Delegate aDelegate, Dictionary<object, object> aMap)
		{
			Delegate result = null;
			foreach (Delegate single in aDelegate.GetInvocationList())
			{
				Delegate d = single;
				if (single.Target != null && aMap.TryGetValue(single.Target, out object target))
				{
					d = Delegate.CreateDelegate(single.GetType(), target, single.Method);
				}
				result = Delegate.Combine(result, d);
			}
			return result;
		}
	}
}
