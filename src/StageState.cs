/// <summary>
/// State of the stage being played, shared by every script and kept across scene loads.
/// </summary>
public static class StageState
{
    public static bool InGame;
    public static bool EasyMode;
    public static bool StageClear;
    public static bool PlayerDead;
    public static bool NoMissClear = true;
    public static bool PlayerMoved;

    // 0-4 keys (red, yellow, green, blue, purple), 5 sword, 6 shield
    private static bool[] ownedItem = new bool[7];

    /// <summary>
    /// Stars earned: the star flags set in the save, over every stage that ships.
    /// </summary>
    public static int Star
    {
        get
        {
            int star = 0;
            foreach (int stageNum in StageInformation.StageNums)
            {
                if (SaveDataManager.GetStarFlag(toDataNum(stageNum), toBPM(stageNum), true)) star++;
                if (SaveDataManager.GetStarFlag(toDataNum(stageNum), toBPM(stageNum), false)) star++;
            }
            return star;
        }
    }

    /// <summary>
    /// The current stage as the stage buttons are named: 1-100 at 120 BPM, 101-200 at 140, and so on.
    /// </summary>
    public static int GetCurrentStageNumToInt()
    {
        return SaveDataManager.CurrentStageNumLoad();
    }

    /// <summary>
    /// The map number of the current stage, e.g. 102 gives 2.
    /// </summary>
    public static int GetCurrentStageDataNumToInt()
    {
        return toDataNum(GetCurrentStageNumToInt());
    }

    public static string GetCurrentStageDataNumToString()
    {
        return GetCurrentStageDataNumToInt().ToString("000");
    }

    public static bool GetOwnedItem(int _itemNum)
    {
        return ownedItem[_itemNum];
    }

    public static void SetOwnedItem(int _itemNum, bool _owned)
    {
        ownedItem[_itemNum] = _owned;
    }

    /// <summary>
    /// Fresh state for a stage start; InGame and EasyMode are left as they are.
    /// </summary>
    public static void ResetState()
    {
        ownedItem = new bool[7];
        StageClear = false;
        PlayerDead = false;
        PlayerMoved = false;
        NoMissClear = true;
    }

    // Same chain as StageButtonController
    private static int toDataNum(int _stageNum)
    {
        if (_stageNum > 300) return _stageNum - 300;
        if (_stageNum > 200) return _stageNum - 200;
        if (_stageNum > 100) return _stageNum - 100;
        return _stageNum;
    }

    private static int toBPM(int _stageNum)
    {
        if (_stageNum > 300) return 180;
        if (_stageNum > 200) return 160;
        if (_stageNum > 100) return 140;
        return 120;
    }
}
