/*
 * Drives the InGame scene through the Play helpers: each test saves a stage number, loads the
 * scene, then waits, taps on beats or clicks buttons, and checks the object dump, the logged sound
 * and ad lines, and the saved state. At 120 BPM a beat falls every 0.25 s of music time. The beat
 * count modulo 4 picks both the lit arrow and the direction a tap moves, so waits are given as
 * music times just past a beat. Stage 2 spawns nothing until the map 1 normal star at 120 BPM is
 * saved, so tests that play it set that flag first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The jobs of the "InGame" scene, one test each.</summary>
public class GameTests : Play
{
    /// <summary>
    /// Path prefix of the four arrow children under the spawned player, as they appear in the dump.
    /// </summary>
    const string Arrows = "Stage/Player(Clone)/Arrows/";

    [Fact]
    public void Stage_load_spawns_what_the_map_says_unless_the_stars_are_too_few()
    {
        // Without any stars, stage 2 loads no player and the Stage object stays at its origin.
        Stage(2);
        Assert.Null(Shown("Stage/Player(Clone)"));
        Assert.Equal("Stage (0, 0)", Shown("Stage"));

        SaveDataManager.SetStarFlag(1, 120, true);
        Stage(2);
        Assert.Single(Host.Dump().Split('\n'), l => l.StartsWith("Stage/Player(Clone) ("));
        Assert.Equal(new Vector2(2, 28), PlayerTile);
        Assert.Equal(new Vector2(12, 28), Tile("Stairs(Clone)"));
        Assert.Equal(new Vector2(7, 28), Tile("Door(Clone)"));
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Item").Length);
        Assert.Equal(new Vector2(10, 28), Tile("FreeSlime(Clone)"));
        // Only the free slime exists at load; the chasing slime appears later in play, and stage 2
        // has no rhythm guide.
        Assert.Null(GameObject.Find("Slime(Clone)"));
        Assert.Null(GameObject.Find("RhythmGuide(Clone)"));
    }

    [Fact]
    public void Beat_plays_the_stage_music_and_lights_the_arrows_in_turn()
    {
        Stage(1);
        Assert.True(Said("[sound] BGMSource: passepied_120"));
        Assert.True(Get<AudioSource>("BGMSource").loop);
        // An eighth is 60 / 120 / 2 = 0.25 s, so 0.27 is just past beat 1, and 1 % 4 lights Down.
        // Beat 2 lights Right, 3 lights Left, and 4 (4 % 4 = 0) lights Up, the same numbering Tap
        // uses.
        WaitUntil(0.27f);
        Assert.EndsWith("sprite=Sprites_44", Shown(Arrows + "Down"));
        WaitUntil(0.52f);
        Assert.EndsWith("sprite=Sprites_45", Shown(Arrows + "Right"));
        // Down is back on Sprites_40 once Right has lit.
        Assert.EndsWith("sprite=Sprites_40", Shown(Arrows + "Down"));
        WaitUntil(0.77f);
        Assert.EndsWith("sprite=Sprites_46", Shown(Arrows + "Left"));
        WaitUntil(1.02f);
        Assert.EndsWith("sprite=Sprites_43", Shown(Arrows + "Up"));

        // With easy mode on, Up shows Sprites_52 just after the load.
        StageState.EasyMode = true;
        Stage(1);
        Assert.EndsWith("sprite=Sprites_52", Shown(Arrows + "Up"));
    }

    [Fact]
    public void Move_on_the_beat_moves_a_tile_and_off_the_beat_flashes_and_spoils_the_no_miss()
    {
        // Tap(0) waits for beat 4 at music time 1.0 and presses; the player goes one row up, the
        // kick sound plays and the Down speed line shows.
        Stage(1);
        Tap(0);
        Assert.Equal(new Vector2(7, 27), PlayerTile);
        Assert.True(Said("[sound] SESource: SE_1キック"));
        Assert.EndsWith("sprite=Sprites_20", Shown("Stage/Player(Clone)/SpeedLine/Down"));

        // 1.12 s is 0.12 s past beat 4, outside the window, so the press misses: the wall sound
        // plays, the player stays put and the no-miss flag is cleared.
        WaitUntil(1.12f);
        Host.Press("MoveButton");
        Host.Wait(0.6f);
        Assert.True(Said("[sound] SESource: SE_壁"));
        Assert.Equal(new Vector2(7, 27), PlayerTile);
        Assert.False(StageState.NoMissClear);
    }

    [Fact]
    public void Items_are_taken_and_a_door_opens_beside_the_player_holding_its_key()
    {
        SaveDataManager.SetStarFlag(1, 120, true);
        Stage(2);
        // From (2, 28), two right taps reach (4, 28) and item 0 is owned.
        Tap(2);
        Tap(2);
        Assert.True(StageState.GetOwnedItem(0));
        Tap(2);
        // Cells map to local positions as x = -104 + 16·(cell − 1) and y = 232 − 16·(cell − 1), so
        // cell (5, 28) is (-40, -200); either walk frame may be showing.
        Assert.Contains(Shown("Stage/Player(Clone)"), new[] { "sprite=Sprites_2", "sprite=Sprites_3" }.Select(s => "Stage/Player(Clone) (-40, -200) " + s));
        Assert.NotNull(Shown("Stage/Door(Clone)"));
        // The fourth right tap puts the player on (6, 28), at (-24, -200), beside the door at (7,
        // 28). There the door opens, its sound plays and the sprite ID of that cell becomes 0.
        Tap(2);
        Assert.True(StageState.GetOwnedItem(5) && StageState.GetOwnedItem(6));
        Assert.Null(Shown("Stage/Item(Clone)"));
        Assert.Contains(Shown("Stage/Player(Clone)"), new[] { "sprite=Sprites_6", "sprite=Sprites_7" }.Select(s => "Stage/Player(Clone) (-24, -200) " + s));
        Assert.True(Said("[sound] SESource: SE_扉"));
        Assert.Null(Shown("Stage/Door(Clone)"));
        Assert.Equal(0, SpritesManager.GetSpritesID(7, 28));
    }

    [Fact]
    public void Slimes_chase_wake_on_tile_53_and_the_sword_beats_one()
    {
        SaveDataManager.SetStarFlag(1, 120, true);
        Stage(2);
        // After 2 s the free slime has already left column 10 without any input.
        Host.Wait(2);
        Assert.True(Tile("FreeSlime(Clone)").x < 10);
        // One right tap makes the chasing slime appear at (1, 28), behind the player.
        Tap(2);
        Assert.Equal(new Vector2(1, 28), Tile("Slime(Clone)"));
        Tap(2);
        Tap(2);
        // The further taps and 5 s give the slime time to meet the player. The hit sound plays,
        // the slime is removed, item 5 is no longer owned and the player is alive.
        Host.Wait(5);
        Assert.True(Said("[sound] SESource: SE_与ダメ"));
        Assert.Null(GameObject.Find("Slime(Clone)"));
        Assert.False(StageState.GetOwnedItem(5));
        Assert.False(StageState.PlayerDead);
    }

    [Fact]
    public void Rhythm_guide_walks_the_route_on_the_beat_until_the_player_moves()
    {
        Stage(1);
        // The guide is on (9, 26) at 2.6 s and back on (7, 28) at 2.8 s. After the player's first
        // move it stays on whatever cell it had reached.
        WaitUntil(2.6f);
        Assert.Equal(new Vector2(9, 26), Tile("RhythmGuide(Clone)"));
        WaitUntil(2.8f);
        Assert.Equal(new Vector2(7, 28), Tile("RhythmGuide(Clone)"));
        Tap(0);
        Vector2 stopped = Tile("RhythmGuide(Clone)");
        WaitUntil(4.6f);
        Assert.Equal(stopped, Tile("RhythmGuide(Clone)"));
    }

    [Fact]
    public void Clear_on_the_stairs_earns_the_stars_and_Next_starts_the_next_stage()
    {
        // Up, up, right, right from (7, 28) ends on (9, 26) with no miss. The no-miss message
        // shows at once, and after 2 s both map 1 star flags at 120 BPM are saved.
        Stage(1);
        Tap(0);
        Tap(0);
        Tap(2);
        Tap(2);
        Assert.NotNull(Shown("InGameWindow/NoMissClearMessage"));
        Host.Wait(2);
        Assert.NotNull(Shown("InGameWindow/GetStar2Message"));
        Assert.True(SaveDataManager.GetStarFlag(1, 120, true) && SaveDataManager.GetStarFlag(1, 120, false));
        Assert.NotNull(Shown("InGameWindow/BackButton"));

        // Next saves stage 2 as current and reloads, so the player stands on stage 2's start cell
        // (2, 28).
        Click("NextButton");
        Host.Wait(0.2f);
        Assert.Equal(2, SaveDataManager.CurrentStageNumLoad());
        Assert.Equal(new Vector2(2, 28), PlayerTile);
    }

    [Fact]
    public void Game_over_plays_the_sequence_then_offers_Retry()
    {
        SaveDataManager.SetStarFlag(1, 120, true);
        Stage(2);
        // After one right tap and no further input, within 4 s both damage sounds, the game-over
        // music, the dead message and Sprites_38 appear.
        Tap(2);
        Host.Wait(4);
        Assert.True(StageState.PlayerDead);
        Assert.True(Said("[sound] SESource: SE_被ダメ1") && Said("[sound] SESource: SE_被ダメ2"));
        Assert.True(Said("[sound] BGMSource: gameOver"));
        Assert.NotNull(Shown("InGameWindow/PlayerDeadMessage"));
        Assert.EndsWith("sprite=Sprites_38", Shown("Stage/Player(Clone)"));
        Assert.NotNull(Shown("InGameWindow/GiveupButton"));

        // Retry reloads the same stage, clearing the dead flag and returning the player to its
        // start.
        Click("RetryButton");
        Host.Wait(0.2f);
        Assert.False(StageState.PlayerDead);
        Assert.Equal(new Vector2(2, 28), PlayerTile);
    }

    [Fact]
    public void Pause_stops_the_music_and_moves_until_pressed_again()
    {
        Stage(1);
        // Pause freezes the music time, so beats stop and Press reports the move button as
        // refused; the pause window offers Give up, Retry and Easy.
        Click("PauseButton");
        float paused = MusicTime;
        Host.Wait(1);
        Assert.Equal(paused, MusicTime);
        Assert.False(Host.Press("MoveButton"));
        Assert.NotNull(Shown("InGameWindow/GiveupButton"));
        Assert.NotNull(Shown("InGameWindow/RetryButton"));
        Assert.NotNull(Shown("InGameWindow/EasyButton"));

        // A second Pause resumes the music, hides the window and lets taps move again.
        Click("PauseButton");
        Host.Wait(0.5f);
        Assert.True(MusicTime > paused);
        Assert.Null(Shown("InGameWindow/GiveupButton"));
        Tap(0);
        Assert.Equal(new Vector2(7, 27), PlayerTile);
    }

    [Fact]
    public void Easy_mode_after_a_watched_ad_restarts_the_stage_with_a_wider_window()
    {
        Stage(1);
        // With the default Finished result, the rewarded video turns on the easy-mode message, and
        // Start reloads the stage with a 0.2 s just-timing range.
        Click("PauseButton", "EasyButton");
        Assert.True(Said("[ad] rewarded video: Finished"));
        Assert.NotNull(Shown("InGameWindow/EasyModeOnMessage"));
        Click("StartButton");
        Host.Wait(0.2f);
        Assert.True(StageState.EasyMode);
        Assert.Equal(0.2f, Object.FindObjectOfType<TimeKeeper>().JustTimingRange, 4);
    }

    [Fact]
    public void Banner_is_hidden_in_the_game_and_shown_in_the_menu()
    {
        // The menu is loaded first, so the last banner line proves the stage hid the banner and
        // that Give up back to the menu showed it at the bottom.
        Menu();
        Stage(1);
        Assert.Equal("[ad] banner hidden", Host.Output.Last(l => l.StartsWith("[ad] banner")));
        Click("PauseButton", "GiveupButton");
        Assert.NotNull(Shown("CommandWindow"));
        Assert.Equal("[ad] banner shown at Bottom", Host.Output.Last(l => l.StartsWith("[ad] banner")));
    }

    [Fact]
    public void Map_drawing_builds_the_stage_picture_from_its_XML_layer()
    {
        // The map sprite is built at run time, named Created and 512 pixels high; the Object layer
        // of StageData/001 holds 49 at (7, 28) and 1 at (9, 26).
        Stage(1);
        Sprite map = Get<SpriteRenderer>("Map").sprite;
        Assert.Equal("Created", map.name);
        Assert.Equal(512, map.textureRect.height);
        int[,] layer = XmlReader.LoadFromXml<Map>("StageData/001").GetLayerData("Object");
        Assert.Equal(49, layer[7, 28]);
        Assert.Equal(1, layer[9, 26]);
    }

    [Fact]
    public void Rebuild_puts_the_stage_back_as_its_map_says()
    {
        SaveDataManager.SetStarFlag(1, 120, true);
        // After a slime has spawned, Rebuild plus 4 s leaves the player alive on (2, 28), the
        // slime gone and exactly one TimeKeeper child under the StageController.
        Stage(2);
        Tap(2);
        Assert.NotNull(GameObject.Find("Slime(Clone)"));
        Click("ReCreateButton");
        Host.Wait(4);
        Assert.False(StageState.PlayerDead);
        Assert.Equal(new Vector2(2, 28), PlayerTile);
        Assert.Null(GameObject.Find("Slime(Clone)"));
        Assert.Single(Object.FindObjectOfType<StageController>().transform.Cast<Transform>(), t => t.name == "TimeKeeper(Clone)");
        // Clearing the output first lets the next tap prove the beat is handled once: a single
        // move of one cell and exactly one snare line.
        Host.Output.Clear();
        Tap(2);
        Assert.Equal(new Vector2(3, 28), PlayerTile);
        Assert.Single(Host.Output, "[sound] SESource: SE_3スネア");
    }
}
