using UnityEngine;
using System.Collections;

public class SpeedLineController : MonoBehaviour {

    // Inspectorから設定
    public GameObject Up;
    public GameObject Down;
    public GameObject Right;
    public GameObject Left;

    // 各コンポーネント取得用
    SpriteRenderer   upSprite, downSprite, rightSprite, leftSprite;

    // Use this for initialization
    void Start () {
        // 必要データ取得
        upSprite    = Up.GetComponent<SpriteRenderer> ();
        downSprite  = Down.GetComponent<SpriteRenderer> ();
        rightSprite = Right.GetComponent<SpriteRenderer> ();
        leftSprite  = Left.GetComponent<SpriteRenderer> ();

        DisabledLine ();
    }
	
    /// <summary>
    /// 有効中のサイコロボタンと逆方向にスピードラインを出す
    /// </summary>
    public void EnableLine( int _beatNum, float _eighthNote ) {
        // The line stays up for two thirds of an eighth note, e.g. 0.25 s at 120 BPM gives about
        // 0.167 s, so it is gone before the next beat.
        StartCoroutine( coEnableLine( _beatNum, _eighthNote / 1.5f ) );
    }

    /// <summary>
    /// 点滅用コルーチン
    /// </summary>
    /// <param name="_beatNum">現在のBeat数</param>
    IEnumerator coEnableLine( int _beatNum, float _displayTime ) {
        // A beat index outside 0 to 3 shows no line, but DisabledLine still runs after the wait.
        switch( _beatNum ) {
            case 0:
                firstBeat();
                break;
            case 1:
                secondBeat();
                break;
            case 2:
                thirdBeat();
                break;
            case 3:
                fourthBeat();
                break;
        }

        yield return new WaitForSeconds( _displayTime );
        DisabledLine ();
    }

    /// <summary>
    /// スピードラインを非表示にする
    /// </summary>
    public void DisabledLine() {
        upSprite.enabled    = false;
        downSprite.enabled  = false;
        rightSprite.enabled = false;
        leftSprite.enabled  = false;
    }
        
    /// <summary>
    /// BGM → 1拍目 : 0
    /// スピードライン → 1拍目 : 2
    /// </summary>
    void firstBeat() {
        downSprite.enabled  = true;
    }

    /// <summary>
    /// BGM → 2拍目 : 1
    /// スピードライン → 2拍目 : 3
    /// </summary>
    void secondBeat() {
        upSprite.enabled = true;
    }

    /// <summary>
    /// BGM → 3拍目 : 2
    /// スピードライン → 3拍目 : 0
    /// </summary>
    void thirdBeat() {
        leftSprite.enabled = true;
    }

    /// <summary>
    /// BGM → 4拍目 : 3
    /// スピードライン → 4拍目 : 1
    /// </summary>
    void fourthBeat() {
        rightSprite.enabled = true;
    }
}
