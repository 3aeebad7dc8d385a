/*
 * Builds a single 256×512 map texture when the object starts. It loads the current stage's XML map
 * and reads the grid of tile numbers for StageLayer. It then copies each tile's pixels from
 * SpriteData into place and shows the result as this object's sprite, centred in the main camera
 * view. loadTiles picks the sprite sheet and index for a tile number by range, so the stage state
 * and SpriteData must be ready before Start runs.
 */
using UnityEngine;
using System.Xml;

/// <summary>
/// ステージ作成時マップのSpriteを読み込みWorld状の座標に配置する
/// </summary>
public class MapCreate : MonoBehaviour {

	//レイヤー名
	public string StageLayer;
	//レイヤー順
	public int OrderInLayer;

	//SpriteSheetを読み込んだ時のデータを持たせておくやつ
	public SpriteLoad SpriteData;

	//--公開check-------
	
	/// <summary>
	///　マップ生成
	/// </summary>
	public void Start()
	{
		//現在ステージマップ番号を元にマップデータを読み込む
		string LoadStagePath = "StageData/" + StageState.GetCurrentStageDataNumToString();
		// The path is resolved under a Resources folder.
		Map mapData = XmlReader.LoadFromXml<Map>(LoadStagePath);

		//マップの16×16 * 16個 * 32個(横16×32)を読み込み結合　してSpriteにくっ付

		int[,] listData = mapData.GetLayerData(StageLayer);

		Texture2D TileTexture = new Texture2D(256, 512, TextureFormat.ARGB32, false);
		// Grid rows run top-down but texture y runs upward, so row HCount is written at (rows − 1
		// − HCount) × 16; with 32 rows, row 0 lands at y = 496.
		for( int HCount = 0; HCount < listData.GetLength(1); HCount ++)
		{
			for( int WCount = 0; WCount < listData.GetLength(0); WCount ++)
			{
				
				// Each cell's pixels are cut from its sprite's rectangle inside the shared sheet
				// texture, not from the whole texture.
				Sprite sprTile = loadTiles(listData[WCount,HCount]);
				Color[] pix = sprTile.texture.GetPixels((int)sprTile.textureRect.x, (int)sprTile.textureRect.y,
				                                         (int)sprTile.textureRect.width,(int)sprTile.textureRect.height);
				TileTexture.SetPixels(WCount * 16, 
				                      (listData.GetLength(1) - HCount - 1) * 16, 
				                      (int)sprTile.textureRect.width,
				                      (int)sprTile.textureRect.height, pix);

			}
		}
		// Apply uploads the SetPixels changes; point filtering keeps tile edges sharp.
		TileTexture.Apply();
		TileTexture.filterMode = FilterMode.Point;
		
		SpriteRenderer renderer = this.gameObject.GetComponent<SpriteRenderer>();
		// With 1 pixel per unit and a centre pivot, the map spans 256×512 world units around its
		// position.
		Sprite mapTexture = Sprite.Create(TileTexture, new Rect(0.0f, 0.0f, 256.0f, 512.0f), new Vector2(0.5f, 0.5f), 1.0f);
		renderer.sprite = mapTexture;
		renderer.sortingOrder = OrderInLayer;

		//画面(Camera)の中央の座標取得(ビューポート座標) 0.5 0.5が画面中央
		this.gameObject.transform.position = Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 0.5f));
	}


	//--非公開check-------
	/// <summary>
	/// タイル読み込み
	/// </summary>
	Sprite loadTiles(int _spriteNum)
	{
		//タイル全参照
		if (_spriteNum == 0 )
		{
			// Tile number 0 is drawn as Ground(176).
			return SpriteData.Ground(176);
		}
		else if (_spriteNum < 257)
		{
			// Each following range covers 256 numbers shifted to a zero-based index: 1–256
			// Sprites, 257–512 Ground, 513–768 Frames1, 769–1024 Frames2, 1025–1280 Frames3; for
			// example 300 gives Ground(43).
			return SpriteData.Sprites(_spriteNum - 1);
		}
		else if (_spriteNum < 513)
		{
			return SpriteData.Ground(_spriteNum - 257);
		}
		else if (_spriteNum < 769)
		{
			return SpriteData.Frames1(_spriteNum - 513);
		}
		else if (_spriteNum < 1025)
		{
			return SpriteData.Frames2(_spriteNum - 769);
		}

		else if (_spriteNum < 1281)
		{
			return SpriteData.Frames3(_spriteNum - 1025);
		}

		// Numbers of 1281 and above fall back to Sprites(255).
		return SpriteData.Sprites(255);

	}
}
