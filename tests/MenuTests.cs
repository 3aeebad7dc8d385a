/*
 * Drives the Command menu scene by clicking buttons by name and reading the dump. A click on a
 * command moves the flashing cursor, OK opens that command's window and Back closes it. Values
 * picked in a window are read back from SaveDataManager or the scene's audio sources. Settings are
 * saved before Menu() so the scene starts from them, and every test starts from its own empty
 * PlayerPrefs file.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The jobs of the "Command" scene, one test each.</summary>
public class MenuTests : Play
{
    [Fact]
    public void Menu_moves_the_cursor_opens_the_chosen_window_and_Back_closes_it()
    {
        // Clicking a command only moves the flashing cursor. OK opens the window and makes the
        // command buttons non-interactable; Back closes the window and the buttons show as
        // interactable again.
        Menu();
        Assert.True(Said("[sound] BGMSource: gavotte"));
        Click("SoundButton");
        Assert.True(Get<CursorFlash>("SoundButton").CursorFlashEnable);
        Assert.False(Get<CursorFlash>("StageButton").CursorFlashEnable);

        Click("OKButton");
        Assert.NotNull(Shown("SoundWindow"));
        Assert.EndsWith("[not interactable]", Shown("CommandWindow/StageButton"));

        Click("BackButton");
        Assert.Null(Shown("SoundWindow"));
        Assert.Null(Shown("CommandWindow/BackButton"));
        Assert.Equal("CommandWindow/StageButton (0, 0)", Shown("CommandWindow/StageButton"));
    }

    [Fact]
    public void Stage_window_lights_the_saved_group_then_opens_and_closes_a_list()
    {
        // The saved BPM of 160 decides which group the cursor starts on.
        SaveDataManager.CurrentStageBPMSave(160);
        Menu();
        Click("OKButton");
        Assert.True(Get<CursorFlash>("BPM160Button").CursorFlashEnable);

        // Choosing 140 then OK opens that group's stage list; Back closes only the list and leaves
        // the stage window open.
        Click("BPM140Button", "OKButton");
        Assert.NotNull(Shown("StageWindow/BPM140StageWindow"));
        Click("BackButton");
        Assert.Null(Shown("StageWindow/BPM140StageWindow"));
        Assert.NotNull(Shown("StageWindow"));
    }

    [Fact]
    public void Stage_list_shows_numbers_and_locks_scrolls_and_starts_only_an_unlocked_stage()
    {
        // Both map 1 stars at 120 BPM are set, so stage 101 shows as unlocked and cleared and
        // stage 102 as locked.
        SaveDataManager.SetStarFlag(1, 120, true);
        SaveDataManager.SetStarFlag(1, 120, false);
        Menu();
        Click("OKButton", "BPM140Button", "OKButton");
        string list = "StageWindow/BPM140StageWindow/";
        // Stage 101 shows its digits 1 and 0 and the clear mark Charset_14. Stage 102 needs 3
        // stars, and a one-digit count leaves its tens place without an image.
        Assert.EndsWith("image=Charset_1", Shown(list + "StageList/101/Unlock/StageNumThirdDigit"));
        Assert.EndsWith("image=Charset_0", Shown(list + "StageList/101/Unlock/StageNumSecondDigit"));
        Assert.EndsWith("image=Charset_14", Shown(list + "StageList/101/Unlock/NormalClear"));
        Assert.EndsWith("image=Charset_3", Shown(list + "StageList/102/Lock/NecessaryStarFirstDigit"));
        Assert.DoesNotContain("image", Shown(list + "StageList/102/Lock/NecessaryStarSecondDigit"));

        // At the top the Up arrow has no image. Thirteen Down clicks reach scroll 0, where Down
        // loses its image and Up gets one.
        Assert.DoesNotContain("image", Shown(list + "UpButton"));
        for (int i = 0; i < 13; i++) Click("DownButton");
        Assert.EndsWith("scroll=0.00", Shown(list + "StageList"));
        Assert.DoesNotContain("image", Shown(list + "DownButton"));
        Assert.Contains("image", Shown(list + "UpButton"));

        // OK on the locked 102 logs nothing and the menu stays; OK on 101 loads the stage with the
        // 140 BPM music.
        Click("102");
        Host.Output.Clear();
        Click("OKButton");
        Assert.Empty(Host.Output);
        Host.Wait(0.1f);
        Assert.NotNull(Shown("CommandWindow"));

        Click("101", "OKButton");
        Host.Wait(0.2f);
        Assert.NotNull(Shown("Stage/Player(Clone)"));
        Assert.True(Said("[sound] BGMSource: passepied_140"));
    }

    [Fact]
    public void Timing_changes_the_shown_offset_OK_saves_it_and_the_game_uses_it()
    {
        Menu();
        Click("TimingButton", "OKButton");
        // Two Minus10 and one Minus1 give −21 ms: the sign shows Charset_14, the tens digit 2 and
        // the ones digit 1. OK then saves −0.021 s.
        Click("Minus10", "Minus10", "Minus1");
        Assert.EndsWith("sprite=Charset_14", Shown("TimingWindow/PlusMinus"));
        Assert.EndsWith("sprite=Charset_2", Shown("TimingWindow/SecondDigit"));
        Assert.EndsWith("sprite=Charset_1", Shown("TimingWindow/FirstDigit"));
        Click("OKButton");
        Assert.Null(Shown("TimingWindow"));
        Assert.Equal(-0.021f, SaveDataManager.TimingValueLoad(), 4);

        Click("OKButton");
        // 101 Plus10 clicks from −21 reach 989 ms, shown with the Charset_15 sign and 9 in the
        // hundreds and ones. Reset shows 0, and Back leaves the saved −0.021 unchanged.
        for (int i = 0; i < 101; i++) Click("Plus10");
        Assert.EndsWith("sprite=Charset_15", Shown("TimingWindow/PlusMinus"));
        Assert.EndsWith("sprite=Charset_9", Shown("TimingWindow/ThirdDigit"));
        Assert.EndsWith("sprite=Charset_9", Shown("TimingWindow/FirstDigit"));
        Click("ReSetButton");
        Assert.EndsWith("sprite=Charset_0", Shown("TimingWindow/FirstDigit"));
        Click("BackButton");
        Assert.Equal(-0.021f, SaveDataManager.TimingValueLoad(), 4);

        // The stage reads the saved offset into the TimeKeeper's BeatOffset.
        Stage(1);
        Assert.Equal(-0.021f, Object.FindObjectOfType<TimeKeeper>().BeatOffset, 4);
    }

    [Fact]
    public void Sound_opens_the_volume_on_the_saved_level_and_OK_saves_and_applies_the_new_one()
    {
        // Each source's volume is the saved level divided by 9, so level 3 gives 0.333.
        SaveDataManager.BGMVolumeSave(3);
        SaveDataManager.SEVolumeSave(4);
        Menu();
        Assert.Equal(3 / 9f, Get<AudioSource>("BGMSource").volume, 4);
        Click("SoundButton");
        Assert.Equal(4 / 9f, Get<AudioSource>("SESource").volume, 4);
        // The SE volume window opens with the cursor on the saved level 4. Choosing 7 saves 7,
        // sets the SE source to 7/9, shows digit 7 and closes the volume window.
        Click("OKButton", "SEButton", "OKButton");
        Assert.True(Get<CursorFlash>("Volume4").CursorFlashEnable);

        Click("Volume7", "OKButton");
        Assert.Equal(7, SaveDataManager.SEVolumeLoad());
        Assert.Equal(7 / 9f, Get<AudioSource>("SESource").volume, 4);
        Assert.EndsWith("sprite=Charset_7", Shown("SoundWindow/SEVolume"));
        Assert.Null(Shown("SoundWindow/VolumeWindow"));
        Click("BackButton");
        Assert.Null(Shown("SoundWindow"));
    }

    [Fact]
    public void Review_opens_the_store_address()
    {
        Menu();
        // The Review command logs an open line for the app's store page.
        Click("ReviewButton", "OKButton");
        Assert.Contains(Host.Output, l => l.StartsWith("[open] http://play.google.com/store/apps/details?id="));
    }

    [Fact]
    public void Star_total_shows_the_stars_earned()
    {
        // Three BPMs × two maps × two star flags make 12 stars, shown as 2 in the ones, 1 in the
        // tens and no sprite in the hundreds.
        foreach (int bpm in new[] { 120, 140, 160 })
        {
            for (int map = 1; map <= 2; map++)
            {
                SaveDataManager.SetStarFlag(map, bpm, true);
                SaveDataManager.SetStarFlag(map, bpm, false);
            }
        }
        Menu();
        Assert.EndsWith("sprite=Charset_2", Shown("PossessionStar/FirstDigit"));
        Assert.EndsWith("sprite=Charset_1", Shown("PossessionStar/SecondDigit"));
        Assert.DoesNotContain("sprite", Shown("PossessionStar/ThirdDigit"));
    }

    [Fact]
    public void Menu_player_and_slime_walk_two_frames_every_half_second()
    {
        // The walk swaps two frames every 0.5 s, so the dump differs after 0.5 s and matches the
        // first frame again after 1 s.
        Menu();
        string[] first = { Shown("Player"), Shown("Slime") };
        Host.Wait(0.5f);
        string[] second = { Shown("Player"), Shown("Slime") };
        Host.Wait(0.5f);
        Assert.NotEqual(first, second);
        Assert.Equal(first, new[] { Shown("Player"), Shown("Slime") });
    }

    [Fact]
    public void Jsontest_logs_the_first_tile_it_reads()
    {
        // Exactly one output line reads 0 once the menu has loaded.
        Menu();
        Assert.Equal("0", Host.Output.Single(l => l == "0"));
    }
}
