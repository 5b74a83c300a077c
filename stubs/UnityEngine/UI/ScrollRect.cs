// Stand-in for UnityEngine.UI's ScrollRect: holds its normalized position, kept within 0..1 as the engine keeps the content within its bounds, and moves the content by the part hidden beyond the viewport.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		[SerializeField]
		private RectTransform m_Content;

		[SerializeField]
		private RectTransform m_Viewport;

		[SerializeField]
		private bool m_Horizontal = true;

		[SerializeField]
		private bool m_Vertical = true;

		private Vector2 m_NormalizedPosition;

		public RectTransform content
		{
			get { return m_Content; }
			set { m_Content = value; }
		}

		public RectTransform viewport
		{
			get { return m_Viewport; }
			set { m_Viewport = value; }
		}

		public bool horizontal
		{
			get { return m_Horizontal; }
			set { m_Horizontal = value; }
		}

		public bool vertical
		{
			get { return m_Vertical; }
			set { m_Vertical = value; }
		}

		public Vector2 normalizedPosition
		{
			get { return m_NormalizedPosition; }
			set
			{
				horizontalNormalizedPosition = value.x;
				verticalNormalizedPosition = value.y;
			}
		}

		public float horizontalNormalizedPosition
		{
			get { return m_NormalizedPosition.x; }
			set
			{
				value = Mathf.Clamp01(value);
				var shift = MoveContent(value - m_NormalizedPosition.x, true);
				m_NormalizedPosition.x = value;
				if (shift != 0f)
				{
					m_Content.localPosition -= new Vector3(shift, 0f, 0f);
				}
			}
		}

		public float verticalNormalizedPosition
		{
			get { return m_NormalizedPosition.y; }
			set
			{
				value = Mathf.Clamp01(value);
				var shift = MoveContent(value - m_NormalizedPosition.y, false);
				m_NormalizedPosition.y = value;
				if (shift != 0f)
				{
					m_Content.localPosition -= new Vector3(0f, shift, 0f);
				}
			}
		}

		// How far the content moves for a change of the normalized position: the change times the part hidden beyond the view.
		private float MoveContent(float change, bool horizontalAxis)
		{
			var view = m_Viewport != null ? m_Viewport : GetComponent<RectTransform>();
			if (m_Content == null || view == null || change == 0f)
			{
				return 0f;
			}

			var hidden = horizontalAxis ? m_Content.rect.width - view.rect.width : m_Content.rect.height - view.rect.height;
			return hidden > 0f ? change * hidden : 0f;
		}
	}
}
