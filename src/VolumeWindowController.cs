/*
 * Runs a volume picker with ten levels, 0 to 9, shared by the BGM and SE settings. Each level
 * button moves a flashing cursor through changeCursor, which also stores the level in tempVolume.
 * OKButtonClic saves and applies that level to whichever setting UIState.ActiveWindow names, then
 * leaves through the sound window. CloseWindow clears every cursor and resets the OK guard, so
 * each opening swallows its first OK press.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeWindowController : MonoBehaviour
{
    public GameObject OKButton;
    public GameObject BackButton;
    public GameObject Volume0;
    public GameObject Volume1;
    public GameObject Volume2;
    public GameObject Volume3;
    public GameObject Volume4;
    public GameObject Volume5;
    public GameObject Volume6;
    public GameObject Volume7;
    public GameObject Volume8;
    public GameObject Volume9;
    public GameObject SoundWindow;

    /// <summary>
    /// The level currently lit. changeCursor reads it to switch the old cursor off before storing
    /// the new level.
    /// </summary>
    private int tempVolume;
    /// <summary>
    /// False until the first OK press after opening; that press only sets it.
    /// </summary>
    private bool nowActive;

    public void Volume0ButtonClic()
    {
        // Each of the ten handlers differs only in the level it passes.
        changeCursor(0);
    }

    public void Volume1ButtonClic()
    {
        changeCursor(1);
    }

    public void Volume2ButtonClic()
    {
        changeCursor(2);
    }

    public void Volume3ButtonClic()
    {
        changeCursor(3);
    }

    public void Volume4ButtonClic()
    {
        changeCursor(4);
    }

    public void Volume5ButtonClic()
    {
        changeCursor(5);
    }

    public void Volume6ButtonClic()
    {
        changeCursor(6);
    }

    public void Volume7ButtonClic()
    {
        changeCursor(7);
    }

    public void Volume8ButtonClic()
    {
        changeCursor(8);
    }

    public void Volume9ButtonClic()
    {
        changeCursor(9);
    }

    public void OKButtonClic()
    {
        // Any other ActiveWindow value makes the press do nothing.
        if (UIState.ActiveWindow == "VolumeBGM")
        {
            if (!nowActive)
            {
                nowActive = true;
                return;
            }

            // The order is: persist, apply to the live BGMController, refresh the sound window's
            // display, then leave through its back button once the new level is in place.
            SaveDataManager.BGMVolumeSave(tempVolume);
            FindObjectOfType<BGMController>().SetBGMVolume(tempVolume);
            SoundWindow.GetComponent<SoundWindowController>().VolumeRefresh();
            SoundWindow.GetComponent<SoundWindowController>().BackButtonClic();
        }
        else if (UIState.ActiveWindow == "VolumeSE")
        {
            if (!nowActive)
            {
                nowActive = true;
                return;
            }

            // Same sequence as the BGM branch, aimed at the SE save and SEController.
            SaveDataManager.SEVolumeSave(tempVolume);
            FindObjectOfType<SEController>().SetSEVolume(tempVolume);
            SoundWindow.GetComponent<SoundWindowController>().VolumeRefresh();
            SoundWindow.GetComponent<SoundWindowController>().BackButtonClic();
        }
    }

    private void changeCursor(int _tempVolume)
    {
        // Switches off the cursor of the level stored so far. A stored value outside 0 to 9
        // switches nothing off.
        switch (tempVolume)
        {
            case 0:
                Volume0.GetComponent<CursorFlash>().CursorFlashEnable = false;
                break;

            case 1:
                Volume1.GetComponent<CursorFlash>().CursorFlashEnable = false;
                break;

            case 2:
                Volume2.GetComponent<CursorFlash>().CursorFlashEnable = false;
                break;

            case 3:
                Volume3.GetComponent<CursorFlash>().CursorFlashEnable = false;
                break;

            case 4:
                Volume4.GetComponent<CursorFlash>().CursorFlashEnable = false;
                break;

            case 5:
                Volume5.GetComponent<CursorFlash>().CursorFlashEnable = false;
                break;

            case 6:
                Volume6.GetComponent<CursorFlash>().CursorFlashEnable = false;
                break;

            case 7:
                Volume7.GetComponent<CursorFlash>().CursorFlashEnable = false;
                break;

            case 8:
                Volume8.GetComponent<CursorFlash>().CursorFlashEnable = false;
                break;

            case 9:
                Volume9.GetComponent<CursorFlash>().CursorFlashEnable = false;
                break;
            default:
                break;
        }

        // Lights the new level's cursor. A value outside 0 to 9 lights none but is still stored
        // below.
        switch (_tempVolume)
        {
            case 0:
                Volume0.GetComponent<CursorFlash>().CursorFlashEnable = true;
                break;

            case 1:
                Volume1.GetComponent<CursorFlash>().CursorFlashEnable = true;
                break;

            case 2:
                Volume2.GetComponent<CursorFlash>().CursorFlashEnable = true;
                break;

            case 3:
                Volume3.GetComponent<CursorFlash>().CursorFlashEnable = true;
                break;

            case 4:
                Volume4.GetComponent<CursorFlash>().CursorFlashEnable = true;
                break;

            case 5:
                Volume5.GetComponent<CursorFlash>().CursorFlashEnable = true;
                break;

            case 6:
                Volume6.GetComponent<CursorFlash>().CursorFlashEnable = true;
                break;

            case 7:
                Volume7.GetComponent<CursorFlash>().CursorFlashEnable = true;
                break;

            case 8:
                Volume8.GetComponent<CursorFlash>().CursorFlashEnable = true;
                break;

            case 9:
                Volume9.GetComponent<CursorFlash>().CursorFlashEnable = true;
                break;
            default:
                break;
        }

        tempVolume = _tempVolume;
    }

    public void SetVolume(int _value)
    {
        // tempVolume is set first, so both switches in changeCursor address the same level: its
        // cursor is switched off and then on, ending lit.
        tempVolume = _value;
        changeCursor(tempVolume);
    }

    public void CloseWindow()
    {
        // All ten are cleared, since any one of them may be lit.
        Volume0.GetComponent<CursorFlash>().CursorFlashEnable = false;
        Volume1.GetComponent<CursorFlash>().CursorFlashEnable = false;
        Volume2.GetComponent<CursorFlash>().CursorFlashEnable = false;
        Volume3.GetComponent<CursorFlash>().CursorFlashEnable = false;
        Volume4.GetComponent<CursorFlash>().CursorFlashEnable = false;
        Volume5.GetComponent<CursorFlash>().CursorFlashEnable = false;
        Volume6.GetComponent<CursorFlash>().CursorFlashEnable = false;
        Volume7.GetComponent<CursorFlash>().CursorFlashEnable = false;
        Volume8.GetComponent<CursorFlash>().CursorFlashEnable = false;
        Volume9.GetComponent<CursorFlash>().CursorFlashEnable = false;
        // With this reset, OKButtonClic's next call after reopening returns early.
        nowActive = false;
    }
}
