/*
 * Runs the in-game message window for stage clear, no-miss clear and game over: each entry point
 * stops the BGM, sets a StageState flag, opens the window, disables the arrows through
 * StageController and starts a coroutine. The clear coroutines slide the text filters, record star
 * flags through SaveDataManager and then reveal Back and, when allowed, Next. Start must have run
 * before any of these, since they use the cached audio source and RectTransforms. The pause,
 * navigation and Easy buttons toggle panels or load scenes. The Easy path plays a rewarded ad,
 * whose callback switches the window into easy mode.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class InGameWindowController : MonoBehaviour {
    /// <summary>
    /// Scene objects that are only shown, hidden or have their Button component disabled; the
    /// active state of MoveButton also serves as the pause flag.
    /// </summary>
    public GameObject MoveButton;
    public GameObject PauseButton;
    public GameObject GiveupButton;
    public GameObject RetryButton;
    public GameObject BackButton;
    public GameObject NextButton;
    public GameObject EasyButton;
    public GameObject StartButton;

    public GameObject MessageWindow;
    public GameObject StageClearMessage;
    public GameObject NoMissClearMessage;
    public GameObject SlimeAttackMessage;
    public GameObject GetStar1Message;
    public GameObject GetStar2Message;
    public GameObject PlayerDamageMessage;
    public GameObject PlayerDeadMessage;
    public GameObject EasyModeOnMessage;

    /// <summary>
    /// Overlays whose RectTransform anchorMin.x is pushed right step by step, so the text under
    /// them is revealed progressively.
    /// </summary>
    public GameObject StreamTextFilter1;
    public GameObject StreamTextFilter2;

    public StageController stageController;

    //Audio Source
    private AudioSource audioSource;

    //SE Source
    private SEController seSource;

    //StreamTextFilter RectTransform
    private RectTransform streamTextFilter1RectTransform;
    private RectTransform streamTextFilter2RectTransform;

    //テキスト表示のwait時間を調整
    private float messageWait = 0.05f;

    /// <summary>
    /// Sets InGame before any Start runs; GameObject.Find returns null when no object named "Admob"
    /// exists, and the GetComponent call would then throw.
    /// </summary>
    void Awake() {
        // ゲームシーン中であることをセット
        StageState.InGame = true;

        // バナーを非表示
        AdMobController admobConroller = GameObject.Find("Admob").
                                         GetComponent<AdMobController>();
        admobConroller.HideBanner();

        //Unity Adsの初期化
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
    }

    /// <summary>
    /// Caches the references that every later handler uses, so no clear or game-over method may be
    /// called before this.
    /// </summary>
    void Start() {
        //Audio Sourceの取得
        audioSource = GameObject.Find("BGMSource").GetComponent<AudioSource>();

        //SE Sourceの取得
        seSource = FindObjectOfType<SEController> ();

        //Set StreamTextFilter RectTransform
        streamTextFilter1RectTransform = StreamTextFilter1.GetComponent
                                         <RectTransform>();
        streamTextFilter2RectTransform = StreamTextFilter2.GetComponent
                                         <RectTransform>();
    }

    /// <summary>
    /// Arrows are disabled before the coroutine starts, so no input reaches the stage while the
    /// animation runs.
    /// </summary>
    public void NormalClear() {
        //SE再生，ＢＧＭ停止，ゲームクリア時の処理を行う
        seSource.PlaySE("SE_階段");
        audioSource.Stop();
        StageState.StageClear = true;
        openMessageWindow();
        stageController.DisabledArrows();

        //テキストのフィルターの表示
        StreamTextFilter1.SetActive(true);
        StreamTextFilter2.SetActive(true);

        //テキストの表示
        StageClearMessage.SetActive(true);

        //クリアＢＧＭを鳴らす
        audioSource.GetComponent<BGMController>().NoLoopPlayBGM("clear");

        //Coroutineの呼び出し
        StartCoroutine("coNormalClear");
    }

    //テキストのフィルターをアニメーションさせるメソッド
    IEnumerator coNormalClear() {
        //テキストのアニメーション
        for (int i = 1; i <= 12; i ++) {
            //anchorのmin.x 値をずらす（表示部分を変える）
            streamTextFilter1RectTransform.anchorMin = new Vector2
                (streamTextFilter1RectTransform.anchorMin.x + 0.05f,
                 streamTextFilter1RectTransform.anchorMin.y);
            // Twelve steps move the first filter's anchorMin.x by 0.6 in total, one step every
            // messageWait seconds.
            yield return new WaitForSeconds(messageWait);
        }

        //初見クリアの場合に通常クリアの表示
        if (!SaveDataManager.GetStarFlag(StageState.
                GetCurrentStageDataNumToInt(), SaveDataManager.
                CurrentStageBPMLoad(), true)) {
            GetStar1Message.SetActive(true);
            for (int i = 1; i <= 11; i ++) {
                // Eleven steps of 0.05 shift the second filter by 0.55.
                streamTextFilter2RectTransform.anchorMin = new Vector2
                    (streamTextFilter2RectTransform.anchorMin.x + 0.05f,
                    streamTextFilter2RectTransform.anchorMin.y);
                yield return new WaitForSeconds(messageWait);
            }
            SaveDataManager.SetStarFlag(StageState.
                    GetCurrentStageDataNumToInt(), SaveDataManager.
                    CurrentStageBPMLoad(), true);
        }

        //戻るボタンの表示
        BackButton.SetActive(true);

        //ステージデータ番号が100未満　かつ　指定された星数以上の場合
        if (StageState.GetCurrentStageDataNumToInt() < 100 &&
                StageInformation.
                GetNecessaryStar(StageState.GetCurrentStageNumToInt() + 1) <=
                StageState.Star) {
            //次へボタンの表示
            NextButton.SetActive(true);
        }
    }

    /// <summary>
    /// Follows the same order as NormalClear but shows the no-miss message and runs the longer
    /// coroutine.
    /// </summary>
    public void NoMissClear() {
        //SE再生，ＢＧＭ停止，ゲームクリア時の処理を行う
        seSource.PlaySE("SE_階段");
        audioSource.Stop();
        StageState.StageClear = true;
        openMessageWindow();
        stageController.DisabledArrows();

        //テキストのフィルターの表示
        StreamTextFilter1.SetActive(true);
        StreamTextFilter2.SetActive(true);

        //テキストの表示
        NoMissClearMessage.SetActive(true);

        //クリアＢＧＭを鳴らす
        audioSource.GetComponent<BGMController>().NoLoopPlayBGM("clear");

        //Coroutineの呼び出し
        StartCoroutine("coNoMissClear");
    }

    //テキストのフィルターをアニメーションさせるメソッド
    IEnumerator coNoMissClear() {
        //テキストのアニメーション
        for (int i = 1; i <= 16; i ++) {
            //anchorのmin.x 値をずらす（表示部分を変える）
            streamTextFilter1RectTransform.anchorMin = new Vector2
                (streamTextFilter1RectTransform.anchorMin.x + 0.05f,
                 streamTextFilter1RectTransform.anchorMin.y);
            // Sixteen steps give a 0.8 shift, longer than the 0.6 of a normal clear, to fit the
            // longer message.
            yield return new WaitForSeconds(messageWait);
        }

        //ノーミスクリアの星をまだ取得していない場合
        if (!SaveDataManager.GetStarFlag(StageState.
                GetCurrentStageDataNumToInt(), SaveDataManager.
                CurrentStageBPMLoad(), false)) {
            //初見クリアの場合にスター２の表示
            if (!SaveDataManager.GetStarFlag(StageState.
                    GetCurrentStageDataNumToInt(), SaveDataManager.
                    CurrentStageBPMLoad(), true)) {
                // Neither flag is set yet, so one clear earns both stars and both flags are saved;
                // for example, a first attempt without a miss shows the two-star message.
                GetStar2Message.SetActive(true);
                for (int i = 1; i <= 11; i ++) {
                    streamTextFilter2RectTransform.anchorMin = new Vector2
                        (streamTextFilter2RectTransform.anchorMin.x + 0.05f,
                         streamTextFilter2RectTransform.anchorMin.y);
                    yield return new WaitForSeconds(messageWait);
                }
                SaveDataManager.SetStarFlag(StageState.
                        GetCurrentStageDataNumToInt(), SaveDataManager.
                        CurrentStageBPMLoad(), false);
                SaveDataManager.SetStarFlag(StageState.
                        GetCurrentStageDataNumToInt(), SaveDataManager.
                        CurrentStageBPMLoad(), true);
            }

            //初見クリアではなくプレイヤーノーミスでクリアした場合
            //スター１の表示
            else {
                // The first-clear star was earned earlier, so only the no-miss flag is added.
                GetStar1Message.SetActive(true);
                for (int i = 1; i <= 11; i ++) {
                    streamTextFilter2RectTransform.anchorMin = new Vector2
                        (streamTextFilter2RectTransform.anchorMin.x + 0.05f,
                         streamTextFilter2RectTransform.anchorMin.y);
                    yield return new WaitForSeconds(messageWait);
                }
                SaveDataManager.SetStarFlag(StageState.
                        GetCurrentStageDataNumToInt(), SaveDataManager.
                        CurrentStageBPMLoad(), false);
            }
        }

        //戻るボタンの表示
        BackButton.SetActive(true);

        //ステージデータ番号が100未満　かつ　指定された星数以上の場合
        if (StageState.GetCurrentStageDataNumToInt() < 100 &&
                StageInformation.
                GetNecessaryStar(StageState.GetCurrentStageNumToInt() + 1) <=
                StageState.Star) {
            //次へボタンの表示
            NextButton.SetActive(true);
        }
    }

    /// <summary>
    /// The BGM stops first so the game-over sounds in the coroutine do not overlap it.
    /// </summary>
    public void GameOver() {
        //BGMの再生を止める。
        //（GameOverの音とSEが重なるのを防ぐため）
        audioSource.Stop();

        //ゲームオーバー時の処理
        StageState.PlayerDead = true;
        openMessageWindow();
        stageController.DisabledArrows();

        //GameOver演出
        StartCoroutine("coGameOver");
    }

    //ゲームオーバー時の演出メソッド
    IEnumerator coGameOver() {
        //スライム攻撃！！の表示
        SlimeAttackMessage.SetActive(true);
        seSource.PlaySE("SE_被ダメ1");
        // The half-second pause lets the attack text show alone before the damage step.
        yield return new WaitForSeconds(0.5f);

        //ダメージ演出
        PlayerDamageMessage.SetActive(true);
        seSource.PlaySE("SE_被ダメ2");
        stageController.FlashPlayer(0.75f);
        // The 0.8-second wait outlasts the 0.75-second flash, so the death step starts after
        // flashing ends.
        yield return new WaitForSeconds(0.8f);

        //GameOver演出：死亡演出後，テキスト表示
        PlayerDeadMessage.SetActive(true);
        stageController.DeadPlayer();

        GiveupButton.SetActive(true);
        RetryButton.SetActive(true);

        //ゲームオーバーＢＧＭを鳴らす
        audioSource.GetComponent<BGMController>().NoLoopPlayBGM("gameOver");

        // リワード広告が再生可能ならEASYボタンを表示
        if (Advertisement.IsReady()) {
            EasyButton.SetActive(true);
        }
    }

    //MessageWindowをアクティブ状態にするメソッド
    //pauseボタンとmoveボタンを非アクティブ状態にする
    private void openMessageWindow() {
        // Hiding Pause and Move here keeps the player from resuming while a result is shown.
        MessageWindow.SetActive(true);
        PauseButton.SetActive(false);
        MoveButton.SetActive(false);
    }

    public void PauseButtonClick() {
        // An active MoveButton means play is running, so this branch pauses; the else branch
        // resumes, and AudioSource.Play after Pause continues the track.
        if (MoveButton.activeSelf) {
            //BGMを一時停止
            audioSource.Pause();

            //ゲーム中Pause時の処理
            MoveButton.SetActive(false);
            GiveupButton.SetActive(true);
            RetryButton.SetActive(true);
            // Easy mode is offered only when an ad can be shown and easy mode is not already on.
            if (Advertisement.IsReady() && !StageState.EasyMode) {
                EasyButton.SetActive(true);
            }
        }
        else if (!MoveButton.activeSelf) {
            //BGMを再開
            audioSource.Play();

            //ゲーム中の状態へ戻る処理
            MoveButton.SetActive(true);
            GiveupButton.SetActive(false);
            RetryButton.SetActive(false);
            EasyButton.SetActive(false);
        }
    }

    public void GiveupButtonClick() {
        // 連続押し対策
        RetryButton.GetComponent<Button>().interactable = false;
        
        // EasyModeを解除
        StageState.EasyMode = false;
        // コマンドシーンへ
        SceneManager.LoadScene("Command");
    }

    /// <summary>
    /// Same guard and reset as Giveup, but it reloads the InGame scene.
    /// </summary>
    public void RetryButtonClick() {
        // 連続押し対策
        GiveupButton.GetComponent<Button>().interactable = false;
        
        // EasyModeを解除
        StageState.EasyMode = false;
        // インゲームシーンを再スタートする
        SceneManager.LoadScene("InGame");
    }

    public void BackButtonClick() {
        // 連続押し対策
        NextButton.GetComponent<Button>().interactable = false;
        
        // EasyModeを解除
        StageState.EasyMode = false;
        // コマンドシーンへ
        SceneManager.LoadScene("Command");
    }

    /// <summary>
    /// Increments the saved stage number before reloading, for example 5 becomes 6, so the reloaded
    /// InGame scene starts from the new value.
    /// </summary>
    public void NextButtonClick() {
        // 連続押し対策
        BackButton.GetComponent<Button>().interactable = false;
        
        //次のステージ番号をセットする
        int nextStageNum = SaveDataManager.CurrentStageNumLoad() + 1;
        SaveDataManager.CurrentStageNumSave(nextStageNum);

        // EasyModeを解除
        StageState.EasyMode = false;

        // ロードして，次のステージへ移動する
        SceneManager.LoadScene("InGame");
    }

    /// <summary>
    /// The BGM is stopped before the ad so the two do not play over each other.
    /// </summary>
    public void EasyButtonClick() {
        //BGMを停止
        audioSource.Stop();
        
        // リワード広告の再生
        ShowAd();
    }

    /// <summary>
    /// Reached only from the ad's Finished result; it clears the game-over panels and leaves
    /// StartButton as the only way forward.
    /// </summary>
    private void EasyModeOn() {
        MoveButton.SetActive(false);
        openMessageWindow();
        StageState.EasyMode = true;
        GiveupButton.SetActive(false);
        RetryButton.SetActive(false);
        EasyButton.SetActive(false);
        SlimeAttackMessage.SetActive(false);
        PlayerDamageMessage.SetActive(false);
        PlayerDeadMessage.SetActive(false);
        EasyModeOnMessage.SetActive(true);
        StartButton.SetActive(true);
    }

    /// <summary>
    /// Unlike the other navigation buttons, it leaves EasyMode set, so the restarted stage keeps
    /// easy mode.
    /// </summary>
    public void StartButtonClick() {
        // インゲームシーンを再スタートする
        SceneManager.LoadScene("InGame");
    }

    // リワード広告の再生
    private void ShowAd() {
        // When no ad is ready, nothing happens and the panels stay as they are.
        if (Advertisement.IsReady()) {
            Debug.Log("ShowAds");
            ShowOptions options = new ShowOptions();
            // Skipped and Failed both clear EasyMode and leave the current panels unchanged; only
            // Finished switches to easy mode.
            options.resultCallback = result => {
                switch (result) {
                    case ShowResult.Finished:
                        Debug.Log("The ad was successfully shown.");
                        EasyModeOn();
                        break;

                    case ShowResult.Skipped:
                        Debug.Log("The ad was skipped before reaching the end.");
                        StageState.EasyMode = false;
                        break;

                    case ShowResult.Failed:
                        Debug.LogError("The ad failed to be shown.");
                        StageState.EasyMode = false;
                        break;
                }
            };
            Advertisement.Show(null, options);
        }
    }
}
