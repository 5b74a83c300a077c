// Stand-in for UnityEngine.UI's Graphic and MaskableGraphic (colour, raycast flag, cross-fade of the rendered alpha) and UnityEngine's CanvasRenderer.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class CanvasRenderer
	{
		private float alpha = 1f;

		public float GetAlpha()
		{
			return alpha;
		}

		public void SetAlpha(float value)
		{
			alpha = value;
		}
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField]
		protected Color m_Color = Color.white;

		[SerializeField]
		private bool m_RaycastTarget = true;

		private readonly CanvasRenderer m_CanvasRenderer = new CanvasRenderer();
		[System.NonSerialized]
		private float fadeFrom, fadeTo, fadeDuration, fadeElapsed = -1f;

		[System.NonSerialized]
		private bool fadeIgnoresTimeScale;

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public bool raycastTarget
		{
			get { return m_RaycastTarget; }
			set { m_RaycastTarget = value; }
		}

		public CanvasRenderer canvasRenderer
		{
			get { return m_CanvasRenderer; }
		}

		public RectTransform rectTransform
		{
			get { return GetComponent<RectTransform>(); }
		}

		/// <summary>
		/// Gives null in this stub, where Unity's Graphic gives its white texture.
		/// </summary>
		public virtual Texture mainTexture
		{
			get { return null; }
		}

		// Fades the rendered alpha (canvasRenderer) to alpha over duration seconds, as the player loop runs.
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			fadeFrom = m_CanvasRenderer.GetAlpha();
			fadeTo = alpha;
			fadeDuration = duration;
			fadeElapsed = 0f;
			fadeIgnoresTimeScale = ignoreTimeScale;
			if (duration <= 0f)
			{
				m_CanvasRenderer.SetAlpha(alpha);
				fadeElapsed = -1f;
			}
		}

		private void Update()
		{
			if (fadeElapsed < 0f)
			{
				return;
			}

			fadeElapsed += fadeIgnoresTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
			m_CanvasRenderer.SetAlpha(Mathf.Lerp(fadeFrom, fadeTo, fadeElapsed / fadeDuration));
			if (fadeElapsed >= fadeDuration)
			{
				fadeElapsed = -1f;
			}
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}
