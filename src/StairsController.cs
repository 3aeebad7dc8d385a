/*
 * Shows a stairs sprite chosen by the tile ID that StageController stores in SpriteID before this
 * object's Start runs.
 */
using UnityEngine;

public class StairsController : MonoBehaviour {
    // Sprite用
    int spriteID;        // Sprite番号
    Sprite[] sprites;    // 全Sprite用
    SpriteRenderer spriteRenderer;

    // getter、setter
    public int SpriteID {
        get {return spriteID;}
        set {spriteID = value;}
    }

    void Start () {
        // spriteIDの割り当て
        sprites = Resources.LoadAll<Sprite>( "Sprite/Sprites" );
        spriteRenderer = GetComponent<SpriteRenderer> ();
        changeSprite ();
    }

    /// <summary>
    /// スプライトの変更
    /// </summary>
    void changeSprite() {
        // The tile ID plus 11 gives the sheet index, so ID 3 shows sprite 14.
        spriteRenderer.sprite = sprites[spriteID + 11];
    }
}
