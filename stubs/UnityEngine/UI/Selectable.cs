// Stand-in for UnityEngine.UI.Selectable, Button, Toggle and InputField. There is no pointer: the host and tests
// press them with the internal Click / Type, which act only when a tap could reach them (active, interactable,
// not behind a CanvasGroup that blocks raycasts or interaction), as Unity's event system does.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public partial class Selectable : MonoBehaviour
	{
		[SerializeField] private bool m_Interactable = true;
		[SerializeField] private Graphic m_TargetGraphic;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }

		protected virtual void Awake()
		{
			if (m_TargetGraphic == null)
			{
				m_TargetGraphic = GetComponent<Graphic>();
			}
		}

		/// <summary> Interactable, and no enabled CanvasGroup on it or above forbids it. </summary>
		public virtual bool IsInteractable()
		{
			return m_Interactable && GroupsAllow(false);
		}

		/// <summary> Whether a tap reaches this control now. </summary>
		internal bool CanBePressed()
		{
			return isActiveAndEnabled && IsInteractable() && GroupsAllow(true);
		}

		private bool GroupsAllow(bool aRaycasts)
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
				{
					if (group.enabled && !(aRaycasts ? group.blocksRaycasts : group.interactable))
					{
						return false;
					}
				}
			}
			return true;
		}
	}

	public partial class Button : Selectable
	{
		[Serializable]
		public partial class ButtonClickedEvent : UnityEvent { }

		[SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		/// <summary> A tap on the button: invokes onClick when it can be pressed; says whether it did. </summary>
		internal bool Click()
		{
			if (!CanBePressed())
			{
				return false;
			}
			m_OnClick.Invoke();
			return true;
		}
	}

	public partial class Toggle : Selectable
	{
		[Serializable]
		public partial class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] private bool m_IsOn;

		public ToggleEvent onValueChanged = new ToggleEvent();

		/// <summary> Setting a new value invokes onValueChanged. </summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn != value)
				{
					m_IsOn = value;
					onValueChanged.Invoke(value);
				}
			}
		}

		/// <summary> A tap on the toggle: flips isOn when it can be pressed; says whether it did. </summary>
		internal bool Click()
		{
			if (!CanBePressed())
			{
				return false;
			}
			isOn = !isOn;
			return true;
		}
	}

	public partial class InputField : Selectable
	{
		[Serializable]
		public partial class OnChangeEvent : UnityEvent<string> { }

		[Serializable]
		public partial class SubmitEvent : UnityEvent<string> { }

		[SerializeField] private string m_Text = string.Empty;
		[SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		[SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();

		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

		/// <summary> Setting a new text invokes onValueChanged. </summary>
		public string text
		{
			get { return m_Text; }
			set
			{
				string text = value ?? string.Empty;
				if (m_Text != text)
				{
					m_Text = text;
					m_OnValueChanged.Invoke(text);
				}
			}
		}

		/// <summary> The player types into the field and ends the edit: sets text (onValueChanged), then onEndEdit; false when it can't be reached. </summary>
		internal bool TypeText(string aText)
		{
			if (!CanBePressed())
			{
				return false;
			}
			text = aText;
			m_OnEndEdit.Invoke(m_Text);
			return true;
		}
	}
}
