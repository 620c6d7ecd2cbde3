// Stand-in for UnityEditor.Events.UnityEventTools: how the editor wires an event's persistent calls (the
// inspector's On Click / On Value Changed lists). The host uses it on prefabs it builds, so clones call their own copies.
using UnityEngine;
using UnityEngine.Events;

namespace UnityEditor.Events
{
	public static partial class UnityEventTools
	{
		/// <summary> A call without argument; the target is the delegate's UnityEngine.Object. </summary>
		public static void AddPersistentListener(UnityEvent aEvent, UnityAction aCall)
		{
			aEvent.AddPersistentCall(aCall, PersistentListenerMode.Void, new PersistentCall());
		}

		public static void AddBoolPersistentListener(UnityEventBase aEvent, UnityAction<bool> aCall, bool aArgument)
		{
			aEvent.AddPersistentCall(aCall, PersistentListenerMode.Bool, new PersistentCall { m_BoolArgument = aArgument });
		}

		public static void AddIntPersistentListener(UnityEventBase aEvent, UnityAction<int> aCall, int aArgument)
		{
			aEvent.AddPersistentCall(aCall, PersistentListenerMode.Int, new PersistentCall { m_IntArgument = aArgument });
		}

		public static void AddStringPersistentListener(UnityEventBase aEvent, UnityAction<string> aCall, string aArgument)
		{
			aEvent.AddPersistentCall(aCall, PersistentListenerMode.String, new PersistentCall { m_StringArgument = aArgument });
		}
	}
}
