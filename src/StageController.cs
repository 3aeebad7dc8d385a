/*
 * Builds a stage from its picture and its JSON tile map, spawns the objects the map names as its
 * children, and then answers the per-beat calls of the TimeKeeper it creates. Start stores layer 0
 * in SpritesManager and layer 1 in CollisionManager, and walks every tile, spawning stairs, doors,
 * items, the player, the optional rhythm guide and slimes by tile ID. It then gathers the spawned
 * objects by tag. The per-beat, collision and despawn methods reach objects only through these
 * fields, so they depend on Start having finished. Delete hides and destroys every child.
 */
using UnityEngine;
using System.Collections;

public class StageController : MonoBehaviour {
    SEController seSource;

    public GameObject PlayerPrefab;
    public GameObject SlimePrefab;
    public GameObject FreeSlimePrefab;
    public GameObject DoorPrefab;
    public GameObject ItemPrefab;
    public GameObject StairsPrefab;
    public GameObject RhythmGuidePrefab;

    public GameObject TimeKeeperPrefab;

    public InGameWindowController WindowUI;

    /// <summary>
    /// Set by playerSpawn. GetPlayerPosition and the methods that forward to the player all need a
    /// player tile in the map.
    /// </summary>
    GameObject player;
    /// <summary>
    /// Filled by tag after spawning, so these arrays hold only the objects that were active at that
    /// moment.
    /// </summary>
    GameObject[] enemies;
    GameObject[] doors;
    GameObject[] items;

    /// <summary>
    /// Created only when the stage data enables the rhythm guide. MoveRhythmGuide checks the same
    /// setting before using it.
    /// </summary>
    GameObject rhythmGuide;

    public void Start () {
        seSource = FindObjectOfType<SEController> ();

        // With too few stars for this stage, the stage picture is cleared and nothing is loaded,
        // spawned or timed.
        if( StageState.Star < StageInformation.GetNecessaryStar( StageState.GetCurrentStageNumToInt() ) ) {
            GetComponent<SpriteRenderer>().sprite = null;
            return;
        }

        // ロード
        string stagePath = "StageData/png/" + StageState.GetCurrentStageDataNumToString();
        // The picture and the JSON map are both named by the current stage data number.
        GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( stagePath );

        stagePath = "StageData/json/" + StageState.GetCurrentStageDataNumToString();
        TextAsset json = Resources.Load( stagePath ) as TextAsset;
        // LitJson fills TileMap by matching its field names to the JSON keys.
        TileMap tileMap = LitJson.JsonMapper.ToObject<TileMap>( json.text );
        // スプライト
        SpritesManager.SpritesArray = tileMap.layers[ 0 ].data;
        // 当たり判定
        CollisionManager.CollisionArray = tileMap.layers[ 1 ].data;

        // Scans 32 rows of 16 tiles. It passes (y, x), so the first argument is the column 0 to 15
        // and the second is the row 0 to 31, matching the 16-wide indexing in SpritesManager. For
        // example, x = 3 and y = 5 read index 5 + 3 × 16 = 53.
        for( int x = 0; x < 32; ++x ) {
            for( int y = 0; y < 16; ++y ) {
                spritesInitialProcess( y, x );
            }
        }

        // 初期化配列化
        enemies = GameObject.FindGameObjectsWithTag( "Enemy" );
        doors = GameObject.FindGameObjectsWithTag( "Door" );
        items = GameObject.FindGameObjectsWithTag( "Item" );

        // 非表示にして動かないようにしておく
        foreach( var enemy in enemies ) {
            // Slimes not marked Free are hidden, so the walk, move and collision loops skip them
            // until ActivateEnemy shows them.
            if( !enemy.GetComponent<EnemyController>().Free ) {
                enemy.SetActive( false );
            }
        }

        // State is reset after spawning and before the TimeKeeper exists.
        StageState.ResetState();
        // タイムキーパー生成
        StartCoroutine( "coCreateTimeKeeper" );
    }

    /// <summary>
    /// タイムキーパー生成用コルーチン
    /// </summary>
    /// <returns></returns>
    IEnumerator coCreateTimeKeeper() {
        // Waits 0.1 seconds, so the TimeKeeper, whose Awake looks up the player and other objects,
        // is created after the stage is in place, and only if play is still on.
        yield return new WaitForSeconds( 0.1f );

        if( StageState.InGame ) {
            // タイムキーパー生成
            GameObject timeKeeper = Instantiate(
                TimeKeeperPrefab,
                this.transform.position,
                this.transform.rotation
                ) as GameObject;
            timeKeeper.transform.SetParent( this.gameObject.transform );
        }
    }


