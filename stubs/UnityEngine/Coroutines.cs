// Stand-in for Unity's yield instructions: Coroutine, WaitForSeconds(Realtime), WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public partial class YieldInstruction
	{
	}

	public sealed partial class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal readonly IEnumerator First;
		internal bool done;
		internal bool endOfFrame;
		internal int stepFrame;
		private object waitingFor;
		private double resumeTime;
		private double resumeRealtime;

		internal Coroutine(MonoBehaviour aOwner, IEnumerator aRoutine)
		{
			owner = aOwner;
			First = aRoutine;
			stack.Push(aRoutine);
		}

		internal void Stop() { done = true; }

		internal void ClearWait()
		{
			waitingFor = null;
			endOfFrame = false;
			resumeTime = 0;
			resumeRealtime = 0;
		}

		internal void Wait(object aInstruction)
		{
			waitingFor = aInstruction;
			if (aInstruction is WaitForSeconds seconds)
			{
				resumeTime = Time.timeAsDouble + seconds.seconds;
			}
			else if (aInstruction is WaitForSecondsRealtime realtime)
			{
				resumeRealtime = Time.realtimeAsDouble + realtime.waitTime;
			}
			else if (aInstruction is WaitForEndOfFrame)
			{
				endOfFrame = true;
			}
		}

		internal bool WaitsFor(Coroutine aOther) { return ReferenceEquals(waitingFor, aOther); }

		internal bool Ready()
		{
			switch (waitingFor)
			{
				case WaitForSeconds _:
					return Time.timeAsDouble + 1e-4 >= resumeTime;
				case WaitForSecondsRealtime _:
					return Time.realtimeAsDouble + 1e-4 >= resumeRealtime;
				case Coroutine other:
					return other.done;
				case AsyncOperation operation:
					return operation.isDone;
				default:
					return true;
			}
		}
	}

	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float aSeconds) { seconds = aSeconds; }
	}

	public sealed partial class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract partial class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public partial class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private double until = -1;
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float aTime) { waitTime = aTime; }

		public override bool keepWaiting
		{
			get
			{
				if (until < 0)
				{
					until = Time.realtimeAsDouble + waitTime;
				}
				if (Time.realtimeAsDouble + 1e-4 >= until)
				{
					until = -1;
					return false;
				}
				return true;
			}
		}
	}

	public sealed partial class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> predicate;
		public WaitUntil(Func<bool> aPredicate) { predicate = aPredicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}

	public sealed partial class WaitWhile : CustomYieldInstruction
	{
		private readonly Func<bool> predicate;
		public WaitWhile(Func<bool> aPredicate) { predicate = aPredicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}

	public partial class AsyncOperation : YieldInstruction
	{
		internal float progressValue;
		internal bool done;
		public bool isDone { get { return done; } }
		public float progress { get { return progressValue; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		/// <summary>
		/// A handler added after Complete has run is never called in this stub, whereas Unity calls
		/// a handler registered on an operation that has already finished at once.
		/// </summary>
		public event Action<AsyncOperation> completed;

		internal void Complete()
		{
			done = true;
			progressValue = 1f;
			completed?.Invoke(this);
		}
	}
}
