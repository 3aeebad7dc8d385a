/// <summary>
/// Which window owns the shared OK and Back buttons, e.g. "Command", "Stage", "BPM120StageWindow",
/// "Timing", "Sound", "VolumeBGM".
/// </summary>
public static class UIState
{
    public static string ActiveWindow = "";
}
