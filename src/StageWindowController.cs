/*
 * Drives a stage-selection window with four tempo choices: 120, 140, 160 and 180. Clicking a tempo
 * button only moves a flashing cursor through changeCursor, which records the choice in
 * cursorState. OK acts only while the shared UIState.ActiveWindow is "Stage". With a cursor set,
 * OK opens the matching sub-window, locks the four buttons and hands ActiveWindow to that
 * sub-window; with no cursor, it places the cursor on the tempo loaded from SaveDataManager. Back
 * undoes an opened sub-window only once ActiveWindow holds a matching "...StageWindowStageSelect"
 * value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StageWindowController : MonoBehaviour
{
    public GameObject OKButton;
    public GameObject BackButton;
    public GameObject BPM120Button;
    public GameObject BPM140Button;
    public GameObject BPM160Button;
    public GameObject BPM180Button;
    public GameObject BPM120StageWindow;
    public GameObject BPM140StageWindow;
    public GameObject BPM160StageWindow;
    public GameObject BPM180StageWindow;
    /// <summary>
    /// Holds "None" or one of "BPM120" to "BPM180". changeCursor reads it to find which button to
    /// stop flashing, and only changeCursor and CloseWindow write it.
    /// </summary>
    private string cursorState = "None"; 

    // Start is called before the first frame update
    void Start()
    {
        // The window starts hidden. Start runs once, on the first frame the object is active.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A tempo click only moves the cursor; nothing opens until OK is pressed.
    /// </summary>
    public void BPM120ButtonClic()
    {
        changeCursor("BPM120");
    }

    public void BPM140ButtonClic()
    {
        changeCursor("BPM140");
    }

    public void BPM160ButtonClic()
    {
        changeCursor("BPM160");
    }

    public void BPM180ButtonClic()
    {
        changeCursor("BPM180");
    }

    public void OKButtonClic()
    {
        // OK is ignored unless this window is the active one, so it does nothing while a
        // sub-window is open.
        if (UIState.ActiveWindow == "Stage")
        {
            switch (cursorState)
            {
                case "BPM120":
                    // CursorEnable stays true to mark the chosen button while its sub-window is
                    // open. Back sets it false again.
                    BPM120Button.GetComponent<CursorFlash>().CursorEnable = true;
                    BPM120StageWindow.SetActive(true);
                    StageWindowButtonDisable();
                    // Back responds only once this value has become
                    // "BPM120StageWindowStageSelect", a value this class never writes itself.
                    UIState.ActiveWindow = "BPM120StageWindow";
                    break;
                case "BPM140":
                    BPM140Button.GetComponent<CursorFlash>().CursorEnable = true;
                    BPM140StageWindow.SetActive(true);
                    StageWindowButtonDisable();
                    UIState.ActiveWindow = "BPM140StageWindow";
                    break;
                case "BPM160":
                    BPM160Button.GetComponent<CursorFlash>().CursorEnable = true;
                    BPM160StageWindow.SetActive(true);
                    StageWindowButtonDisable();
                    UIState.ActiveWindow = "BPM160StageWindow";
                    break;
                case "BPM180":
                    BPM180Button.GetComponent<CursorFlash>().CursorEnable = true;
                    BPM180StageWindow.SetActive(true);
                    StageWindowButtonDisable();
                    UIState.ActiveWindow = "BPM180StageWindow";
                    break;
                // With no cursor yet, the first OK only selects the saved tempo: a saved 140 calls
                // changeCursor("BPM140"), and a second OK opens that window. Any other saved value
                // leaves cursorState at "None".
                case "None":
                    if (SaveDataManager.CurrentStageBPMLoad() == 120)
                    {
                        changeCursor("BPM120");
                    }
                    else if (SaveDataManager.CurrentStageBPMLoad() == 140)
                    {
                        changeCursor("BPM140");
                    }
                    else if (SaveDataManager.CurrentStageBPMLoad() == 160)
                    {
                        changeCursor("BPM160");
                    }
                    else if (SaveDataManager.CurrentStageBPMLoad() == 180)
                    {
                        changeCursor("BPM180");
                    }
                    break;
                default:
                    break;
            }
        }
    }

    public void BackButtonClic()
    {
        switch (UIState.ActiveWindow)
        {
            case "BPM120StageWindowStageSelect":
                BPM120Button.GetComponent<CursorFlash>().CursorEnable = false;
                // The sub-window's own CloseWindow runs before the sub-window is deactivated.
                BPM120StageWindow.GetComponent<BPMStageWindowController>().CloseWindow();
                BPM120StageWindow.SetActive(false);
                StageWindowButtonEnable();
                // Returning to "Stage" lets OK act again. cursorState is kept, so the same tempo
                // stays highlighted.
                UIState.ActiveWindow = "Stage";
                break;
            case "BPM140StageWindowStageSelect":
                BPM140Button.GetComponent<CursorFlash>().CursorEnable = false;
                BPM140StageWindow.GetComponent<BPMStageWindowController>().CloseWindow();
                BPM140StageWindow.SetActive(false);
                StageWindowButtonEnable();
                UIState.ActiveWindow = "Stage";
                break;
            case "BPM160StageWindowStageSelect":
                BPM160Button.GetComponent<CursorFlash>().CursorEnable = false;
                BPM160StageWindow.GetComponent<BPMStageWindowController>().CloseWindow();
                BPM160StageWindow.SetActive(false);
                StageWindowButtonEnable();
                UIState.ActiveWindow = "Stage";
                break;
            case "BPM180StageWindowStageSelect":
                BPM180Button.GetComponent<CursorFlash>().CursorEnable = false;
                BPM180StageWindow.GetComponent<BPMStageWindowController>().CloseWindow();
                BPM180StageWindow.SetActive(false);
                StageWindowButtonEnable();
                UIState.ActiveWindow = "Stage";
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Turns off flashing on the previous button, then turns it on for the new one. Going from
    /// "BPM120" to "BPM160" stops 120 flashing and starts 160. Passing the current value turns
    /// flashing off and back on. An unrecognised value leaves no button flashing but is still
    /// stored.
    /// </summary>
    private void changeCursor(string _cursorState)
    {
        switch (cursorState)
        {
            case "BPM120":
                BPM120Button.GetComponent<CursorFlash>().CursorFlashEnable = false;
                break;
            case "BPM140":
                BPM140Button.GetComponent<CursorFlash>().CursorFlashEnable = false;
                break;
            case "BPM160":
                BPM160Button.GetComponent<CursorFlash>().CursorFlashEnable = false;
                break;
            case "BPM180":
                BPM180Button.GetComponent<CursorFlash>().CursorFlashEnable = false;
                break;
            default:
                break;
        }
        switch (_cursorState)
        {
            case "BPM120":
                BPM120Button.GetComponent<CursorFlash>().CursorFlashEnable = true;
                break;
            case "BPM140":
                BPM140Button.GetComponent<CursorFlash>().CursorFlashEnable = true;
                break;
            case "BPM160":
                BPM160Button.GetComponent<CursorFlash>().CursorFlashEnable = true;
                break;
            case "BPM180":
                BPM180Button.GetComponent<CursorFlash>().CursorFlashEnable = true;
                break;
            default:
                break;
        }
        // Stored last, because the first switch needs the old value.
        cursorState = _cursorState;
    }

    /// <summary>
    /// Clears only flashing and the cursor. CursorEnable, button interactability and ActiveWindow
    /// are left unchanged.
    /// </summary>
    public void CloseWindow()
    {
        BPM120Button.GetComponent<CursorFlash>().CursorFlashEnable = false;
        BPM140Button.GetComponent<CursorFlash>().CursorFlashEnable = false;
        BPM160Button.GetComponent<CursorFlash>().CursorFlashEnable = false;
        BPM180Button.GetComponent<CursorFlash>().CursorFlashEnable = false;
        cursorState = "None";
    }

    private void StageWindowButtonDisable()
    {
        // Locking the tempo buttons stops clicks from moving the cursor while a sub-window is
        // open. StageWindowButtonEnable undoes this on Back.
        BPM120Button.GetComponent<Button>().interactable = false;
        BPM140Button.GetComponent<Button>().interactable = false;
        BPM160Button.GetComponent<Button>().interactable = false;
        BPM180Button.GetComponent<Button>().interactable = false;
    }

    private void StageWindowButtonEnable()
    {
        BPM120Button.GetComponent<Button>().interactable = true;
        BPM140Button.GetComponent<Button>().interactable = true;
        BPM160Button.GetComponent<Button>().interactable = true;
        BPM180Button.GetComponent<Button>().interactable = true;
    }
}
