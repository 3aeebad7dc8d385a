/*
 * Sets up one stage button from its GameObject name. The hundreds part of that number picks the
 * BPM tier and the rest gives the stage number. If StageState.Star reaches the stage's required
 * count, the button shows the stage number and two clear marks; otherwise it shows a lock with the
 * required count. Clicks are forwarded with this GameObject to the BPMStageWindowController on
 * BPMStageWindow.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageButtonController : MonoBehaviour {

	public GameObject Unlock,				// アンロック済み画像
					  Lock,				// アンロック未実行の画像
						  BPMStageWindow;		// BPMステージ数上下

	public int StageNum;					// ステージ
	public Image StageNumFirstDigitImage,		// ステージ数1桁目
						StageNumSecondDigitImage,	// ステージ数2桁目
						StageNumThirdDigitImage,	// ステージ数3桁目
						NormalClearRenderer,		// 本戦クリア画像
						NoMissClearRenderer,		// ノーミスクリア画像
						NecessaryStarFirstDigitImage,	// 必要スター数1桁目
						NecessaryStarSecondDigitImage,	// 必要スター数2桁目
						NecessaryStarThirdDigitImage;	// 必要スター数3桁目


	private int stageName;					// ステージの名前
	private int bpm;						// ステージのbpm
	private int necessaryStar;				// ロック解除に必要な星の数

	private Sprite[] charset;

	// Use this for initialization
	void Start () 
	{
		// ボタンにイベントを追加
		GetComponent<Button>().onClick.AddListener(ButtonClick);

		// charsetのロード
		charset = Resources.LoadAll<Sprite>("Sprite/Charset");

		// The name must parse as an integer, or int.Parse throws.
		stageName = int.Parse(gameObject.name);

		// 本来BPM数
		if(stageName > 300){
			// For name "215", the 300 test fails and the 200 test passes, giving bpm 160 and
			// StageNum 15. A name of exactly 300 takes the 160 branch with StageNum 100.
			bpm = 180;
			StageNum = stageName - 300;
		}
		else if(stageName > 200){
			bpm = 160;
			StageNum = stageName - 200;
		}
		else if(stageName > 100){
			bpm = 140;
			StageNum = stageName - 100;
		}
		else {
			bpm = 120;
			StageNum = stageName;
		}

		// 必要なスターの数
		necessaryStar = StageInformation.GetNecessaryStar(stageName);
		
		if(StageState.Star >= necessaryStar){
			Unlock.SetActive(true);
			// ステージ数の表示
			StageNumFirstDigitImage.sprite = charset[stageName % 10];
			int stageNumSecondDigit = stageName % 100;
			StageNumSecondDigitImage.sprite = charset[stageNumSecondDigit / 10];
			StageNumThirdDigitImage.sprite = charset[stageName / 100];

			// クリアフラグ
			// 本戦
			if(SaveDataManager.GetStarFlag(StageNum,bpm,true)){
				// クリアフラグを表示
				NormalClearRenderer.sprite = charset[13];
			}else{
				// クリアしていないなら非表示
				NormalClearRenderer.sprite = charset[14];
			}

			// ノーミス
			if(SaveDataManager.GetStarFlag(StageNum,bpm,false)){
				// クリアフラグを表示
				NoMissClearRenderer.sprite = charset[13];
			}else{
				// クリアしていないなら非表示
				NoMissClearRenderer.sprite = charset[14];
			}
		}else{
			// ステージ解除に必要なスター数の表示
			Lock.SetActive(true);
			NecessaryStarFirstDigitImage.sprite = charset[necessaryStar % 10];
			int neccesaryStarSecondDigit = necessaryStar % 100;
			// Leading zeros stay blank: a required count of 5 sets only the first digit, while 120
			// sets all three.
			if(necessaryStar >= 10 || neccesaryStarSecondDigit / 10 != 0){
				NecessaryStarSecondDigitImage.sprite = charset[neccesaryStarSecondDigit / 10];
			}
			if(necessaryStar /100 !=0){
				NecessaryStarThirdDigitImage.sprite = charset[necessaryStar / 100];
			}
		}
	}

	// ステージボタンが押されたときの処理
	public void ButtonClick()
	{
		BPMStageWindow.GetComponent<BPMStageWindowController>().StageButtonClick(this.gameObject);
	}
}
