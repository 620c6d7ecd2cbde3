// Stand-in for UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>): runtime listeners plus the
// persistent calls that the editor's inspector wires (see UnityEditor.Events.UnityEventTools). Persistent
// calls are serialized fields, so Instantiate copies them and points targets inside the clone at their copies.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public enum PersistentListenerMode { EventDefined, Void, Object, Int, Float, String, Bool }

	/// <summary> One call the inspector wired: a method by name on a target, with a fixed argument or none. </summary>
	[Serializable]
	public partial class PersistentCall
	{
		[SerializeField] internal Object m_Target;
		[SerializeField] internal string m_MethodName;
		[SerializeField] internal PersistentListenerMode m_Mode;
		[SerializeField] internal int m_IntArgument;
		[SerializeField] internal string m_StringArgument;
		[SerializeField] internal bool m_BoolArgument;

		internal void Invoke()
		{
			if (m_Target == null || string.IsNullOrEmpty(m_MethodName))
			{
				return;
			}
			object[] arguments;
			switch (m_Mode)
			{
				case PersistentListenerMode.Int: arguments = new object[] { m_IntArgument }; break;
				case PersistentListenerMode.String: arguments = new object[] { m_StringArgument }; break;
				case PersistentListenerMode.Bool: arguments = new object[] { m_BoolArgument }; break;
				// Float, Object, Void and EventDefined modes all get no argument in this stub, so
				// only a parameterless method can match, while Unity passes the stored float or
				// object, or the event's own arguments for EventDefined.
				default: arguments = new object[0]; break;
			}
			MethodInfo method = FindMethod(m_Target.GetType(), arguments);
			if (method == null)
			{
				Engine.WriteLog("Missing method " + m_MethodName + " on " + m_Target.name);
				return;
			}
			try
			{
				method.Invoke(m_Target, arguments);
			}
			catch (TargetInvocationException e)
			{
				Engine.LogException(e.InnerException ?? e);
			}
		}

		private MethodInfo FindMethod(Type aType, object[] aArguments)
		{
			for (Type t = aType; t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name != m_MethodName || ps.Length != aArguments.Length)
					{
						continue;
					}
					bool fits = true;
					for (int i = 0; i < ps.Length; i++)
					{
						fits &= aArguments[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(aArguments[i]);
					}
					if (fits)
					{
						return m;
					}
				}
			}
			return null;
		}
	}

	[Serializable]
	public abstract partial class UnityEventBase
	{
		[SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		// Runtime listeners are not serialized: a clone starts without them, as in Unity.
		[NonSerialized] private List<Delegate> listeners;

		public void RemoveAllListeners()
		{
			listeners?.Clear();
		}

		internal List<PersistentCall> Calls
		{
			get { return m_PersistentCalls ?? (m_PersistentCalls = new List<PersistentCall>()); }
		}

		internal void AddPersistentCall(Delegate aCall, PersistentListenerMode aMode, PersistentCall aCallData)
		{
			Object target = aCall.Target as Object;
			if (target == null)
			{
				throw new ArgumentException("Could not register callback " + aCall.Method.Name + ": its target must be a UnityEngine.Object.");
			}
			aCallData.m_Target = target;
			aCallData.m_MethodName = aCall.Method.Name;
			aCallData.m_Mode = aMode;
			Calls.Add(aCallData);
		}

		protected void AddDelegate(Delegate aCall)
		{
			if (aCall != null)
			{
				(listeners ?? (listeners = new List<Delegate>())).Add(aCall);
			}
		}

		protected void RemoveDelegate(Delegate aCall)
		{
			listeners?.Remove(aCall);
		}

		/// <summary> Persistent calls first, then runtime listeners, over a snapshot as Unity does. </summary>
		protected void InvokeAll(params object[] aArguments)
		{
			foreach (PersistentCall call in Calls.ToArray())
			{
				call.Invoke();
			}
			if (listeners != null)
			{
				foreach (Delegate listener in listeners.ToArray())
				{
					try
					{
						listener.DynamicInvoke(aArguments);
					}
					catch (TargetInvocationException e)
					{
						Engine.LogException(e.InnerException ?? e);
					}
				}
			}
		}
	}

	[Serializable]
	public partial class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction aCall) { AddDelegate(aCall); }
		public void RemoveListener(UnityAction aCall) { RemoveDelegate(aCall); }
		public void Invoke() { InvokeAll(); }
	}

	[Serializable]
	public partial class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> aCall) { AddDelegate(aCall); }
		public void RemoveListener(UnityAction<T0> aCall) { RemoveDelegate(aCall); }
		public void Invoke(T0 aArg0) { InvokeAll(aArg0); }
	}
}
