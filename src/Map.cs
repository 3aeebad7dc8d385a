using System.Collections.Generic;

/// <summary>
/// A stage map as XmlReader reads it for MapCreate: its layers, as in TileMap.
/// </summary>
public class Map
{
    public List<Layers> layers;

    /// <summary>
    /// The named layer's tile IDs as [x, y], with y 0 the top row.
    /// </summary>
    public int[,] GetLayerData(string _layerName)
    {
        Layers layer = layers.Find(l => l.name == _layerName);
        int[,] tiles = new int[layer.width, layer.height];
        for (int y = 0; y < layer.height; y++)
        {
            for (int x = 0; x < layer.width; x++)
            {
                tiles[x, y] = layer.data[x + y * layer.width];
            }
        }
        return tiles;
    }
}
