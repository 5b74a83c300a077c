// Stand-in for UnityEngine's Sprite, Font and FontStyle: placeholder art.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
	}

	public sealed class Font : Object
	{
	}

	public enum FontStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldAndItalic = 3
	}
}
