// Stand-in for UnityEngine's Terrain and TerrainData: the alphamaps are a real [x, y, layer] array the host sizes.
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

		public int alphamapWidth { get { return alphamaps.GetLength(0); } }
		public int alphamapHeight { get { return alphamaps.GetLength(1); } }
		public int alphamapLayers { get { return alphamaps.GetLength(2); } }

		// Host set-up: a square alphamap of resolution texels with this many layers, all zero.
		public void SetAlphamapSize(int resolution, int layers)
		{
			alphamaps = new float[resolution, resolution, layers];
		}

		public float[,,] GetAlphamaps(int x, int y, int width, int height)
		{
			var result = new float[width, height, alphamapLayers];
			for (var i = 0; i < width; i++)
			{
				for (var j = 0; j < height; j++)
				{
					for (var l = 0; l < alphamapLayers; l++)
					{
						result[i, j, l] = alphamaps[x + i, y + j, l];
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
						alphamaps[x + i, y + j, l] = map[i, j, l];
					}
				}
			}
		}
	}
}
