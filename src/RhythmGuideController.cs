/*
 * Moves a guide sprite one 16-unit step at a time, on eighth-note beats, toward the player's
 * position as judged by DirectionConsideration. StageController calls Move on each beat. Move
 * steps only when the chosen direction equals the current beat number, then plays that beat's
 * sound and a short sprite animation. After the guide has moved, reaching a tile whose collision
 * direction count is one sends it back to its saved start.
 */
using UnityEngine;
using System.Collections;

public class RhythmGuideController : MonoBehaviour {
    Vector2 move = new Vector2( 16, 16 );      // ミノックスの移動距離
    /// <summary>
    /// Direction codes are 0 to 3, and -1 means none. beforeDirection holds the code opposite to
    /// the last step, and it is passed back into the next direction choice.
    /// </summary>
    int beforeDirection = -1, nextDirection = -1;

    Sprite[] sprites;                  // すべてのスプライト保存用
    SpriteRenderer spriteRenderer;     // スプライトレンダラーのデータ
    RectTransform  rectTransform;      // 位置座標変更用
    StageController stageController;

    Vector2 startPosition;
    float   animationWait = 0.02f;     // アニメーション間隔

    SEController seSource;
    bool    moved;

    // Use this for initialization
    void Start () {
        // 必要データの取得
        sprites      = Resources.LoadAll<Sprite>( "Sprite/Sprites" );
        spriteRenderer = GetComponent<SpriteRenderer> ();
        rectTransform  = GetComponent<RectTransform> ();
        stageController = FindObjectOfType<StageController> ();
        // This is the spawn position that reStart puts the guide back to, so it must be read after
        // StageController has placed the object.
        startPosition = rectTransform.localPosition;
        seSource = FindObjectOfType<SEController> ();
    }

    /// <summary>
    /// Shows sprite indices 49, 50 and 51 for 0.02 seconds each, then clears the sprite, so the
    /// guide is visible for only about 0.06 seconds after each step.
    /// </summary>
    IEnumerator coAnimation() {
        spriteRenderer.sprite = sprites[49];
        yield return new WaitForSeconds( animationWait );
        spriteRenderer.sprite = sprites[50];
        yield return new WaitForSeconds( animationWait );
        spriteRenderer.sprite = sprites[51];
        yield return new WaitForSeconds( animationWait );

        //非表示
        spriteRenderer.sprite = null;
    }

    void reStart() {
        moved = false;
        rectTransform.localPosition = startPosition;
    }

    public void Move( int _beatNum, float _eighthNote ) {
        Vector2  position = rectTransform.localPosition;
        // On a tile with exactly one collision direction, the remembered direction is dropped. If
        // the guide has stepped since its last reset, it returns to its start instead of moving on
        // this beat.
        if( CollisionManager.CollisionDirectionCount( PositionConverter.TransformToSpriteX( position.x ),
            PositionConverter.TransformToSpriteY( position.y ) ) == 1 ) {
            beforeDirection = -1;
            if( moved ) {
                reStart();
                return;
            }
        }

        nextDirection = DirectionConsideration.DirectionOfPlayer( position, stageController.GetPlayerPosition(), beforeDirection );
        // A step happens only on the beat whose number matches the chosen direction. For example,
        // direction 2 adds 16 to x only on beat 2.
        if( _beatNum == nextDirection ) {
            switch( _beatNum ) {
                // BGMを上にスワイプするのでダウン
                case 0:
                    position.y += move.y;
                    seSource.PlaySE( "SE_1キック" );
                    beforeDirection = 1;
                    break;
                // BGMを下にスワイプするのでアップ
                case 1:
                    position.y -= move.y;
                    seSource.PlaySE( "SE_2ハット" );
                    beforeDirection = 0;
                    break;
                // BGMを左にスワイプするのでライト
                case 2:
                    position.x += move.x;
                    seSource.PlaySE( "SE_3スネア" );
                    beforeDirection = 3;
                    break;
                // BGMを右にスワイプするのでレフト
                case 3:
                    position.x -= move.x;
                    seSource.PlaySE( "SE_4タム" );
                    beforeDirection = 2;
                    break;
                default:
                    break;
            }

            rectTransform.localPosition = position;
            StartCoroutine( "coAnimation" );
            moved = true;

        }
    }

}