    /// <summary>
    /// スプライト番号に応じた初期生成
    /// </summary>
    /// <param name="_x">生成X</param>
    /// <param name="_y">生成Y</param>
    void spritesInitialProcess( int _x, int _y ) {
        // Each tile ID range picks one spawn: 1–8 stairs, 17–27 doors, 33–39 items, 49 and 51 the
        // player, 50 a slime and 52 a free slime. Any other ID, 53 and 54 included, spawns
        // nothing.
        int id = SpritesManager.GetSpritesID( _x, _y );
        switch( id ) {
            // 階段
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
                StairsSpawn( _x, _y, id );
                break;
            // ドア
            case 17:
            case 18:
            case 19:
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 25:
            case 26:
            case 27:
                doorSpawn( _x, _y, id );
                break;
            // アイテム
            case 33:
            case 34:
            case 35:
            case 36:
            case 37:
            case 38:
            case 39:
                itemSpawn( _x, _y, id );
                break;
            // プレイヤー
            case 49:
                playerSpawn( _x, _y );
                break;
            // スライム
            case 50:
                slimeSpawn( _x, _y );
                break;
            // プレイヤー
            case 51:
                playerSpawn( _x, _y );
                break;
            // 逃走スライム
            case 52:
                freeSlimeSpawn( _x, _y );
                break;
            case 53:
                break;
            case 54:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Places the player at the tile's local position, with scale reset to 1 after parenting. When
    /// the stage enables the rhythm guide, it is placed on the same tile.
    /// </summary>
    void playerSpawn( int _x, int _y ) {
        player = Instantiate(
            PlayerPrefab, 
            this.transform.position, 
            this.transform.rotation
            ) as GameObject;

        player.transform.SetParent( this.gameObject.transform );
        player.transform.localScale = new Vector3( 1, 1, 1 );
        player.GetComponent<RectTransform>().localPosition = new Vector2(
            PositionConverter.SpriteToTransformX( _x ),
            PositionConverter.SpriteToTransformY( _y )
        );

        if( StageInformation.GetRhythmGuide( StageState.GetCurrentStageDataNumToInt() ) == true ) {
            rhythmGuide = Instantiate(
                RhythmGuidePrefab, 
                this.transform.position, 
                this.transform.rotation
                ) as GameObject;

            rhythmGuide.transform.SetParent( this.gameObject.transform );
            rhythmGuide.transform.localScale = new Vector3(1,1,1);
            rhythmGuide.GetComponent<RectTransform> ().localPosition = new Vector2(
                PositionConverter.SpriteToTransformX( _x ),
                PositionConverter.SpriteToTransformY( _y )
	        );
        }
    }

    /// <summary>
    /// リズムガイド移動用メソッド呼び出し
    /// </summary>
    /// <param name="_beatNum">現在のBeat数</param>
    /// <param name="_eighthNote">現在のBeat数の時間</param>
    public void MoveRhythmGuide( int _beatNum, float _eighthNote ) {
        // リズムガイドありで、リズムガイドが動かないときに実行
        if( StageInformation.GetRhythmGuide( StageState.GetCurrentStageDataNumToInt() ) == true 
            && StageState.PlayerMoved == false ) {

            // Skipped once StageState.PlayerMoved is true, so the guide steps only until the
            // player has moved.
            rhythmGuide.GetComponent<RhythmGuideController> ().Move( _beatNum, _eighthNote );
        }
    }

    /// <summary>
    /// プレイヤーポジションを渡す
    /// </summary>
    /// <returns>プレイヤーポジション</returns>
    public Vector2 GetPlayerPosition() {
        // This is the local position within the stage, the same space that CollideEnemy uses for
        // enemy positions.
        return player.GetComponent<RectTransform> ().localPosition;
    }

    /// <summary>
    /// スライム生成
    /// </summary>
    /// <param name="_x">X位置の番号</param>
    /// <param name="_y">Y位置の番号</param>
    void slimeSpawn( int _x, int _y ) {
        // Follows the same placement steps as the other spawns: instantiate at the stage, parent
        // it, reset the scale, then set the local position from the tile.
        GameObject slime = Instantiate(
            SlimePrefab,
            this.transform.position,
            this.transform.rotation
        ) as GameObject;

        slime.transform.SetParent( this.gameObject.transform );
            slime.transform.localScale = new Vector3(1,1,1);
        slime.GetComponent<RectTransform> ().localPosition = new Vector2(
            PositionConverter.SpriteToTransformX( _x ), 
            PositionConverter.SpriteToTransformY( _y )
	    );
    }

    /// <summary>
    /// 逃走スライム生成
    /// </summary>
    /// <param name="_x">X位置の番号</param>
    /// <param name="_y">Y位置の番号</param>
    void freeSlimeSpawn( int _x, int _y ) {
        GameObject freeSlime = Instantiate(
            FreeSlimePrefab,
            this.transform.position,
            this.transform.rotation
        ) as GameObject;

        freeSlime.transform.SetParent( this.gameObject.transform );
            freeSlime.transform.localScale = new Vector3(1,1,1);
        freeSlime.GetComponent<RectTransform> ().localPosition = new Vector2(
            PositionConverter.SpriteToTransformX( _x ), 
            PositionConverter.SpriteToTransformY( _y )
	    );
    }

    /// <summary>
    /// 歩行用
    /// </summary>
    public void WalkingEnemy() {
        // 有効化されているスライムのみ歩行させる
        foreach( var enemy in enemies ) {
            if( enemy.activeSelf ) {
                enemy.GetComponent<EnemyController>().Walking();
            }
        }
    }

    /// <summary>
    /// 逃走スライム移動
    /// </summary>
    /// <param name="_beatNum">現在のBeat数</param>
    /// <param name="_eighthNote">現在のBeat数の時間</param>
    public void MoveEnemy( int _beatNum, float _eighthNote ) {
        // 有効化されているスライムのみ移動させる
        foreach( var enemy in enemies ) {
            if( enemy.activeSelf ) {
                // Each active enemy receives the beat number and the eighth-note length unchanged,
                // once per eighth-note event.
                enemy.GetComponent<EnemyController>().Move( _beatNum, _eighthNote );
            }
        }
    }

    /// <summary>
    /// 無効化されている配列に含まれるスライムを有効化
    /// </summary>
    public void ActivateEnemy() {
        foreach( var enemy in enemies ) {
            // Shows every slime gathered in Start, including the ones hidden there because they
            // were not Free.
            enemy.SetActive( true );
        }
    }

    /// <summary>
    /// 矢印表示用
    /// </summary>
    public void DisabledArrows() {
        player.GetComponent<PlayerController> ().DisabledArrows ();
    }

    /// <summary>
    /// プレイヤー点滅用
    /// </summary>
    public void FlashPlayer( float flashTime ) {
        player.GetComponent<PlayerController>().DamageFlashPlayer( flashTime );
    }

    public void DeadPlayer() {
        player.GetComponent<PlayerController>().DeadPlayer();
    }

    public void StageClear() {
        // Which window is shown depends only on the no-miss flag in StageState.
        if( StageState.NoMissClear == true ) {
            WindowUI.NoMissClear();
        } else {
            WindowUI.NormalClear();
        }
    }

    /// <summary>
    /// 衝突したかどうかをチェック
    /// </summary>
    public void CollideEnemy() {
        // Runs once per eighth note, from TimeKeeper. Positions are compared as Vector2 values, so
        // the player and an active enemy must stand on the same tile.
        foreach( var enemy in enemies ) {
            // 有効化されている敵のみ判定
            if( enemy.activeSelf ) {
                // 座標を取得
                Vector2 enemyPosition = enemy.GetComponent<RectTransform>().localPosition;

                // 同じ場所にいるかチェック
                if( GetPlayerPosition() == enemyPosition
                    && !StageState.GetOwnedItem( 5 ) ) {
                    // ゲームオーバー処理を呼び出し
                    WindowUI.GameOver();
                } else if( GetPlayerPosition() == enemyPosition
                         && StageState.GetOwnedItem( 5 ) ) {
                    // With item 5 owned, the collision costs the item instead of the game: the
                    // slime is hidden, item 5 is cleared and the player's look is updated.
                    seSource.PlaySE( "SE_与ダメ" );
                    // スライムを消す
                    enemy.SetActive( false );

                    // 剣を持っていなくする
                    StageState.SetOwnedItem( 5, false );
                    // 見た目を削除
                    player.GetComponent<PlayerController>().ChangeEquipment ();
                }
            }
        }
    }

    /// <summary>
    /// ドア生成
    /// </summary>
    /// <param name="_x">X位置の番号</param>
    /// <param name="_y">Y位置の番号</param>
    void doorSpawn( int _x, int _y, int _spritesID ) {
        // The tile ID is stored on the door so that DoorDespawn can find every door with that ID
        // later.
        GameObject door = Instantiate(
            DoorPrefab,
            this.transform.position,
            this.transform.rotation
        ) as GameObject;

        door.transform.SetParent( this.gameObject.transform );
            door.transform.localScale = new Vector3(1,1,1);
        door.GetComponent<RectTransform> ().localPosition = new Vector2(
            PositionConverter.SpriteToTransformX( _x ), 
            PositionConverter.SpriteToTransformY( _y )
	    );

        // 変数int spritesIDを渡す
        door.GetComponent<DoorController>().SpriteID = _spritesID;
    }

    /// <summary>
    /// ドア消去
    /// </summary>
    /// <param name="_spritesID"></param>
    public void DoorDespawn( int _spritesID ) {
        // 最初にドアを消す
        foreach( var door in doors ) {
            // All doors with the matching ID open together. Each writes 0 into the sprite grid at
            // its tile, so later GetSpritesID reads there return 0.
            if( _spritesID == door.GetComponent<DoorController>().SpriteID ) {
                seSource.PlaySE( "SE_扉" );
                door.SetActive( false );
                SpritesManager.SetSpritesID( PositionConverter.TransformToSpriteX( door.GetComponent<RectTransform>().localPosition.x ),
                    PositionConverter.TransformToSpriteY( door.GetComponent<RectTransform>().localPosition.y ), 0 );
            }
        }
    }

    /// <summary>
    /// アイテム生成
    /// </summary>
    /// <param name="_x">X位置の番号</param>
    /// <param name="_y">Y位置の番号</param>
    void itemSpawn( int _x, int _y, int _spritesID ) {
        // The tile ID is stored on the item so that ItemDespawn can hide the matching item later.
        GameObject item = Instantiate(
            ItemPrefab,
            this.transform.position,
            this.transform.rotation
        ) as GameObject;

        item.transform.SetParent( this.gameObject.transform );
            item.transform.localScale = new Vector3(1,1,1);
        item.GetComponent<RectTransform> ().localPosition = new Vector2(
            PositionConverter.SpriteToTransformX( _x ), 
            PositionConverter.SpriteToTransformY( _y )
	    );

        // 変数int spritesIDを渡す
        item.GetComponent<ItemController>().SpriteID = _spritesID;
    }

    /// <summary>
    /// アイテム消去
    /// </summary>
    /// <param name="_spritesID"></param>
    public void ItemDespawn( int _spritesID ) {
        // 最初にアイテムを消す
        foreach( var item in items ) {
            // Every item with the ID is hidden. Unlike doors, items leave the sprite grid
            // unchanged.
            if( _spritesID == item.GetComponent<ItemController>().SpriteID ) {
                seSource.PlaySE( "SE_アイテム" );
                item.SetActive( false );
            }
        }
    }

    /// <summary>
    /// 階段生成
    /// </summary>
    /// <param name="_x">X位置の番号</param>
    /// <param name="_y">Y位置の番号</param>
    void StairsSpawn( int _x, int _y, int _spritesID ) {
        // The stairs pick their picture from the ID in their own Start. So SpriteID is set below,
        // right after Instantiate and before that Start runs.
        GameObject stairs = Instantiate(
            StairsPrefab,
            this.transform.position,
            this.transform.rotation
        ) as GameObject;

        stairs.transform.SetParent( this.gameObject.transform );
            stairs.transform.localScale = new Vector3(1,1,1);
        stairs.GetComponent<RectTransform> ().localPosition = new Vector2(
            PositionConverter.SpriteToTransformX( _x ), 
            PositionConverter.SpriteToTransformY( _y )
	    );

        // 変数int spritesIDを渡す
        stairs.GetComponent<StairsController>().SpriteID = _spritesID;
    }

    /// <summary>
    /// ステージを削除
    /// </summary>
    public void Delete() {
        // Destroys every spawned child, the TimeKeeper among them. The destruction takes effect at
        // the end of the frame, so each is hidden at once and a rebuild in this frame does not find it.
        foreach( Transform child in transform ) {
            child.gameObject.SetActive( false );
            Destroy( child.gameObject );
        }
    }
}
