// Stand-in for UnityEngine.Canvas and UnityEngine.CanvasGroup: a canvas draws nothing; a group keeps alpha,
// interactable and blocksRaycasts, which the UI controls below it obey (see Selectable).
namespace UnityEngine
{
	public sealed partial class Canvas : Behaviour
	{
	}

	public sealed partial class CanvasGroup : Behaviour
	{
		[SerializeField] private float m_Alpha = 1f;
		[SerializeField] private bool m_Interactable = true;
		[SerializeField] private bool m_BlocksRaycasts = true;

		public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
	}
}
