// Stand-in for UnityEngine's Material: keeps the texture offsets it is given.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string name, Vector2 value)
		{
			textureOffsets[name] = value;
		}

		public Vector2 GetTextureOffset(string name)
		{
			return textureOffsets.TryGetValue(name, out var offset) ? offset : Vector2.zero;
		}
	}
}
