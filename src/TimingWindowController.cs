/*
 * Edits the timing offset. A working copy in seconds is stepped by 1 or 10 ms, clamped to ±0.999,
 * and drawn as a sign plus up to three millisecond digits. OK saves the value and asks
 * CommandWindowController to close the window. CloseWindow drops unsaved edits by reloading the
 * saved value.
 */
using UnityEngine;

public class TimingWindowController : MonoBehaviour {

	public GameObject OKButton,
						BackButton,
						ReSetButton,
						Minus1,
						Minus10,
						Plus1,
						Plus10,
						CommandWindow;
	public SpriteRenderer PlusMinusRenderer,		// タイミング値+-
						FirstDigitRenderer,			// 1桁目
						SecondDigitRenderer,		// 2桁目
						ThirdDigitRenderer;			// 3桁目

	private Sprite[] charset;

	private float tempTimingValue;
	private bool nowActive = false;

	// Use this for initialization
	void Start () 
	{
		charset = Resources.LoadAll<Sprite>("Sprite/Charset");
		TimingRefresh(SaveDataManager.TimingValueLoad());

		tempTimingValue = SaveDataManager.TimingValueLoad();
	}


	// ボリューム値によって+-と１、１０、１００桁目、ミリ表記をリフレッシュ
	void TimingRefresh(float _TimingValue)
	{
		// The sign follows the value rounded to milliseconds, so 0.0004 rounds to 0 and shows no
		// sign.
		if(Mathf.Round(_TimingValue*1000) == 0.0f){
			PlusMinusRenderer.sprite = null;
		}else if(_TimingValue> 0){
			PlusMinusRenderer.sprite = charset[15];
		}else{
			PlusMinusRenderer.sprite = charset[14];
		}

		// For -0.047 this gives 47: the first digit is charset[7], the second charset[4], and the
		// third is blank.
		int timing = Mathf.Abs((int)Mathf.Round(_TimingValue*1000));

		FirstDigitRenderer.sprite = charset[timing%10];

		if(timing % 100 /10 == 0 && timing / 100 == 0){
			SecondDigitRenderer.sprite = null;
		}else{
			SecondDigitRenderer.sprite = charset[timing % 100 / 10];
		}

		if(timing / 100 == 0){
			ThirdDigitRenderer.sprite = null;
		}else{
			ThirdDigitRenderer.sprite = charset[timing / 100];
		}
	}

	public void Minus1ButtonClic()
	{
		// Repeated float steps drift slightly, but TimingRefresh rounds to whole milliseconds, and
		// the ±0.999 clamp keeps the display within three digits.
		tempTimingValue = Mathf.Clamp(tempTimingValue-0.001f,-0.999f,0.999f);
		TimingRefresh(tempTimingValue);
	}

	public void Minus10ButtonClic()
	{
		tempTimingValue = Mathf.Clamp(tempTimingValue-0.010f,-0.999f,0.999f);
		TimingRefresh(tempTimingValue);
	}

	public void Plus1ButtonClic()
	{
		tempTimingValue = Mathf.Clamp(tempTimingValue+0.001f,-0.999f,0.999f);
		TimingRefresh(tempTimingValue);
	}

	public void Plus10ButtonClic()
	{
		tempTimingValue = Mathf.Clamp(tempTimingValue+0.010f,-0.999f,0.999f);
		TimingRefresh(tempTimingValue);
	}

	public void ResetButtonClic()
	{
		tempTimingValue = 0.0f;
		TimingRefresh(tempTimingValue);
	}

	public void OKButtonClic()
	{

		if(UIState.ActiveWindow == "Timing"){
			//UIActive切替時にこの関数が呼び出されるとき回避用
			if(!nowActive){
				nowActive = true;
				return;
			}
			SaveDataManager.TimingValueSave(tempTimingValue);
			// This reaches the "Timing" case, which calls CloseWindow here; since the value was
			// just saved, the reload keeps it.
			CommandWindow.GetComponent<CommandWindowController>().BackButtonClic();
		}
	}

	public void CloseWindow()
	{
		nowActive = false;

		tempTimingValue = SaveDataManager.TimingValueLoad();
		TimingRefresh(SaveDataManager.TimingValueLoad());
	}
}
