/*
 * Makes sure an SE source object exists and plays the click sound for buttons.
 */
using UnityEngine;

public class PlaySE : MonoBehaviour {
    public GameObject sePrefab;
    // SE用Source
    private GameObject seSource;

    void Awake() {
        // ＳＥ用Objを探す
        seSource = GameObject.Find("SESource");

        // ＳＥ用Objが無い場合は新規作成する
        if(seSource == null) {
            Instantiate(sePrefab,
                        this.transform.position, this.transform.rotation);
        }
    }

    //ボタンが押された時にクリックSEを鳴らすメソッド
    public void SE_Click() {
        // ステージ選択画面で，星の数が必要な数よりも下回っている場合はSE流さず
        if (UIState.ActiveWindow.Contains("StageSelect") && StageState.Star < 
            StageInformation.GetNecessaryStar(StageState.
            GetCurrentStageNumToInt()) && this.gameObject.name == "OKButton") {
            return;
        }
        FindObjectOfType<SEController> ().PlaySE ("SE_Click");
    }
}
