using UnityEngine;

/// <summary>
/// Everything the game saves, kept in PlayerPrefs.
/// </summary>
public static class SaveDataManager
{
    public static void CurrentStageNumSave(int _stageNum)
    {
        PlayerPrefs.SetInt("CurrentStageNum", _stageNum);
    }

    public static int CurrentStageNumLoad()
    {
        return PlayerPrefs.GetInt("CurrentStageNum", 1);
    }

    public static void CurrentStageBPMSave(int _bpm)
    {
        PlayerPrefs.SetInt("CurrentStageBPM", _bpm);
    }

    public static int CurrentStageBPMLoad()
    {
        return PlayerPrefs.GetInt("CurrentStageBPM", 120);
    }

    /// <summary>
    /// The timing offset in seconds, read back by TimingValueLoad.
    /// </summary>
    public static void TimingValueSave(float _timingValue)
    {
        PlayerPrefs.SetFloat("TimingValue", _timingValue);
    }

    public static float TimingValueLoad()
    {
        return PlayerPrefs.GetFloat("TimingValue", 0.0f);
    }

    /// <summary>
    /// Volume levels are 0 to 9, the index of their digit sprite.
    /// </summary>
    public static void BGMVolumeSave(int _volume)
    {
        PlayerPrefs.SetInt("BGMVolume", _volume);
    }

    public static int BGMVolumeLoad()
    {
        return PlayerPrefs.GetInt("BGMVolume", 9);
    }

    public static void SEVolumeSave(int _volume)
    {
        PlayerPrefs.SetInt("SEVolume", _volume);
    }

    public static int SEVolumeLoad()
    {
        return PlayerPrefs.GetInt("SEVolume", 9);
    }

    /// <summary>
    /// _normalClear true is the star of a clear, false the star of a no-miss clear.
    /// </summary>
    public static bool GetStarFlag(int _stageDataNum, int _bpm, bool _normalClear)
    {
        return PlayerPrefs.GetInt(starKey(_stageDataNum, _bpm, _normalClear), 0) == 1;
    }

    public static void SetStarFlag(int _stageDataNum, int _bpm, bool _normalClear)
    {
        PlayerPrefs.SetInt(starKey(_stageDataNum, _bpm, _normalClear), 1);
    }

    private static string starKey(int _stageDataNum, int _bpm, bool _normalClear)
    {
        return "Star" + _bpm + "_" + _stageDataNum.ToString("000") + (_normalClear ? "_Normal" : "_NoMiss");
    }
}
