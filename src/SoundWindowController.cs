/*
 * Runs the sound settings window. The BGM and SE buttons carry flashing cursors, and OK opens one
 * shared volume window preloaded with the chosen channel's saved volume. ActiveWindow moves
 * between "Sound", "VolumeBGM" and "VolumeSE", and cursorState holds the selection, with "None"
 * meaning none. CommandWindowController calls CloseWindow when this window closes, which clears
 * both cursors and the selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundWindowController : MonoBehaviour {

	public GameObject OKButton,
		BackButton,
		BGMButton,
		SEButton,
		VolumeWindow;
	public SpriteRenderer BGMVolumeRenderer,
						  SEVolumeRenderer;
	private Sprite[] charset;

	private string cursorState = "None";
	
	// Use this for initialization
	void Start () 
	{
		charset = Resources.LoadAll<Sprite>("Sprite/Charset");
		VolumeRefresh();
	}


	// ボリュームの更新
	public void VolumeRefresh()
	{
		// Each saved volume indexes charset directly, so it is drawn as a single sprite. charset
		// is loaded in Start, so a call before Start finds it null.
		BGMVolumeRenderer.sprite = charset[SaveDataManager.BGMVolumeLoad()];
		SEVolumeRenderer.sprite = charset[SaveDataManager.SEVolumeLoad()];
	}

	// BGMボタンが押されたとき(Event Triggerへ設定)
	public void BGMButtonClic()
	{
		changeCursor("SoundBGM");
	}

	// SEボタンが押されたとき(Event Triggerへ設定)
	public void SEButtonClic()
	{
		changeCursor("SoundSE");
	}

	// OKボタンが押されたとき
	public void OKButtonClic()
	{		
		// Acts only while this window is the active one, so an OK press while the volume window is
		// open is not handled here.
		if(UIState.ActiveWindow == "Sound"){
			switch(cursorState){
			case "SoundBGM":
				BGMButton.GetComponent<CursorFlash>().CursorEnable = true;
				// Both channels share one volume window, and only the ActiveWindow value set below
				// tells them apart.
				VolumeWindow.GetComponent<VolumeWindowController>().SetVolume(SaveDataManager.BGMVolumeLoad());
				VolumeWindow.SetActive(true);
				SoundWindowButtonDisable();
				UIState.ActiveWindow = "VolumeBGM";
				break;
			case "SoundSE":
				SEButton.GetComponent<CursorFlash>().CursorEnable = true;
				VolumeWindow.GetComponent<VolumeWindowController>().SetVolume(SaveDataManager.SEVolumeLoad());
				VolumeWindow.SetActive(true);
				SoundWindowButtonDisable();
				UIState.ActiveWindow = "VolumeSE";
				break;

				//ゲームパッドで動かした際にこの処理を通らなくなるので一応置いておく
			case "None":
				// Setting cursorState first makes changeCursor turn the BGM flash off and then on
				// again; a second OK then opens the BGM volume window.
				cursorState = "SoundBGM";
				BGMButtonClic();
				break;
			}
		}
	}

	// BACKボタンが押されたとき
	public void BackButtonClic()
	{
		// Only closes the volume window. In "Sound" nothing matches here, and closing the Sound
		// window itself goes through CommandWindowController.
		switch(UIState.ActiveWindow){
		case "VolumeBGM":
			BGMButton.GetComponent<CursorFlash>().CursorEnable = false;
			VolumeWindow.GetComponent<VolumeWindowController>().CloseWindow();
			VolumeWindow.SetActive(false);
			SoundWindowButtonEnable();
			UIState.ActiveWindow = "Sound";
			break;
		case "VolumeSE":
			SEButton.GetComponent<CursorFlash>().CursorEnable = false;
			VolumeWindow.GetComponent<VolumeWindowController>().CloseWindow();
			VolumeWindow.SetActive(false);
			SoundWindowButtonEnable();
			UIState.ActiveWindow = "Sound";
			break;
		}
	}

	// カーソルの切り替え
	void changeCursor(string _cursorState){
		// 前のカーソルを消去
		switch(cursorState){
		case "SoundBGM":
			BGMButton.GetComponent<CursorFlash>().CursorFlashEnable = false;
			break;
		case "SoundSE":
			SEButton.GetComponent<CursorFlash>().CursorFlashEnable = false;
			break;
		}
		// 新しいカーソルを表示
		switch(_cursorState){
		case "SoundBGM":
			BGMButton.GetComponent<CursorFlash>().CursorFlashEnable = true;
			break;
		case "SoundSE":
			SEButton.GetComponent<CursorFlash>().CursorFlashEnable = true;
			break;
		}

		cursorState = _cursorState;
	}

	public void CloseWindow()
	{
		// After this reset the next OK takes the "None" case and selects BGM instead of opening a
		// window.
		BGMButton.GetComponent<CursorFlash>().CursorFlashEnable = false;
		SEButton.GetComponent<CursorFlash>().CursorFlashEnable = false;
		cursorState = "None";
	}

	void SoundWindowButtonDisable()
	{
		BGMButton.GetComponent<Button>().interactable = false;
		SEButton.GetComponent<Button>().interactable = false;
	}

	void SoundWindowButtonEnable()
	{
		BGMButton.GetComponent<Button>().interactable = true;
		SEButton.GetComponent<Button>().interactable = true;
	}

}
