// Stand-in for UnityEngine.Animator, AnimatorStateInfo and RuntimeAnimatorController (Mecanim): no poses, only
// the state machine, its parameters and its animation events.
//
// A controller is data the host builds in code:
//   RuntimeAnimatorController popup = new RuntimeAnimatorController("Popup");
//   popup.AddState("Idle");                                            // a layer's first state is its default
//   popup.AddState("Open", 0.5f).SetTag("Open").SetNext("Opened").AddEvent(0.5f, "OnOpened");
//   popup.AddState("Opened", 1f).SetTag("Open").SetLoop();
//   popup.AddState("Close", 0.5f).AddEvent(0.5f, "DestroyPopup");
//   popup.AddTransition("Idle", "Open").OnTrigger("Open");
//   popup.AddTransition(null, "Close").OnTrigger("Close");            // null: from any state
//   shark.AddState("Chomp", 0.3f, 2).SetTag("Chomp");                  // a state of layer 2
//   shark.AddTransition("Swim", "Left").OnTrigger("Switching Lanes").When("Lane Direction", AnimatorConditionMode.Equals, -1);
//   animator.runtimeAnimatorController = popup;
// A state has a name, a length in seconds, a layer and a tag. SetNext(state) moves to that state when it ends,
// SetLoop() repeats it, and without either it holds its end. AddEvent(time, method[, argument]) calls the method
// by name on the MonoBehaviours of the animator's object (argument: a string, int or float) when playback passes
// that time, as Unity's animation events do. SetDefault() makes a state its layer's default.
// A transition goes from a state (null: any state) to another when all its conditions hold: OnTrigger(name) needs
// the trigger and consumes it; When(parameter, mode, threshold) tests a bool (If, IfNot) or a number (Greater,
// Less, Equals, NotEqual). Transitions are instant.
// Each frame (StepAll) every enabled animator of an active scene object takes at most one transition per layer
// (any-state transitions first, then the current state's, in the order added), advances by deltaTime * speed,
// fires the events passed and follows SetNext. Enabling the animator or its object, or setting its controller,
// starts again from the default states with every parameter cleared, as Unity rebinds.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum AnimatorConditionMode { If, IfNot, Greater, Less, Equals, NotEqual }

	public partial class RuntimeAnimatorController : Object
	{
		private readonly List<State> states = new List<State>();
		private readonly List<Transition> transitions = new List<Transition>();
		private readonly Dictionary<int, State> defaults = new Dictionary<int, State>();

		public RuntimeAnimatorController(string aName = "Animator Controller")
		{
			name = aName;
		}

		/// <summary> A state of the layer; the layer's first state is its default. </summary>
		public State AddState(string aName, float aLength = 1f, int aLayer = 0)
		{
			State state = new State(this, aName, aLength, aLayer);
			states.Add(state);
			if (!defaults.ContainsKey(aLayer))
			{
				defaults[aLayer] = state;
			}
			return state;
		}

		/// <summary> A transition from the state named aFrom (null: any state) to the state named aTo of the same layer. </summary>
		public Transition AddTransition(string aFrom, string aTo, int aLayer = 0)
		{
			State to = Find(aTo, aLayer);
			if (to == null)
			{
				throw new ArgumentException("No state " + aTo + " on layer " + aLayer);
			}
			State from = null;
			if (aFrom != null && (from = Find(aFrom, aLayer)) == null)
			{
				throw new ArgumentException("No state " + aFrom + " on layer " + aLayer);
			}
			Transition transition = new Transition(from, to);
			transitions.Add(transition);
			return transition;
		}

		internal int LayerCount
		{
			get
			{
				int count = 0;
				foreach (int layer in defaults.Keys)
				{
					count = Math.Max(count, layer + 1);
				}
				return count;
			}
		}

		internal State Default(int aLayer)
		{
			return defaults.TryGetValue(aLayer, out State state) ? state : null;
		}

		internal State Find(string aName, int aLayer)
		{
			foreach (State state in states)
			{
				if (state.Layer == aLayer && (state.Name == aName || aName.EndsWith("." + state.Name)))
				{
					return state;
				}
			}
			return null;
		}

		/// <summary> The first transition out of aCurrent whose conditions hold: any-state ones first. </summary>
		internal Transition Ready(State aCurrent, Dictionary<string, float> aParameters)
		{
			for (int pass = 0; pass < 2; pass++)
			{
				foreach (Transition t in transitions)
				{
					bool fromHere = pass == 0 ? t.From == null && t.To.Layer == aCurrent.Layer : t.From == aCurrent;
					if (fromHere && t.Holds(aParameters))
					{
						return t;
					}
				}
			}
			return null;
		}

		public sealed partial class State
		{
			private readonly RuntimeAnimatorController controller;
			internal readonly List<(float time, string function, object argument)> events = new List<(float, string, object)>();

			internal State(RuntimeAnimatorController aController, string aName, float aLength, int aLayer)
			{
				controller = aController;
				Name = aName;
				Length = Math.Max(aLength, 0f);
				Layer = aLayer;
			}

			public string Name { get; }
			public float Length { get; }
			public int Layer { get; }
			public string Tag { get; private set; } = "";
			public bool Loop { get; private set; }
			public string Next { get; private set; }

			public State SetTag(string aTag)
			{
				Tag = aTag ?? "";
				return this;
			}

			public State SetLoop()
			{
				Loop = true;
				return this;
			}

			/// <summary> The state (of the same layer) that follows when this one ends. </summary>
			public State SetNext(string aState)
			{
				Next = aState;
				return this;
			}

			public State SetDefault()
			{
				controller.defaults[Layer] = this;
				return this;
			}

			/// <summary> Calls aFunction on the object's MonoBehaviours at aTime seconds into the state, with aArgument (string, int, float or none). </summary>
			public State AddEvent(float aTime, string aFunction, object aArgument = null)
			{
				int index = events.Count;
				while (index > 0 && events[index - 1].time > aTime)
				{
					index--;
				}
				events.Insert(index, (aTime, aFunction, aArgument));
				return this;
			}
		}

		public sealed partial class Transition
		{
			private readonly List<(string parameter, AnimatorConditionMode mode, float threshold)> conditions = new List<(string, AnimatorConditionMode, float)>();
			private readonly List<string> triggers = new List<string>();

			internal Transition(State aFrom, State aTo)
			{
				From = aFrom;
				To = aTo;
			}

			internal State From { get; }
			internal State To { get; }

			/// <summary> Needs the trigger set, and consumes it when taken. </summary>
			public Transition OnTrigger(string aTrigger)
			{
				triggers.Add(aTrigger);
				return this;
			}

			/// <summary> Needs the bool (If, IfNot) or number parameter to compare so with aThreshold. </summary>
			public Transition When(string aParameter, AnimatorConditionMode aMode, float aThreshold = 0f)
			{
				conditions.Add((aParameter, aMode, aThreshold));
				return this;
			}

			internal bool Holds(Dictionary<string, float> aParameters)
			{
				foreach (string trigger in triggers)
				{
					if (!aParameters.TryGetValue(trigger, out float set) || set == 0f)
					{
						return false;
					}
				}
				foreach ((string parameter, AnimatorConditionMode mode, float threshold) in conditions)
				{
					aParameters.TryGetValue(parameter, out float value);
					bool holds;
					switch (mode)
					{
						case AnimatorConditionMode.If: holds = value != 0f; break;
						case AnimatorConditionMode.IfNot: holds = value == 0f; break;
						case AnimatorConditionMode.Greater: holds = value > threshold; break;
						case AnimatorConditionMode.Less: holds = value < threshold; break;
						case AnimatorConditionMode.Equals: holds = value == threshold; break;
						default: holds = value != threshold; break;
					}
					if (!holds)
					{
						return false;
					}
				}
				return true;
			}

			internal void Consume(Dictionary<string, float> aParameters)
			{
				foreach (string trigger in triggers)
				{
					aParameters[trigger] = 0f;
				}
			}
		}
	}

	public partial struct AnimatorStateInfo
	{
		private readonly string stateName;
		private readonly string stateTag;

		internal AnimatorStateInfo(RuntimeAnimatorController.State aState, float aTime)
		{
			stateName = aState.Name;
			stateTag = aState.Tag;
			length = aState.Length;
			normalizedTime = aState.Length > 0f ? aTime / aState.Length : 1f;
		}

		/// <summary> Time in the state in lengths: its whole part counts the loops done. </summary>
		public float normalizedTime { get; }
		public float length { get; }

		public bool IsName(string aName)
		{
			return stateName != null && aName != null && (aName == stateName || aName.EndsWith("." + stateName));
		}

		public bool IsTag(string aTag)
		{
			return stateTag != null && stateTag == aTag;
		}
	}

	public partial class Animator : Behaviour
	{
		private sealed class Playing
		{
			public RuntimeAnimatorController.State state;
			public float time;
			public bool fresh;
			public int version;
		}

		[SerializeField] private RuntimeAnimatorController m_Controller;

		private float speedValue = 1f;
		private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		private Playing[] layers = new Playing[0];

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set
			{
				m_Controller = value;
				Rebind();
			}
		}

		public float speed { get { return speedValue; } set { speedValue = value; } }

		public void SetTrigger(string aName) { parameters[aName] = 1f; }
		public void ResetTrigger(string aName) { parameters[aName] = 0f; }
		public void SetBool(string aName, bool aValue) { parameters[aName] = aValue ? 1f : 0f; }
		public bool GetBool(string aName) { return Get(aName) != 0f; }
		public void SetInteger(string aName, int aValue) { parameters[aName] = aValue; }
		public int GetInteger(string aName) { return (int)Get(aName); }
		public void SetFloat(string aName, float aValue) { parameters[aName] = aValue; }
		public float GetFloat(string aName) { return Get(aName); }

		/// <summary> Back to the default states with every parameter cleared. </summary>
		private void Rebind()
		{
			parameters.Clear();
			int count = m_Controller == null ? 0 : m_Controller.LayerCount;
			layers = new Playing[count];
			for (int i = 0; i < count; i++)
			{
				layers[i] = new Playing { state = m_Controller.Default(i), fresh = true };
			}
		}

		/// <summary> Plays the state from aNormalizedTime (in lengths); by default from its start unless it is already playing. aLayer -1: the first layer that has it. </summary>
		public void Play(string aStateName, int aLayer = -1, float aNormalizedTime = float.NegativeInfinity)
		{
			for (int i = 0; i < layers.Length; i++)
			{
				RuntimeAnimatorController.State state = (aLayer < 0 || aLayer == i) ? m_Controller.Find(aStateName, i) : null;
				if (state == null)
				{
					continue;
				}
				if (float.IsNegativeInfinity(aNormalizedTime))
				{
					if (layers[i].state != state)
					{
						Enter(layers[i], state, 0f);
					}
				}
				else
				{
					Enter(layers[i], state, aNormalizedTime * state.Length);
				}
				return;
			}
			Engine.WriteLog("Animator.GotoState: State could not be found: " + aStateName);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int aLayerIndex)
		{
			if (aLayerIndex < 0 || aLayerIndex >= layers.Length || layers[aLayerIndex].state == null)
			{
				return new AnimatorStateInfo();
			}
			return new AnimatorStateInfo(layers[aLayerIndex].state, layers[aLayerIndex].time);
		}

		private float Get(string aName)
		{
			return parameters.TryGetValue(aName, out float value) ? value : 0f;
		}

		// Unity rebinds an animator each time it is enabled (keepAnimatorStateOnDisable off).
		private void OnEnable()
		{
			Rebind();
		}

		private static void Enter(Playing aLayer, RuntimeAnimatorController.State aState, float aTime)
		{
			aLayer.state = aState;
			aLayer.time = aTime;
			aLayer.fresh = aTime == 0f;
			aLayer.version++;
		}

		internal static void ResetState()
		{
		}

		internal static void StepAll(float aDeltaTime)
		{
			foreach (Animator animator in Object.FindObjectsOfType<Animator>())
			{
				if (animator.isActiveAndEnabled)
				{
					animator.Step(aDeltaTime * animator.speedValue);
				}
			}
		}

		private void Step(float aDeltaTime)
		{
			for (int i = 0; i < layers.Length && isActiveAndEnabled; i++)
			{
				Playing layer = layers[i];
				if (layer.state == null)
				{
					continue;
				}
				RuntimeAnimatorController.Transition transition = m_Controller.Ready(layer.state, parameters);
				if (transition != null)
				{
					transition.Consume(parameters);
					Enter(layer, transition.To, 0f);
				}
				Advance(layer, aDeltaTime);
			}
		}

		// Moves the layer's time on, firing the events passed and following SetNext.
		private void Advance(Playing aLayer, float aDeltaTime)
		{
			for (int hops = 0; hops < 100; hops++)
			{
				RuntimeAnimatorController.State state = aLayer.state;
				float from = aLayer.time;
				float to = from + aDeltaTime;
				bool ends = state.Next != null && to >= state.Length;
				bool fresh = aLayer.fresh;
				int version = aLayer.version;
				aLayer.time = ends ? state.Length : to;
				aLayer.fresh = false;
				if (!Fire(state, from, aLayer.time, fresh) || aLayer.version != version || !ends)
				{
					return;
				}
				RuntimeAnimatorController.State next = m_Controller.Find(state.Next, state.Layer);
				if (next == null)
				{
					return;
				}
				aDeltaTime = to - state.Length;
				Enter(aLayer, next, 0f);
			}
		}

		// Fires the events in (aFrom, aTo] (from aFrom itself when the state has just been entered); false once the animator stops.
		private bool Fire(RuntimeAnimatorController.State aState, float aFrom, float aTo, bool aFresh)
		{
			bool loop = aState.Loop && aState.Length > 1e-4f;
			int firstCycle = loop ? (int)Math.Floor(aFrom / aState.Length) : 0;
			int lastCycle = loop ? (int)Math.Floor(aTo / aState.Length) : 0;
			for (int cycle = firstCycle; cycle <= lastCycle; cycle++)
			{
				foreach ((float time, string function, object argument) in aState.events.ToArray())
				{
					float at = cycle * aState.Length + time;
					if ((at > aFrom || (aFresh && at == aFrom)) && at <= aTo)
					{
						if (!isActiveAndEnabled || destroyed)
						{
							return false;
						}
						Send(function, argument);
					}
				}
			}
			return isActiveAndEnabled && !destroyed;
		}

		private void Send(string aFunction, object aArgument)
		{
			bool received = false;
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
			{
				received |= Messages.Has(behaviour, aFunction);
			}
			if (!received)
			{
				Engine.WriteLog("AnimationEvent '" + aFunction + "' on animator '" + name + "' has no receiver! Are you missing a component?");
				return;
			}
			gameObject.SendMessage(aFunction, aArgument);
		}
	}
}
