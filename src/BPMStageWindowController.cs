using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One BPM's stage list. StageWindowController opens it by setting UIState.ActiveWindow to this
/// object's name in the same OK press that reaches OKButtonClic here, so that press only arms the
/// list: ActiveWindow becomes name + "StageSelect".
/// </summary>
public class BPMStageWindowController : MonoBehaviour
{
    public int BPM;

    // 選択中のステージボタン
    private GameObject selectedButton;

    public void OKButtonClic()
    {
        if (UIState.ActiveWindow == gameObject.name)
        {
            UIState.ActiveWindow = gameObject.name + "StageSelect";
        }
        else if (UIState.ActiveWindow == gameObject.name + "StageSelect" && selectedButton != null)
        {
            // A locked stage does not start.
            if (StageState.Star >= StageInformation.GetNecessaryStar(StageState.GetCurrentStageNumToInt()))
            {
                SceneManager.LoadScene("InGame");
            }
        }
    }

    /// <summary>
    /// Marks the button and saves it as the current stage at this list's BPM.
    /// </summary>
    public void StageButtonClick(GameObject _stageButton)
    {
        if (UIState.ActiveWindow != gameObject.name + "StageSelect") return;

        if (selectedButton != null)
        {
            selectedButton.GetComponent<CursorImageFlash>().CursorFlashEnable = false;
        }
        selectedButton = _stageButton;
        selectedButton.GetComponent<CursorImageFlash>().CursorFlashEnable = true;

        SaveDataManager.CurrentStageNumSave(int.Parse(_stageButton.name));
        SaveDataManager.CurrentStageBPMSave(BPM);
    }

    public void CloseWindow()
    {
        if (selectedButton != null)
        {
            selectedButton.GetComponent<CursorImageFlash>().CursorFlashEnable = false;
        }
        selectedButton = null;
    }
}
