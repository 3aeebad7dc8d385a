using System.Collections.Generic;

/// <summary>
/// Fixed data of the stages that ship: maps 001 and 002 in each of the four BPM lists.
/// </summary>
public static class StageInformation
{
    // stage number (as the buttons are named) -> stars needed to unlock it
    private static readonly Dictionary<int, int> necessaryStar = new Dictionary<int, int>
    {
        { 1, 0 }, { 2, 1 }, { 101, 2 }, { 102, 3 }, { 201, 4 }, { 202, 5 }, { 301, 6 }, { 302, 7 }
    };

    // map number -> the enemy wait and whether the rhythm guide walks the route
    private static readonly Dictionary<int, int> enemyWait = new Dictionary<int, int> { { 1, 1 }, { 2, 1 } };
    private static readonly Dictionary<int, bool> rhythmGuide = new Dictionary<int, bool> { { 1, true }, { 2, false } };

    // Stars of a stage that does not ship; more than can be earned, so it stays locked.
    private const int NoStage = 999;

    public static IEnumerable<int> StageNums
    {
        get { return necessaryStar.Keys; }
    }

    public static int GetNecessaryStar(int _stageNum)
    {
        return necessaryStar.TryGetValue(_stageNum, out int star) ? star : NoStage;
    }

    public static int GetEnemyWait(int _stageDataNum)
    {
        return enemyWait.TryGetValue(_stageDataNum, out int wait) ? wait : 1;
    }

    public static bool GetRhythmGuide(int _stageDataNum)
    {
        return rhythmGuide.TryGetValue(_stageDataNum, out bool guide) && guide;
    }
}
