// Small working replacement for the terrain toolkit asset: textureTerrain paints the terrain's
// alphamaps from its heights, the low ground with the first texture and the raised ground with
// the second.
using UnityEngine;

public class TerrainToolkit : MonoBehaviour
{
    public delegate void TextureProgressDelegate(string titleString, string displayString, float percentComplete);

    // Heights between these blend from the first texture to the second.
    public float LowHeight = 0.0661f;
    public float HighHeight = 0.1f;

    public void dummyTextureProgress(string titleString, string displayString, float percentComplete) { }

    public void textureTerrain(TextureProgressDelegate progress)
    {
        Terrain terrain = GetComponent<Terrain>() ? GetComponent<Terrain>() : Terrain.activeTerrain;
        TerrainData data = terrain.terrainData;
        float[,] heights = data.GetHeights(0, 0, data.heightmapWidth, data.heightmapHeight);
        float[,,] maps = new float[data.alphamapHeight, data.alphamapWidth, data.alphamapLayers];
        for (int y = 0; y < data.alphamapHeight; y++)
        {
            for (int x = 0; x < data.alphamapWidth; x++)
            {
                float height = heights[y * (data.heightmapHeight - 1) / (data.alphamapHeight - 1), x * (data.heightmapWidth - 1) / (data.alphamapWidth - 1)];
                float high = Mathf.Clamp01((height - LowHeight) / (HighHeight - LowHeight));
                maps[y, x, 0] = 1 - high;
                maps[y, x, 1] = high;
            }
            progress("Texturing", "Painting the terrain", (float)(y + 1) / data.alphamapHeight);
        }
        data.SetAlphamaps(0, 0, maps);
    }
}
