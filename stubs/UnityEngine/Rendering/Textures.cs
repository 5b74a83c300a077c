// Stand-in for UnityEngine's Texture, Texture2D, RenderTexture and Graphics.CopyTexture: real pixel arrays, drawn by nobody.
namespace UnityEngine
{
	public enum TextureFormat
	{
		BGRA32 = 14
	}

	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0
	}

	public class Texture : Object
	{
		protected Color[] pixels = new Color[0];

		public int width { get; protected set; }
		public int height { get; protected set; }
		public TextureWrapMode wrapMode { get; set; }

		protected void Allocate(int w, int h)
		{
			width = w;
			height = h;
			pixels = new Color[w * h];
		}

		internal void CopyPixelsTo(Texture destination)
		{
			if (destination.width == width && destination.height == height)
			{
				pixels.CopyTo(destination.pixels, 0);
			}
		}
	}

	public class Texture2D : Texture
	{
		// An empty placeholder, as Resources makes for art.
		private Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			Allocate(width, height);
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height)
		{
		}

		// Outside the texture the wrap mode clamps or repeats the coordinates.
		public Color GetPixel(int x, int y)
		{
			if (width == 0 || height == 0)
			{
				return new Color(0f, 0f, 0f, 0f);
			}

			return pixels[Wrap(y, height) * width + Wrap(x, width)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
			{
				pixels[y * width + x] = color;
			}
		}

		// Uploads to the GPU in Unity; the pixels here are already what is read.
		public void Apply(bool updateMipmaps)
		{
		}

		private int Wrap(int value, int size)
		{
			return wrapMode == TextureWrapMode.Clamp ? Mathf.Clamp(value, 0, size - 1) : ((value % size) + size) % size;
		}
	}

	public class RenderTexture : Texture
	{
		private RenderTexture()
		{
		}

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.ARGB32)
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			Allocate(width, height);
			this.depth = depth;
			this.format = format;
		}

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }

		// Frees the GPU copy in Unity; the pixels here go with the object.
		public void Release()
		{
		}
	}

	public static class Graphics
	{
		public static void CopyTexture(Texture src, Texture dst)
		{
			src.CopyPixelsTo(dst);
		}
	}
}
