/*
 * Drives the command menu, where a flashing cursor marks the selected command, OK opens that
 * command's sub-window and Back closes it again. Awake switches to the out-of-game state, marks
 * the command menu as active and shows the banner, and Start then selects the stage command.
 * UIState.ActiveWindow is shared with the sub-window controllers and decides which handler acts.
 * Opening a window sets it to that window's name, and closing sets it back to "Command".
 */
using UnityEngine;
using UnityEngine.UI;

public class CommandWindowController : MonoBehaviour {

	public GameObject OKButton,
					  BackButton,
					  StageButton,
					  TimingButton,
					  SoundButton,
					  ReviewButton,
					  StageWindow,
					  TimingWindow,
					  SoundWindow;
	/// <summary>
	/// Names the command whose cursor is flashing. changeCursor reads it to turn the old cursor
	/// off, so a value outside the four command names leaves the old cursor untouched.
	/// </summary>
	private string cursorState = "CommandStage";

	// Use this for initialization
	void Awake () 
	{
		// シーン切り替え
		StageState.InGame = false;

		// アクティブウィンドウ切り替え
		UIState.ActiveWindow = "Command";

		// BGM切り替え
		FindObjectOfType<BGMController>().PlayBGM("gavotte");

		// Needs a scene object named "Admob" carrying an AdMobController; otherwise
		// GameObject.Find returns null and the next line throws.
		AdMobController admob;
		admob = GameObject.Find ("Admob").GetComponent<AdMobController> ();
		admob.ShowBanner ();

	}

	void Start () 
	{
		// cursorState already holds "CommandStage", so changeCursor turns the stage cursor's flash
		// off and then on again, which also restarts its blink timer.
		StageButtonClic();
	}

	public void StageButtonClic()
	{
		changeCursor("CommandStage");
	}

	public void TimingButtonClic()
	{
		changeCursor("CommandTiming");
	}

	public void SoundButtonClic()
	{
		changeCursor("CommandSound");
	}

	public void ReviewButtonClic()
	{
		changeCursor("CommandReview");
	}

	public void OKButtonClic()
	{
		// While a sub-window is active, OK is ignored here, so pressing it cannot reopen or switch
		// windows.
		if(UIState.ActiveWindow == "Command"){
			switch(cursorState){
			case "CommandStage":
				// With CursorEnable also set, CursorFlash keeps this cursor lit steadily instead
				// of blinking while its window is open.
				StageButton.GetComponent<CursorFlash>().CursorEnable = true;
				StageWindow.SetActive(true);
				CommandButtonDisable();
				UIState.ActiveWindow = "Stage";
				break;
			case "CommandTiming":
				TimingButton.GetComponent<CursorFlash>().CursorEnable = true;
				TimingWindow.SetActive(true);
				CommandButtonDisable();
				UIState.ActiveWindow = "Timing";
				break;
			case "CommandSound":
				SoundButton.GetComponent<CursorFlash>().CursorEnable = true;
				SoundWindow.SetActive(true);
				CommandButtonDisable();
				UIState.ActiveWindow = "Sound";
				break;
			case "CommandReview":
				// Review only opens an external page; ActiveWindow stays "Command", so the command
				// buttons remain usable.
				Application.OpenURL("http://play.google.com/store/apps/details?id=com.ObbeVio.RhythmoveQuest");
				break;
			}
		}
	}

	public void BackButtonClic()
	{
		// Each case undoes its OK branch: the cursor goes back to flashing, the window resets
		// itself through its own CloseWindow before being deactivated, and the buttons return. In
		// "Command" no case matches and nothing happens.
		switch(UIState.ActiveWindow){
		case "Stage":
			StageButton.GetComponent<CursorFlash>().CursorEnable = false;
			StageWindow.GetComponent<StageWindowController>().CloseWindow();
			StageWindow.SetActive(false);
			CommandButtonEnable();
			UIState.ActiveWindow = "Command";
			break;
		case "Timing":
			TimingButton.GetComponent<CursorFlash>().CursorEnable = false;
			TimingWindow.GetComponent<TimingWindowController>().CloseWindow();
			TimingWindow.SetActive(false);
			CommandButtonEnable();
			UIState.ActiveWindow = "Command";
			break;
		case "Sound":
			SoundButton.GetComponent<CursorFlash>().CursorEnable = false;
			SoundWindow.GetComponent<SoundWindowController>().CloseWindow();
			SoundWindow.SetActive(false);
			CommandButtonEnable();
			UIState.ActiveWindow = "Command";
			break;
		case "Review":
			Debug.Log("未実装だってば");
			break;
		}
	}

	// カーソルの切り替え
	void changeCursor(string _cursorState){
		// 前のカーソルを消去
		switch(cursorState){
		// The old cursor is cleared before the new one is lit, so reselecting the same command
		// still leaves it flashing.
		case "CommandStage":
			StageButton.GetComponent<CursorFlash>().CursorFlashEnable = false;
			break;
		case "CommandTiming":
			TimingButton.GetComponent<CursorFlash>().CursorFlashEnable = false;
			break;
		case "CommandSound":
			SoundButton.GetComponent<CursorFlash>().CursorFlashEnable = false;
			break;
		case "CommandReview":
			ReviewButton.GetComponent<CursorFlash>().CursorFlashEnable = false;
			break;
		}
		// 新しいカーソルを表示
		switch(_cursorState){
		case "CommandStage":
			StageButton.GetComponent<CursorFlash>().CursorFlashEnable = true;
			break;
		case "CommandTiming":
			TimingButton.GetComponent<CursorFlash>().CursorFlashEnable = true;
			break;
		case "CommandSound":
			SoundButton.GetComponent<CursorFlash>().CursorFlashEnable = true;
			break;
		case "CommandReview":
			ReviewButton.GetComponent<CursorFlash>().CursorFlashEnable = true;
			break;
		}

		// Stored only after both switches, so the first switch still sees the previous selection.
		cursorState = _cursorState;
	}

	/// <summary>
	/// Locks the four command buttons while a sub-window is open and shows Back;
	/// CommandButtonEnable reverses both steps.
	/// </summary>
	void CommandButtonDisable()
	{
		StageButton.GetComponent<Button>().interactable = false;
		TimingButton.GetComponent<Button>().interactable = false;
		SoundButton.GetComponent<Button>().interactable = false;
		ReviewButton.GetComponent<Button>().interactable = false;
		BackButton.SetActive(true);
	}

	void CommandButtonEnable()
	{
		StageButton.GetComponent<Button>().interactable = true;
		TimingButton.GetComponent<Button>().interactable = true;
		SoundButton.GetComponent<Button>().interactable = true;
		ReviewButton.GetComponent<Button>().interactable = true;
		BackButton.SetActive(false);
	}
	
}
