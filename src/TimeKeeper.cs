/*
 * Keeps the beat clock of the stage music and drives everything that moves in time with it. Awake
 * works out the eighth-note length from the saved BPM, folds the saved offset into the first beat,
 * hooks the move button and starts the music. Update follows the audio time and fires the arrow,
 * enemy and guide events on every eighth note, the walk animations on quarter notes, and one
 * collision check later in each beat. CheckJustTiming judges a tap against the coming beat or the
 * one just passed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TimeKeeper : MonoBehaviour {
    // 移動リズムのタイミングズレを調整
    const float TIMING_OFFSET = 0.00f;
    // オーディオタイム調整
    public float BeatOffset;
    // タップオフセット
    public float TouchOffset;
    // 判定範囲
    public float JustTimingRange;

    float bpm;                 // テンポたち

    PlayerController     playerController;
    ArrowsController     arrowsController;
    BGMController bgmSource;
    AudioSource          audioSource;
    StageController      stageController;

    /// <summary>
    /// nextEighthTime is the audio time of the coming beat, and beatNum is its number, 0 to 3.
    /// After a beat fires, the beat just passed sits at nextEighthTime minus eighthNote.
    /// </summary>
    float  nextEighthTime;
    int    beatNum;
    float  audioTime, eighthNote;
    bool   noUpdate;

    // 判定によって移動した時間を記録
    float previousTapTime;

    int    currentStageNum;

    bool collideCheck = true;

    // 移動ボタンと登録したイベント
    EventTrigger moveTrigger;
    EventTrigger.Entry entry;

    void Awake () {
        // 必要データ取得
        bpm = SaveDataManager.CurrentStageBPMLoad();
        playerController       = FindObjectOfType<PlayerController>();
        arrowsController       = FindObjectOfType<ArrowsController>();
        bgmSource       = FindObjectOfType<BGMController>();
        audioSource    = GameObject.Find( "BGMSource" ).GetComponent <AudioSource>();
        stageController = FindObjectOfType<StageController> ();

        // 時間たち
        eighthNote = 60.0f / bpm / 2.0f;

        // 難易度の判定を緩く
        if( StageState.EasyMode == true ) {
            // Easy mode widens the window to four fifths of an eighth note, which is 0.2 seconds
            // at 120 BPM.
            JustTimingRange = eighthNote / 5 * 4;
        }

        // 一つ前に移動したタイミングを初期化
        previousTapTime = - eighthNote - JustTimingRange;

        Debug.Log ( SaveDataManager.TimingValueLoad () );
        BeatOffset = SaveDataManager.TimingValueLoad ();

        entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerDown;
		entry.callback.AddListener((eventData)=>{MoveButtonClick();});
        moveTrigger = GameObject.Find("MoveButton").GetComponent<EventTrigger>();
        moveTrigger.triggers.Add(entry);

        Debug.Log ("元BeatOffset : " + BeatOffset);
        // Removes whole eighth notes from the saved offset and counts them into the starting beat.
        // An offset of 0.6 at 0.25 seconds is 2.4 eighths, so BeatOffset becomes 0.1 and beatNum
        // becomes 2. An offset of -0.3 gives -0.05 and beat 1.
        float offsetInEighthNotes = BeatOffset / eighthNote;
        if( BeatOffset < 0 ) {
            BeatOffset = BeatOffset - -Mathf.Floor ( Mathf.Abs ( offsetInEighthNotes ) ) * eighthNote;
            Debug.Log ("再計算後BeatOffset" + -Mathf.Floor ( Mathf.Abs ( offsetInEighthNotes ) ));
        } else {
            BeatOffset = BeatOffset - Mathf.Floor ( Mathf.Abs ( offsetInEighthNotes ) ) * eighthNote;
            Debug.Log ("再計算後BeatOffset" + Mathf.Floor ( Mathf.Abs ( offsetInEighthNotes ) ));
        }
        beatNum = (int)Mathf.Floor ( Mathf.Abs ( offsetInEighthNotes ) ) % 4;

        // 最初の拍の時間
        nextEighthTime = BeatOffset;

        // サウンドストップ / ミノックス始め
        audioSource.Stop();
        // Only 120, 140, 160 and 180 BPM start a track. After the Stop above, any other tempo
        // stays silent.
        if( bpm == 120 ) {
            bgmSource.PlayBGM("passepied_120");
        } else if( bpm == 140 ) {
            bgmSource.PlayBGM("passepied_140");
        } else if( bpm == 160 ) {
            bgmSource.PlayBGM("passepied_160");
        } else if( bpm == 180 ) {
            bgmSource.PlayBGM("passepied_180");
        }
    }

	void Update () {
        // ゲームオーバー / ステージクリア判定
        if( noUpdate ) {
            return;
        }
        if( StageState.PlayerDead ) {
            Debug.Log ( "-------Game Over-------" );
            noUpdate = true;
            return;
        } else if( StageState.StageClear ) {
            Debug.Log ( "-------Stage Clear-------" );
            noUpdate = true;
            return;
        }

        // 最初の拍探し
        if( audioTime > nextEighthTime ) {
            // Once audioTime is past the coming beat, the raw clip time is taken again.
            audioTime = audioSource.time;
        }
        else if( audioSource.time < audioTime ) {
            // The clip has wrapped since the last frame, so its length is added and the clock
            // keeps rising toward nextEighthTime.
            audioTime = audioSource.time + audioSource.clip.length;
        } else {
            audioTime = audioSource.time;
        }

        // 現在の拍を取得
        if( audioTime >= nextEighthTime && audioTime <= nextEighthTime + eighthNote ) {
            // 矢印表示
            eightEvent();

            // 四分音符の移動速度調整
            if( beatNum % 2 == 0 ) {
                // Walk animations run only on beats 0 and 2, once per quarter note.
                quarterEvent();
            }

            // 次の拍を取得
            beatNum++;

            if( beatNum >= 4 ) {
                beatNum = 0;
            }

            // 拍の時間を加算
            nextEighthTime += eighthNote;
            // ゲームを止めない処理
            if( audioSource.clip.length + eighthNote + BeatOffset <= nextEighthTime ) {
                // When the beat time runs past the clip length plus one eighth note plus
                // BeatOffset, it is set back to one eighth note after BeatOffset.
                nextEighthTime = BeatOffset + eighthNote;
            }

            // 衝突判定の確認用
            collideCheck = true;

        }

        // 衝突判定タイミング確認
        if( audioTime >= nextEighthTime - eighthNote + JustTimingRange / 2 && audioTime <= nextEighthTime && collideCheck == true ) {
            // Runs at most once per beat, between half the timing window after the fired beat and
            // the next beat.
            stageController.CollideEnemy();
            collideCheck = false;
        }
    }

    /// <summary>
    /// A rebuilt stage makes a new TimeKeeper, so the old one leaves the move button.
    /// </summary>
    void OnDestroy () {
        moveTrigger.triggers.Remove(entry);
    }

    /// <summary>
    /// 移動ボタンを押したときに実行されるメソッド
    /// </summary>
    public void MoveButtonClick() {
        if( !StageState.PlayerDead && !StageState.StageClear ) {
            // リズムに合わせて移動させる外部クラス呼び出し
            playerController.PlayerMove( CheckJustTiming(), eighthNote );
        }
    }

    /// <summary>
    /// 8分音符ごとに発生するイベント
    /// </summary>
    void eightEvent() {
        // 矢印表示させる外部クラス呼び出し
        arrowsController.FlashArrow( beatNum, eighthNote );
        // 逃走スライム移動
        stageController.MoveEnemy( beatNum, eighthNote );
        // リズムガイド移動
        stageController.MoveRhythmGuide( beatNum, eighthNote );
    }

    /// <summary>
    /// 4分音符ごとに発生するイベント
    /// </summary>
    void quarterEvent() {
        // プレイヤー歩行アニメーション
        playerController.WalkingPlayer();
        // スライム歩行アニメーション
        stageController.WalkingEnemy();
    }

    /// <summary>
    /// タップ時間と、指定テンポがずれているか調べる
    /// </summary>
    /// <returns></returns>
    public int CheckJustTiming() {
        // TouchOffset shifts the tap time. A reading below audioTime means the clip has wrapped,
        // so the clip length is added to match the clock.
        float timing = audioSource.time + TouchOffset;
        if( timing < audioTime ) {
            timing += audioSource.clip.length;
            Debug.Log ( "BGMループ中" );
        }

        // An early tap lies within half of JustTimingRange of the coming beat, and the method
        // returns that beat's number. For example, with a range of 0.1 and a beat at 2.0, a tap at
        // 1.97 is 0.03 away and moves the player. A second tap in a window that already holds the
        // last accepted tap returns -1.
        if( Mathf.Abs( nextEighthTime - timing ) <= JustTimingRange / 2) {
            // 前回の判定位置と同一の空間で判定が行われたかを確認
            if( Mathf.Abs( nextEighthTime - previousTapTime ) <= JustTimingRange / 2 ) {
                Debug.Log ( "前回移動した同一レンジ内で判定が行われたので移動しません" );
                return -1;
            }

            Debug.Log ( "タイミングが速め : " + ( nextEighthTime - timing ) );

            // 判定によって移動するので時間を記録
            previousTapTime = timing;

            return beatNum;
        }

        // A late tap lies near the beat just passed, and the method returns that beat's number.
        if( Mathf.Abs( nextEighthTime - eighthNote - timing ) <= JustTimingRange / 2) {
            // 前回の判定位置と同一の空間で判定が行われたかを確認
            if( Mathf.Abs( nextEighthTime - eighthNote - previousTapTime ) <= JustTimingRange / 2 ) {
                Debug.Log ( "前回移動した同一レンジ内で判定が行われたので移動しません" );
                return -1;
            }

            Debug.Log ( "タイミングが遅め : " + ( nextEighthTime - eighthNote - timing ) );

            // 判定によって移動するので時間を記録
            previousTapTime = timing;

            // 次のアップビートを計算して返す
            if( beatNum == 0 ) {
                return 3;
            }
            // The returned number wraps from 0 back to 3.
            return beatNum - 1;
        }

        // 移動しない場合なのでミス判定
        Debug.Log ( "タイミングがズレすぎです・・・" );
        return -1;
    }


}
