/*
 * At start-up, reads a JSON text asset from Resources into TileMap2 with LitJson and logs the
 * first tile number of the first layer. The three structs mirror tile-map JSON fields by name: a
 * map holds layers, and each layer has a flat data array of tile numbers.
 */
using UnityEngine;
using LitJson;

public class jsontest : MonoBehaviour {

	// Use this for initialization
	void Start () {

		//List<T> でListのデータ数を可変に出来てー　配列のサイズに好きに合わせてる
		//Listから参照

		string path = "StageData/xml/002";
		TextAsset oLoadTextAsset = Resources.Load(path) as TextAsset;
		TileMap2 data = JsonMapper.ToObject<TileMap2>(oLoadTextAsset.text);

		// Because data is flat, index 0 is the first cell of layer 0.
		Debug.Log(data.layers[0].data[0]);

	}
	
	
}

public struct TileMap2
{
	public int height;
	public System.Collections.Generic.List<Layers2> layers;
	public int nextobjectid;
	public string orientation;
	public int properties;
	public string renderorder;
	public int tileheight;
	public System.Collections.Generic.List<Tilesets2> tilesets;
	public int tilewidth;
	public int version;
	public int width;
}
public struct Layers2
{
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

public struct Tilesets2
{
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
