// Stand-in for UnityEngine's Terrain and TerrainData: the alphamaps are a real [y, x, layer] array the host sizes.
namespace UnityEngine
{
	public sealed class Terrain : Behaviour
	{
		[SerializeField]
		private TerrainData m_TerrainData;

		public TerrainData terrainData
		{
			get { return m_TerrainData; }
			set { m_TerrainData = value; }
		}
	}

	public sealed class TerrainData : Object
	{
		private float[,,] alphamaps = new float[0, 0, 0];

		public int alphamapWidth { get { return alphamaps.GetLength(1); } }
		public int alphamapHeight { get { return alphamaps.GetLength(0); } }
		public int alphamapLayers { get { return alphamaps.GetLength(2); } }

		// Host set-up: a square alphamap of resolution texels with this many layers, all zero.
		public void SetAlphamapSize(int resolution, int layers)
		{
			alphamaps = new float[resolution, resolution, layers];
		}

		public float[,,] GetAlphamaps(int x, int y, int width, int height)
		{
			var result = new float[height, width, alphamapLayers];
			for (var i = 0; i < height; i++)
			{
				for (var j = 0; j < width; j++)
				{
					for (var l = 0; l < alphamapLayers; l++)
					{
						result[i, j, l] = alphamaps[y + i, x + j, l];
					}
				}
			}

			return result;
		}

		public void SetAlphamaps(int x, int y, float[,,] map)
		{
			for (var i = 0; i < map.GetLength(0); i++)
			{
				for (var j = 0; j < map.GetLength(1); j++)
				{
					for (var l = 0; l < map.GetLength(2) && l < alphamapLayers; l++)
					{
						alphamaps[y + i, x + j, l] = map[i, j, l];
					}
				}
			}
		}
	}
}
