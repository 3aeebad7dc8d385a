/*
 * Checks the rules that play rests on. Collision and sprite arrays are set by hand to test wall
 * ids, doors and the enemy direction choice. Whole stages are played to test the tap window,
 * offset folding, star awards and the ad result. Directions run 0 up, 1 down, 2 right, 3 left, and
 * cell centres are 16 local units apart.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : Play
{
    const float X = -104, Y = 232; // the centre of cell (1, 1)

    /// <summary>
    /// Fills a 48-cell grid, 16 wide, with zeros except cell (1, 1) at index 1 + 1·16 = 17, and
    /// clears the sprites. It returns the directions that CollisionCheck finds open with doors
    /// checked.
    /// </summary>
    static int[] OpenDirections(int id)
    {
        CollisionManager.CollisionArray = new int[48];
        CollisionManager.CollisionArray[17] = id;
        SpritesManager.SpritesArray = new int[48];
        return Enumerable.Range(0, 4).Where(d => !CollisionManager.CollisionCheck(1, 1, d, true)).ToArray();
    }

    [Fact]
    public void Wall_ids_open_only_the_directions_they_name()
    {
        // Each id is checked alone: 0x41 opens only right, 0x52 all but up, 0x63 all but right and
        // 0x74 only up. CollisionDirectionCount then counts that one open side, and id 0 is open
        // every way.
        Assert.Equal(new[] { 2 }, OpenDirections(0x41));
        Assert.Equal(new[] { 1, 2, 3 }, OpenDirections(0x52));
        Assert.Equal(new[] { 0, 1, 3 }, OpenDirections(0x63));
        Assert.Equal(new[] { 0 }, OpenDirections(0x74));
        Assert.Equal(1, CollisionManager.CollisionDirectionCount(1, 1));
        Assert.Equal(new[] { 0, 1, 2, 3 }, OpenDirections(0));
    }

    [Theory]
    [InlineData(16, false)]
    [InlineData(17, true)]
    [InlineData(27, true)]
    [InlineData(28, false)]
    public void A_door_beside_the_cell_blocks_only_when_doors_are_checked(int sprite, bool door)
    {
        // With cell (1, 1) open upwards, a sprite from 17 to 27 on the cell above blocks up only
        // when doors are checked; 16 and 28 never block, and down stays open.
        OpenDirections(0x62);
        SpritesManager.SetSpritesID(1, 0, sprite);
        Assert.Equal(door, CollisionManager.CollisionCheck(1, 1, 0, true));
        Assert.False(CollisionManager.CollisionCheck(1, 1, 0, false));
        Assert.False(CollisionManager.CollisionCheck(1, 1, 1, true));
    }

    [Fact]
    public void Enemies_head_for_the_player_by_the_first_open_direction_that_is_not_a_turn_back()
    {
        OpenDirections(0x62);
        // Targets are in local units, so 32 is two cells. Straight up gives 0, and up-and-right
        // gives 2, or 0 when the last direction was 2. Left-and-down gives 3, and under 0x51 the
        // straight-up target gives 2.
        Assert.Equal(0, DirectionConsideration.DirectionOfPlayer(new Vector2(X, Y), new Vector2(X, Y + 32), -1));
        Assert.Equal(2, DirectionConsideration.DirectionOfPlayer(new Vector2(X, Y), new Vector2(X + 16, Y + 32), -1));
        Assert.Equal(0, DirectionConsideration.DirectionOfPlayer(new Vector2(X, Y), new Vector2(X + 16, Y + 32), 2));
        Assert.Equal(3, DirectionConsideration.DirectionOfPlayer(new Vector2(X, Y), new Vector2(X - 48, Y - 16), -1));
        OpenDirections(0x51);
        Assert.Equal(2, DirectionConsideration.DirectionOfPlayer(new Vector2(X, Y), new Vector2(X, Y + 32), -1));
    }

    [Fact]
    public void Taps_count_early_or_late_within_the_window_once_a_beat_and_miss_outside_it()
    {
        Stage(1);
        // A tap 0.04 s early still moves the player up.
        Tap(0, early: 0.04f);
        Assert.Equal(new Vector2(7, 27), PlayerTile);
        // Tapping at 0.96 s leaves floor(0.96 / 0.25) + 1 = 4, the beat just used; waiting 0.1 s
        // moves Tap on to beat 8 at 2.0 s.
        Host.Wait(0.1f);
        Tap(0, early: -0.04f);
        Assert.Equal(new Vector2(7, 26), PlayerTile);
        Tap(2);
        // A second press on the same beat does not move. Together with the tap 0.1 s late, that
        // makes the two wall sounds counted below.
        Host.Press("MoveButton");
        Assert.Equal(new Vector2(8, 26), PlayerTile);
        Host.Wait(0.6f);
        Tap(2, early: -0.1f);
        Assert.Equal(new Vector2(8, 26), PlayerTile);
        Assert.Equal(2, Host.Output.Count(l => l == "[sound] SESource: SE_壁"));
    }

    [Theory]
    [InlineData(0.6f, 0.1f, 0.1f, "Right 45")]
    [InlineData(-0.6f, -0.1f, 0.15f, "Left 46")]
    [InlineData(0.2f, 0.2f, 0.2f, "Up 43")]
    public void The_saved_offset_folds_to_under_an_eighth_note_and_moves_the_beat_count(float saved, float offset, float firstBeat, string arrow)
    {
        // The saved offset is folded by the 0.25 s eighth: 0.6 = 2·0.25 + 0.1 gives 0.1, −0.6
        // gives −0.1 with its sign kept, and 0.2 stays. Each row checks which arrow is lit 0.02 s
        // after its shifted first beat.
        SaveDataManager.TimingValueSave(saved);
        Stage(1);
        Assert.Equal(offset, Object.FindObjectOfType<TimeKeeper>().BeatOffset, 4);
        WaitUntil(firstBeat + 0.02f);
        string[] lit = arrow.Split(' ');
        Assert.EndsWith("sprite=Sprites_" + lit[1], Shown("Stage/Player(Clone)/Arrows/" + lit[0]));
    }

    [Fact]
    public void A_clear_with_a_miss_earns_one_star_and_a_later_no_miss_clear_the_other()
    {
        Stage(1);
        // The press at 0.4 s falls between beats and counts as a miss, so the clear earns one
        // star. A later no-miss clear saves the no-miss flag and brings the total to 2.
        WaitUntil(0.4f);
        Host.Press("MoveButton");
        foreach (int direction in new[] { 0, 0, 2, 2 }) Tap(direction);
        Host.Wait(2);
        Assert.NotNull(Shown("InGameWindow/GetStar1Message"));
        Assert.Equal(1, StageState.Star);
        Assert.NotNull(Shown("InGameWindow/NextButton"));

        Stage(1);
        foreach (int direction in new[] { 0, 0, 2, 2 }) Tap(direction);
        Host.Wait(2);
        Assert.NotNull(Shown("InGameWindow/GetStar1Message"));
        Assert.True(SaveDataManager.GetStarFlag(1, 120, false));
        Assert.Equal(2, StageState.Star);
    }

    [Theory]
    [InlineData(1, 1, "001")]
    [InlineData(100, 100, "100")]
    [InlineData(101, 1, "001")]
    [InlineData(202, 2, "002")]
    [InlineData(302, 2, "002")]
    public void Stage_numbers_chain_to_their_map(int stageNum, int map, string file)
    {
        // In these rows 1 and 100 map to themselves, while 101 chains to map 1 and 202 and 302
        // chain to map 2. The file name is the map number in three digits.
        SaveDataManager.CurrentStageNumSave(stageNum);
        Assert.Equal(map, StageState.GetCurrentStageDataNumToInt());
        Assert.Equal(file, StageState.GetCurrentStageDataNumToString());
    }

    [Fact]
    public void The_timing_display_rounds_to_milliseconds_and_shows_no_sign_for_zero()
    {
        Menu();
        // Three Plus1 clicks show 3 ms; three Minus1 back to 0 hide the sign and tens digit and
        // show 0 in the ones.
        Click("TimingButton", "OKButton", "Plus1", "Plus1", "Plus1");
        Assert.EndsWith("sprite=Charset_3", Shown("TimingWindow/FirstDigit"));
        Click("Minus1", "Minus1", "Minus1");
        Assert.Equal("TimingWindow/PlusMinus (0, 0)", Shown("TimingWindow/PlusMinus"));
        Assert.Equal("TimingWindow/SecondDigit (0, 0)", Shown("TimingWindow/SecondDigit"));
        Assert.EndsWith("sprite=Charset_0", Shown("TimingWindow/FirstDigit"));
    }

    [Theory]
    [InlineData(ShowResult.Skipped)]
    [InlineData(ShowResult.Failed)]
    public void An_ad_not_watched_to_the_end_leaves_easy_mode_off(ShowResult result)
    {
        Stage(1);
        // With a skipped or failed video, easy mode stays off and neither Start nor the easy-mode
        // message appears.
        Advertisement.NextResult = result;
        Click("PauseButton", "EasyButton");
        Assert.False(StageState.EasyMode);
        Assert.Null(Shown("InGameWindow/StartButton"));
        Assert.Null(Shown("InGameWindow/EasyModeOnMessage"));
    }
}
