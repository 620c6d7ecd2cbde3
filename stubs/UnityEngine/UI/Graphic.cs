// Stand-in for UnityEngine.UI.Graphic, Image and Text: they keep what is set (colour, sprite, fill, text) and draw nothing.
using UnityEngine;

namespace UnityEngine.UI
{
	public abstract partial class Graphic : MonoBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;
		[SerializeField] private bool m_RaycastTarget = true;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

		/// <summary> Nothing is drawn, so a cross-fade has nothing to show. </summary>
		public virtual void CrossFadeAlpha(float aAlpha, float aDuration, bool aIgnoreTimeScale) { }
	}

	public partial class Image : Graphic
	{
		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private float m_FillAmount = 1f;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	public partial class Text : Graphic
	{
		[SerializeField] private string m_Text = string.Empty;
		[SerializeField] private int m_FontSize = 14;

		public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
	}
}
