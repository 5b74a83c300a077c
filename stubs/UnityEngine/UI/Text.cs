// Stand-in for UnityEngine.UI's Text: holds its string and font settings.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		[SerializeField]
		protected string m_Text = string.Empty;

		[SerializeField]
		private Font m_Font;

		[SerializeField]
		private int m_FontSize = 14;

		[SerializeField]
		private FontStyle m_FontStyle = FontStyle.Normal;

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}

		public Font font
		{
			get { return m_Font; }
			set { m_Font = value; }
		}

		public int fontSize
		{
			get { return m_FontSize; }
			set { m_FontSize = value; }
		}

		public FontStyle fontStyle
		{
			get { return m_FontStyle; }
			set { m_FontStyle = value; }
		}
	}
}
