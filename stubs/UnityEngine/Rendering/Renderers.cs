// Stand-in for UnityEngine's Renderer, MeshRenderer, SkinnedMeshRenderer and TrailRenderer: they hold their state and draw nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField]
		private bool m_Enabled = true;

		[SerializeField]
		private Material m_Material;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		/// <summary>
		/// No per-renderer copy as in Unity: renderers holding one Material share its changes.
		/// </summary>
		public Material material
		{
			get
			{
				if (m_Material == null)
				{
					m_Material = new Material();
				}

				return m_Material;
			}
			set { m_Material = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public sealed class TrailRenderer : Renderer
	{
		[SerializeField]
		private float m_Time = 5f;

		[SerializeField]
		private Gradient m_ColorGradient = new Gradient();

		public float time { get { return m_Time; } set { m_Time = value; } }
		public Gradient colorGradient { get { return m_ColorGradient; } set { m_ColorGradient = value; } }
	}
}
