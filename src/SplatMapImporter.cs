/*
 * Editor tool run from the component's context menu: copies a texture's colour channels into the
 * terrain's splat layers, pixel for pixel.
 */
using UnityEngine;

public class SplatMapImporter : MonoBehaviour {

    [SerializeField]
    Texture2D _splatMap;

	[ContextMenu("Import Splat Map")]
    void Import()
    {
        Texture2D splatMap = _splatMap;

        Terrain terrain = GetComponent<Terrain>();

        if (splatMap == null || terrain == null)
            return;

        // The alphamap array is indexed [y, x, layer]. It is read whole and then written back in
        // one call.
        float[,,] splatMapData = terrain.terrainData.GetAlphamaps(0, 0, terrain.terrainData.alphamapWidth, terrain.terrainData.alphamapHeight);
        int totalLayerAmount = terrain.terrainData.alphamapLayers;

        for (int x = 0; x < terrain.terrainData.alphamapWidth; x++)
        {
            for (int y = 0; y < terrain.terrainData.alphamapHeight; y++)
            {
                for (int i = 0; i < totalLayerAmount; i++)
                {
                    // Layer i takes colour channel i, r, g, b, a for 0 to 3, at the same x and y;
                    // a pixel with r 0.7 and g 0.3 sets layer 0 to 0.7 and layer 1 to 0.3 on a
                    // two-layer terrain.
                    splatMapData[y, x, i] = splatMap.GetPixel(x, y)[i];
                }
            }
        }
        
        terrain.terrainData.SetAlphamaps(0, 0, splatMapData);
    }
}
