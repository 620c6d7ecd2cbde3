// Stand-in for UnityEngine.JsonUtility, through Newtonsoft.Json with Unity's rules: public and [SerializeField] fields of
// [Serializable] types and MonoBehaviours; no properties, dictionaries or UnityEngine.Object references; serialization callbacks.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static partial class JsonUtility
	{
		private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new UnityContractResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			MissingMemberHandling = MissingMemberHandling.Ignore,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			FloatParseHandling = FloatParseHandling.Double,
		};

		public static string ToJson(object aObject) { return ToJson(aObject, false); }

		public static string ToJson(object aObject, bool aPrettyPrint)
		{
			if (aObject == null)
			{
				return "";
			}
			return JsonConvert.SerializeObject(aObject, aPrettyPrint ? Formatting.Indented : Formatting.None, settings);
		}

		public static T FromJson<T>(string aJson) { return (T)FromJson(aJson, typeof(T)); }

		public static object FromJson(string aJson, Type aType)
		{
			if (string.IsNullOrEmpty(aJson))
			{
				return null;
			}
			if (typeof(Object).IsAssignableFrom(aType))
			{
				throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + aType.Name + ".'");
			}
			return JsonConvert.DeserializeObject(aJson, aType, settings);
		}

		// Fields the JSON lacks keep their values.
		public static void FromJsonOverwrite(string aJson, object aObjectToOverwrite)
		{
			// This stub returns silently for a null target object, unlike Unity, which throws
			// ArgumentNullException for it. An empty JSON string returns without change in both.
			if (string.IsNullOrEmpty(aJson) || aObjectToOverwrite == null)
			{
				return;
			}
			JsonConvert.PopulateObject(aJson, aObjectToOverwrite, settings);
		}

		private sealed class UnityContractResolver : DefaultContractResolver
		{
			protected override JsonContract CreateContract(Type aType)
			{
				JsonContract contract = base.CreateContract(aType);
				if (contract is JsonObjectContract objectContract)
				{
					objectContract.CreatorParameters.Clear();
					objectContract.OverrideCreator = args => Cloner.New(aType);
				}
				if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(aType))
				{
					contract.OnSerializingCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
					contract.OnDeserializedCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
				}
				return contract;
			}

			protected override List<MemberInfo> GetSerializableMembers(Type aType)
			{
				List<MemberInfo> members = new List<MemberInfo>();
				Stack<Type> chain = new Stack<Type>();
				for (Type t = aType; t != null && t != typeof(object) && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					chain.Push(t);
				}
				foreach (Type t in chain)
				{
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsDefined(typeof(NonSerializedAttribute), false) && !field.IsInitOnly && Serializable(field.FieldType))
						{
							members.Add(field);
						}
					}
				}
				return members;
			}

			protected override JsonProperty CreateProperty(MemberInfo aMember, MemberSerialization aMemberSerialization)
			{
				JsonProperty property = base.CreateProperty(aMember, aMemberSerialization);
				property.Readable = true;
				property.Writable = true;
				property.ValueProvider = new NeverNull(property.ValueProvider, property.PropertyType);
				return property;
			}

			// Unity's serializer writes no nulls: "" for strings, empty arrays and lists, default objects.
			private sealed class NeverNull : IValueProvider
			{
				private readonly IValueProvider inner;
				private readonly Type type;

				public NeverNull(IValueProvider aInner, Type aType) { inner = aInner; type = aType; }

				public void SetValue(object aTarget, object aValue) { inner.SetValue(aTarget, aValue); }

				public object GetValue(object aTarget)
				{
					object value = inner.GetValue(aTarget);
					if (value != null)
					{
						return value;
					}
					if (type == typeof(string))
					{
						return "";
					}
					return type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Cloner.New(type);
				}
			}

			private static bool Serializable(Type aType)
			{
				if (aType.IsPrimitive || aType.IsEnum || aType == typeof(string))
				{
					return true;
				}
				if (typeof(Object).IsAssignableFrom(aType) || typeof(Delegate).IsAssignableFrom(aType) || aType.IsInterface || aType.IsAbstract)
				{
					return false;
				}
				if (aType.IsArray)
				{
					return aType.GetArrayRank() == 1 && !aType.GetElementType().IsArray && Serializable(aType.GetElementType());
				}
				if (aType.IsGenericType && aType.GetGenericTypeDefinition() == typeof(List<>))
				{
					Type element = aType.GetGenericArguments()[0];
					return !element.IsArray && Serializable(element);
				}
				if (aType.IsValueType && aType.Assembly == typeof(Object).Assembly)
				{
					return true;
				}
				return aType.IsDefined(typeof(SerializableAttribute), false) && !Cloner.IsSystemType(aType);
			}
		}
	}
}
