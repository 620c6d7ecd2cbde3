// Stand-in for Unity's scripting attributes and serialization interfaces (SerializeField, Header, RequireComponent, FormerlySerializedAs...).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed partial class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed partial class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public abstract partial class PropertyAttribute : Attribute
	{
		public int order { get; set; }
	}

	public partial class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;
		public HeaderAttribute(string aHeader) { header = aHeader; }
	}

	public partial class TooltipAttribute : PropertyAttribute
	{
		public readonly string tooltip;
		public TooltipAttribute(string aTooltip) { tooltip = aTooltip; }
	}

	public partial class RangeAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;
		public RangeAttribute(float aMin, float aMax) { min = aMin; max = aMax; }
	}

	public partial class MinAttribute : PropertyAttribute
	{
		public readonly float min;
		public MinAttribute(float aMin) { min = aMin; }
	}

	public partial class TextAreaAttribute : PropertyAttribute
	{
		public readonly int minLines;
		public readonly int maxLines;
		public TextAreaAttribute() : this(3, 3) { }
		public TextAreaAttribute(int aMinLines, int aMaxLines) { minLines = aMinLines; maxLines = aMaxLines; }
	}

	public partial class MultilineAttribute : PropertyAttribute
	{
		public readonly int lines;
		public MultilineAttribute() : this(3) { }
		public MultilineAttribute(int aLines) { lines = aLines; }
	}

	public partial class SpaceAttribute : PropertyAttribute
	{
		public readonly float height;
		public SpaceAttribute() : this(8f) { }
		public SpaceAttribute(float aHeight) { height = aHeight; }
	}

	public partial class ContextMenuItemAttribute : PropertyAttribute
	{
		/// <summary>
		/// Both arguments are dropped here, while Unity keeps them in the attribute's name and
		/// function fields.
		/// </summary>
		public ContextMenuItemAttribute(string aName, string aFunction) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed partial class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;
		public RequireComponent(Type aType) { m_Type0 = aType; }
		public RequireComponent(Type aType, Type aType2) { m_Type0 = aType; m_Type1 = aType2; }
		public RequireComponent(Type aType, Type aType2, Type aType3) { m_Type0 = aType; m_Type1 = aType2; m_Type2 = aType3; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed partial class DisallowMultipleComponent : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed partial class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed partial class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu name is dropped here, while Unity keeps it in componentMenu.
		/// </summary>
		public AddComponentMenu(string aMenuName) { }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed partial class ContextMenu : Attribute
	{
		/// <summary>
		/// The item name is dropped here, while Unity keeps it in menuItem.
		/// </summary>
		public ContextMenu(string aItemName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed partial class CreateAssetMenuAttribute : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
		public int order { get; set; }
	}

	public partial interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();
		void OnAfterDeserialize();
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public partial class FormerlySerializedAsAttribute : Attribute
	{
		public FormerlySerializedAsAttribute(string aOldName) { oldName = aOldName; }
		public string oldName { get; }
	}
}
