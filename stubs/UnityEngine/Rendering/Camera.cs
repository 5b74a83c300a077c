// Stand-in for UnityEngine's Camera: its settings, Camera.main, and the perspective maths between world and screen; it draws nothing.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		[SerializeField]
		private float m_FieldOfView = 60f;

		[SerializeField]
		private float m_NearClipPlane = 0.3f;

		[SerializeField]
		private float m_FarClipPlane = 1000f;

		[SerializeField]
		private int m_CullingMask = -1;

		[SerializeField]
		private RenderTexture m_TargetTexture;

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (var camera in FindObjectsOfType<Camera>())
				{
					if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
					{
						return camera;
					}
				}

				return null;
			}
		}

		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
		public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
		public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }

		private float pixelWidth { get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; } }
		private float pixelHeight { get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; } }

		// Pixels from the bottom left; z is the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			var halfHeight = (float)System.Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
			var halfWidth = halfHeight * pixelWidth / pixelHeight;
			return new Vector3(
				(local.x / halfWidth + 1f) * 0.5f * pixelWidth,
				(local.y / halfHeight + 1f) * 0.5f * pixelHeight,
				local.z);
		}

		// A ray from the near plane through the given pixel.
		public Ray ScreenPointToRay(Vector3 position)
		{
			var tan = (float)System.Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
			var local = new Vector3(
				(position.x / pixelWidth * 2f - 1f) * tan * pixelWidth / pixelHeight,
				(position.y / pixelHeight * 2f - 1f) * tan,
				1f);
			var direction = transform.rotation * local;
			return new Ray(transform.position + direction * m_NearClipPlane, direction.normalized);
		}

		// Draws nothing here.
		public void Render()
		{
		}
	}
}
