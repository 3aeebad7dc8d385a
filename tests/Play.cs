using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each test gets its own PlayerPrefs file and a fresh engine, and plays the
/// scenes that example/ builds, as a user would.
/// </summary>
public abstract class Play : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected Play()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Host.Reset();
        StageState.EasyMode = false;
        Scenes.Register();
    }

    /// <summary>No script may have thrown.</summary>
    public void Dispose()
    {
        File.Delete(prefs);
        Assert.DoesNotContain(Host.Output, l => l.StartsWith("[error]") && l.Contains("Exception"));
    }

    protected static void Menu()
    {
        SceneManager.LoadScene("Command");
        Host.Wait(0.1f);
    }

    /// <summary>Starts a stage as the menu would have saved it.</summary>
    protected static void Stage(int stageNum, int bpm = 120)
    {
        SaveDataManager.CurrentStageNumSave(stageNum);
        SaveDataManager.CurrentStageBPMSave(bpm);
        SceneManager.LoadScene("InGame");
        Host.Wait(0.2f);
    }

    protected static void Click(params string[] names)
    {
        foreach (string name in names)
        {
            Assert.True(Host.Click(name), "no button " + name);
        }
    }

    /// <summary>The dump line of the active object at this path, or null.</summary>
    protected static string Shown(string path) =>
        Host.Dump().Split('\n').FirstOrDefault(l => l.StartsWith(path + " ("))?.TrimEnd();

    protected static T Get<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();

    protected static float MusicTime => Get<AudioSource>("BGMSource").time;

    /// <summary>Waits for the next beat of this direction (0 up, 1 down, 2 right, 3 left), then taps.</summary>
    protected static void Tap(int direction, int bpm = 120, float early = 0)
    {
        float eighth = 60.0f / bpm / 2;
        int beat = (int)Math.Floor(MusicTime / eighth + 1e-3) + 1;
        while (beat % 4 != direction) beat++;
        Host.Wait(beat * eighth - MusicTime - early);
        Assert.True(Host.Press("MoveButton"));
    }

    /// <summary>The map cell of the active object of that name.</summary>
    protected static Vector2 Tile(string name)
    {
        Vector2 p = GameObject.Find(name).transform.localPosition;
        return new Vector2(PositionConverter.TransformToSpriteX(p.x), PositionConverter.TransformToSpriteY(p.y));
    }

    protected static Vector2 PlayerTile => Tile("Player(Clone)");

    protected static bool Said(string line) => Host.Output.Contains(line);

    /// <summary>Runs until the music reaches this time.</summary>
    protected static void WaitUntil(float musicTime) => Host.Wait(musicTime - MusicTime);
}
