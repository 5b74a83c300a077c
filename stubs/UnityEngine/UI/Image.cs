// Stand-in for UnityEngine.UI's Image and RawImage: hold their sprite or texture, fill amount and type.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		/// <summary>
		/// Only Simple and Sliced here; Unity's Image.Type also has Tiled and Filled.
		/// </summary>
		public enum Type
		{
			Simple = 0,
			Sliced = 1
		}

		[SerializeField]
		private Sprite m_Sprite;

		[SerializeField]
		private Type m_Type = Type.Simple;

		[SerializeField]
		private float m_FillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public Type type
		{
			get { return m_Type; }
			set { m_Type = value; }
		}

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField]
		private Texture m_Texture;

		public Texture texture
		{
			get { return m_Texture; }
			set { m_Texture = value; }
		}

		public override Texture mainTexture
		{
			get { return m_Texture; }
		}
	}
}
