// Stand-in for UnityEngine's Canvas and CanvasGroup and UnityEngine.UI's CanvasScaler: they hold their settings.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		[SerializeField]
		private int m_SortingOrder;

		[SerializeField]
		private Camera m_Camera;

		[SerializeField]
		private float m_PlaneDistance = 100f;

		public int sortingOrder
		{
			get { return m_SortingOrder; }
			set { m_SortingOrder = value; }
		}

		public Camera worldCamera
		{
			get { return m_Camera; }
			set { m_Camera = value; }
		}

		public float planeDistance
		{
			get { return m_PlaneDistance; }
			set { m_PlaneDistance = value; }
		}
	}

	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField]
		private float m_Alpha = 1f;

		[SerializeField]
		private bool m_Interactable = true;

		[SerializeField]
		private bool m_BlocksRaycasts = true;

		public float alpha
		{
			get { return m_Alpha; }
			set { m_Alpha = Mathf.Clamp01(value); }
		}

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public bool blocksRaycasts
		{
			get { return m_BlocksRaycasts; }
			set { m_BlocksRaycasts = value; }
		}
	}
}

namespace UnityEngine.UI
{
	public class CanvasScaler : EventSystems.UIBehaviour
	{
		[SerializeField]
		protected Vector2 m_ReferenceResolution = new Vector2(800, 600);

		public Vector2 referenceResolution
		{
			get { return m_ReferenceResolution; }
			set { m_ReferenceResolution = value; }
		}
	}
}
