/*
 * Plain classes that LitJson fills from a stage's JSON map, with field names matching its keys.
 * StageController reads only the data arrays of layers 0 and 1.
 */
using System.Collections.Generic;

// マップ情報の参照用クラス (マップ情報取得関連)
public class TileMap {
    public int height;
    public List< Layers > layers;
    public int nextobjectid;
    public string orientation;
    public int properties;
    public string renderorder;
    public int tileheight;
    public List< Tilesets > tilesets;
    public int tilewidth;
    public int version;
    public int width;
}

// 1つのレイヤーの情報を持つクラス
public class Layers {
    /// <summary>
    /// Holds one tile ID per cell, read in rows of 16 by SpritesManager, so cell (x, y) sits at
    /// index x + y × 16.
    /// </summary>
    public int[] data;
    public int height;
    public string name;
    public int opacity;
    public string type;
    public bool visible;
    public int width;
    public int x;
    public int y;
}

// 1つのタイルセット情報を持つクラス
public class Tilesets {
    public int columns;
    public int firstgid;
    public string image;
    public int imageheight;
    public int imagewidth;
    public int margin;
    public string name;
    public int properties;
    public int spacing;
    public int tilecount;
    public int tileheight;
    public int tilewidth;
    public string transparentcolor;

}
