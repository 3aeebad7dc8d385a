// The two scenes, "Command" and "InGame", built from the game's own classes with the objects,
// fields, children, tags, prefabs and button wiring that the Unity scenes hold.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Program calls this before its first SceneManager.LoadScene. The names given here are the
    /// ones loaded by name elsewhere: "Command" by Program and "InGame" by
    /// BPMStageWindowController, so renaming one means renaming the other.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("Command", BuildCommand);
        Host.RegisterScene("InGame", BuildInGame);
    }

    /// <summary>
    /// A null parent gives a root object, since parent?.transform passes null. The active flag is
    /// the object's own, so an active child of an inactive holder, such as each prefab under
    /// "Prefabs", still does not take part in play.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject made = new GameObject(name);
        made.transform.SetParent(parent?.transform);
        made.SetActive(active);
        return made;
    }

    /// <summary>
    /// Returns the component, not the object, so callers that store a GameObject take .gameObject
    /// from it.
    /// </summary>
    static SpriteRenderer Renderer(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<SpriteRenderer>();
    }

    static Image MakeImage(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<Image>();
    }

    /// <summary>
    /// The sheet is loaded again on each call and indexed by cell number; with the stub's loader,
    /// cells count left to right from the top row. A missing sheet gives an empty array, so any
    /// Cell call then throws IndexOutOfRangeException.
    /// </summary>
    static Sprite Cell(int number) => Resources.LoadAll<Sprite>("Sprite/Sprites")[number];

    /// <summary>A button that plays the click, then runs its handlers in order.</summary>
    static GameObject MakeButton(string name, GameObject parent, bool active, params UnityAction[] handlers)
    {
        GameObject made = Make(name, parent, active);
        Button button = made.AddComponent<Button>();
        // The click sound is added first, so it plays before every handler, including the ones the
        // shared OK and Back wiring in BuildCommand adds later.
        button.onClick.AddListener(made.AddComponent<PlaySE>().SE_Click);
        // With no handlers the button only plays the click. OKButton and BackButton are built this
        // way and get their handlers afterwards.
        foreach (UnityAction handler in handlers)
        {
            button.onClick.AddListener(handler);
        }
        return made;
    }

    /// <summary>A button with a CursorFlash and its SpriteRenderer child "Cursor".</summary>
    static GameObject CursorButton(string name, GameObject parent, UnityAction handler)
    {
        GameObject made = MakeButton(name, parent, true, handler);
        made.AddComponent<CursorFlash>();
        SpriteRenderer cursor = Renderer("Cursor", made);
        cursor.sprite = Cell(47);
        // The cursor starts hidden, so a fresh window shows no button as selected.
        cursor.enabled = false;
        return made;
    }

    /// <summary>
    /// These are the objects both scenes need. Each controller sits on the same object as the
    /// component it uses: BGMController and SEController take their AudioSource with GetComponent.
    /// The camera carries the MainCamera tag, which the stub's Camera.main searches for.
    /// </summary>
    static void Common()
    {
        Make("Admob").AddComponent<AdMobController>();
        GameObject bgm = Make("BGMSource");
        bgm.AddComponent<AudioSource>();
        bgm.AddComponent<BGMController>();
        GameObject se = Make("SESource");
        se.AddComponent<AudioSource>();
        se.AddComponent<SEController>();
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
    }

    /// <summary>
    /// All windows share one OKButton and one BackButton, which start active and inactive
    /// respectively. The command and stage windows start active; the timing, sound and volume
    /// windows and each BPM list start inactive.
    /// </summary>
    static void BuildCommand()
    {
        Common();
        GameObject commandWindow = Make("CommandWindow");
        CommandWindowController command = commandWindow.AddComponent<CommandWindowController>();
        GameObject ok = MakeButton("OKButton", commandWindow, true);
        GameObject back = MakeButton("BackButton", commandWindow, false);
        command.OKButton = ok;
        command.BackButton = back;
        // Handlers are bound to the controller instances made just above, so each controller must
        // exist before its buttons are built.
        command.StageButton = CursorButton("StageButton", commandWindow, command.StageButtonClic);
        command.TimingButton = CursorButton("TimingButton", commandWindow, command.TimingButtonClic);
        command.SoundButton = CursorButton("SoundButton", commandWindow, command.SoundButtonClic);
        command.ReviewButton = CursorButton("ReviewButton", commandWindow, command.ReviewButtonClic);

        GameObject stageWindow = Make("StageWindow");
        StageWindowController stage = stageWindow.AddComponent<StageWindowController>();
        stage.OKButton = ok;
        stage.BackButton = back;
        stage.BPM120Button = CursorButton("BPM120Button", stageWindow, stage.BPM120ButtonClic);
        stage.BPM140Button = CursorButton("BPM140Button", stageWindow, stage.BPM140ButtonClic);
        stage.BPM160Button = CursorButton("BPM160Button", stageWindow, stage.BPM160ButtonClic);
        stage.BPM180Button = CursorButton("BPM180Button", stageWindow, stage.BPM180ButtonClic);
        // Each list holds stages firstStage and firstStage + 1, so 1, 2, 101, 102 and so on up to
        // 302. These are the eight numbers StageInformation knows. StageState maps a number back
        // to its map, e.g. 201 is map 1 at 160 BPM.
        stage.BPM120StageWindow = StageList(stageWindow, 120, 1);
        stage.BPM140StageWindow = StageList(stageWindow, 140, 101);
        stage.BPM160StageWindow = StageList(stageWindow, 160, 201);
        stage.BPM180StageWindow = StageList(stageWindow, 180, 301);
        command.StageWindow = stageWindow;

        GameObject timingWindow = Make("TimingWindow", null, false);
        TimingWindowController timing = timingWindow.AddComponent<TimingWindowController>();
        timing.OKButton = ok;
        timing.BackButton = back;
        timing.CommandWindow = commandWindow;
        timing.ReSetButton = MakeButton("ReSetButton", timingWindow, true, timing.ResetButtonClic);
        timing.Minus1 = MakeButton("Minus1", timingWindow, true, timing.Minus1ButtonClic);
        timing.Minus10 = MakeButton("Minus10", timingWindow, true, timing.Minus10ButtonClic);
        timing.Plus1 = MakeButton("Plus1", timingWindow, true, timing.Plus1ButtonClic);
        timing.Plus10 = MakeButton("Plus10", timingWindow, true, timing.Plus10ButtonClic);
        timing.PlusMinusRenderer = Renderer("PlusMinus", timingWindow);
        timing.ThirdDigitRenderer = Renderer("ThirdDigit", timingWindow);
        timing.SecondDigitRenderer = Renderer("SecondDigit", timingWindow);
        timing.FirstDigitRenderer = Renderer("FirstDigit", timingWindow);
        command.TimingWindow = timingWindow;

        GameObject soundWindow = Make("SoundWindow", null, false);
        SoundWindowController sound = soundWindow.AddComponent<SoundWindowController>();
        sound.OKButton = ok;
        sound.BackButton = back;
        sound.BGMButton = CursorButton("BGMButton", soundWindow, sound.BGMButtonClic);
        sound.SEButton = CursorButton("SEButton", soundWindow, sound.SEButtonClic);
        sound.BGMVolumeRenderer = Renderer("BGMVolume", soundWindow);
        sound.SEVolumeRenderer = Renderer("SEVolume", soundWindow);
        // The volume window is a child of the sound window, so it can only be active in the
        // hierarchy while the sound window is.
        GameObject volumeWindow = Make("VolumeWindow", soundWindow, false);
        VolumeWindowController volume = volumeWindow.AddComponent<VolumeWindowController>();
        volume.OKButton = ok;
        volume.BackButton = back;
        volume.SoundWindow = soundWindow;
        // Volume0 to Volume9 are wired by name. For level 3, the loop binds
        // volume.Volume3ButtonClic to a button "Volume3" and stores that button in the field
        // Volume3. Renaming either member breaks this at run time, not at build: CreateDelegate
        // throws ArgumentException, and a missing field makes GetField return null, so SetValue
        // throws NullReferenceException. The range 0 to 9 is the volume range SaveDataManager
        // keeps.
        for (int level = 0; level <= 9; level++)
        {
            UnityAction click = (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), volume, "Volume" + level + "ButtonClic");
            typeof(VolumeWindowController).GetField("Volume" + level).SetValue(volume, CursorButton("Volume" + level, volumeWindow, click));
        }
        sound.VolumeWindow = volumeWindow;
        command.SoundWindow = soundWindow;

        // The shared buttons: each handler checks UIState.ActiveWindow, so the order matters.
        Button okButton = ok.GetComponent<Button>();
        // The per-BPM lists must follow stage.OKButtonClic. The stage window sets ActiveWindow to
        // a list's name, and the list's own handler, later in the same press, turns it into that
        // name plus "StageSelect". With the lists first, one press would only open the list.
        okButton.onClick.AddListener(command.OKButtonClic);
        okButton.onClick.AddListener(stage.OKButtonClic);
        foreach (GameObject list in new[] { stage.BPM120StageWindow, stage.BPM140StageWindow, stage.BPM160StageWindow, stage.BPM180StageWindow })
        {
            okButton.onClick.AddListener(list.GetComponent<BPMStageWindowController>().OKButtonClic);
        }
        okButton.onClick.AddListener(timing.OKButtonClic);
        okButton.onClick.AddListener(sound.OKButtonClic);
        okButton.onClick.AddListener(volume.OKButtonClic);
        // Back has only these three listeners; the timing and volume windows and the lists get
        // none here.
        Button backButton = back.GetComponent<Button>();
        backButton.onClick.AddListener(command.BackButtonClic);
        backButton.onClick.AddListener(stage.BackButtonClic);
        backButton.onClick.AddListener(sound.BackButtonClic);

        GameObject star = Make("PossessionStar");
        PossessionStarController possession = star.AddComponent<PossessionStarController>();
        possession.FouthDigitRenderer = Renderer("FouthDigit", star);
        possession.ThirdDigitRenderer = Renderer("ThirdDigit", star);
        possession.SecondDigitRenderer = Renderer("SecondDigit", star);
        possession.FirstDigitRenderer = Renderer("FirstDigit", star);

        // These two stand at the root of the menu scene with no prefab holder, so they are active.
        // Piece gives them the default tag "Untagged".
        Piece<PlayerController>("Player", null);
        Piece<EnemyController>("Slime", null);

        Make("jsontest").AddComponent<jsontest>();
    }

    /// <summary>One BPM's list: a ScrollRect of stage buttons named by number, and scroll arrows.</summary>
    static GameObject StageList(GameObject stageWindow, int bpm, int firstStage)
    {
        // The object name, e.g. "BPM140StageWindow", is what BPMStageWindowController compares
        // UIState.ActiveWindow against, so it must keep this form.
        GameObject window = Make("BPM" + bpm + "StageWindow", stageWindow, false);
        // BPM is saved as CurrentStageBPM when a stage button in this list is chosen.
        window.AddComponent<BPMStageWindowController>().BPM = bpm;
        GameObject list = Make("StageList", window);
        ScrollRect scroll = list.AddComponent<ScrollRect>();
        for (int stageNum = firstStage; stageNum <= firstStage + 1; stageNum++)
        {
            // The name is the stage number, e.g. "101". BPMStageWindowController.StageButtonClick
            // saves int.Parse of it, so a non-numeric name throws FormatException.
            GameObject button = MakeButton(stageNum.ToString(), list, true);
            // StageButtonClick and CloseWindow fetch CursorImageFlash from the chosen button, so
            // every stage button needs one.
            button.AddComponent<CursorImageFlash>();
            Image cursor = MakeImage("Cursor", button);
            cursor.sprite = Cell(47);
            cursor.enabled = false;
            StageButtonController stageButton = button.AddComponent<StageButtonController>();
            stageButton.BPMStageWindow = window;
            // Unlock and Lock both start inactive, each holding its own digit images.
            stageButton.Unlock = Make("Unlock", button, false);
            stageButton.StageNumThirdDigitImage = MakeImage("StageNumThirdDigit", stageButton.Unlock);
            stageButton.StageNumSecondDigitImage = MakeImage("StageNumSecondDigit", stageButton.Unlock);
            stageButton.StageNumFirstDigitImage = MakeImage("StageNumFirstDigit", stageButton.Unlock);
            stageButton.NormalClearRenderer = MakeImage("NormalClear", stageButton.Unlock);
            stageButton.NoMissClearRenderer = MakeImage("NoMissClear", stageButton.Unlock);
            stageButton.Lock = Make("Lock", button, false);
            stageButton.NecessaryStarThirdDigitImage = MakeImage("NecessaryStarThirdDigit", stageButton.Lock);
            stageButton.NecessaryStarSecondDigitImage = MakeImage("NecessaryStarSecondDigit", stageButton.Lock);
            stageButton.NecessaryStarFirstDigitImage = MakeImage("NecessaryStarFirstDigit", stageButton.Lock);
        }
        UpDownCorsor corsor = window.AddComponent<UpDownCorsor>();
        corsor.StageList = scroll;
        // AddComponent<Image> returns the Image the controller keeps; both arrows use the same
        // cell.
        corsor.UpCorsor = MakeButton("UpButton", window, true, corsor.UpCorsorClick).AddComponent<Image>();
        corsor.UpCorsor.sprite = Cell(48);
        corsor.DownCorsor = MakeButton("DownButton", window, true, corsor.DownCorsorClick).AddComponent<Image>();
        corsor.DownCorsor.sprite = Cell(48);
        return window;
    }

    /// <summary>
    /// An out parameter lets callers write straight into a controller field, as Enemy and
    /// BuildInGame do. The loop walks the four direct children made above and gives each the same
    /// cell.
    /// </summary>
    static void SpeedLine(GameObject parent, out SpeedLineController controller)
    {
        GameObject speedLine = Make("SpeedLine", parent);
        controller = speedLine.AddComponent<SpeedLineController>();
        controller.Up = Renderer("Up", speedLine).gameObject;
        controller.Down = Renderer("Down", speedLine).gameObject;
        controller.Right = Renderer("Right", speedLine).gameObject;
        controller.Left = Renderer("Left", speedLine).gameObject;
        foreach (Transform line in speedLine.transform)
        {
            line.GetComponent<SpriteRenderer>().sprite = Cell(20);
        }
    }

    /// <summary>
    /// Slime and FreeSlime differ only in their name and the Free flag.
    /// </summary>
    static GameObject Enemy(string name, GameObject prefabs, bool free)
    {
        GameObject enemy = Make(name, prefabs);
        enemy.tag = "Enemy";
        enemy.AddComponent<SpriteRenderer>();
        EnemyController controller = enemy.AddComponent<EnemyController>();
        controller.Free = free;
        SpeedLine(enemy, out controller.speedLineController);
        return enemy;
    }

    /// <summary>
    /// Each piece is a SpriteRenderer plus one controller of type T, tagged as given, e.g. "Door"
    /// or "Item"; the rest keep "Untagged".
    /// </summary>
    static GameObject Piece<T>(string name, GameObject prefabs, string tag = "Untagged") where T : Component, new()
    {
        GameObject piece = Make(name, prefabs);
        piece.tag = tag;
        piece.AddComponent<SpriteRenderer>();
        piece.AddComponent<T>();
        return piece;
    }

    static void BuildInGame()
    {
        Common();
        // Prefabs are kept out of play under an inactive holder.
        GameObject prefabs = Make("Prefabs", null, false);
        // The player prefab is fully built, with its speed line and arrows, before
        // StageController.PlayerPrefab points at it.
        GameObject player = Piece<PlayerController>("Player", prefabs);
        PlayerController playerController = player.GetComponent<PlayerController>();
        SpeedLine(player, out playerController.speedLineController);
        GameObject arrows = Make("Arrows", player);
        ArrowsController arrowsController = arrows.AddComponent<ArrowsController>();
        arrowsController.Up = Renderer("Up", arrows).gameObject;
        arrowsController.Down = Renderer("Down", arrows).gameObject;
        arrowsController.Right = Renderer("Right", arrows).gameObject;
        arrowsController.Left = Renderer("Left", arrows).gameObject;
        playerController.arrowsController = arrowsController;
        // The TimeKeeper is also a prefab, handed to StageController as TimeKeeperPrefab.
        GameObject timeKeeper = Make("TimeKeeper", prefabs);
        TimeKeeper keeper = timeKeeper.AddComponent<TimeKeeper>();
        keeper.TouchOffset = 0.0f;
        keeper.JustTimingRange = 0.1f;

        GameObject stageObject = Make("Stage");
        stageObject.AddComponent<SpriteRenderer>();
        StageController stage = stageObject.AddComponent<StageController>();
        stage.PlayerPrefab = player;
        stage.SlimePrefab = Enemy("Slime", prefabs, false);
        stage.FreeSlimePrefab = Enemy("FreeSlime", prefabs, true);
        stage.DoorPrefab = Piece<DoorController>("Door", prefabs, "Door");
        stage.ItemPrefab = Piece<ItemController>("Item", prefabs, "Item");
        stage.StairsPrefab = Piece<StairsController>("Stairs", prefabs);
        stage.RhythmGuidePrefab = Piece<RhythmGuideController>("RhythmGuide", prefabs);
        stage.TimeKeeperPrefab = timeKeeper;

        GameObject windowObject = Make("InGameWindow");
        InGameWindowController window = windowObject.AddComponent<InGameWindowController>();
        // The stage and its window hold references to each other, so both fields are set here.
        window.stageController = stage;
        stage.WindowUI = window;
        // MoveButton has an EventTrigger and no Button, so Program reaches it with press, not
        // click.
        window.MoveButton = Make("MoveButton", windowObject);
        window.MoveButton.AddComponent<EventTrigger>();
        // Only PauseButton starts active; every other button and message starts hidden.
        window.PauseButton = MakeButton("PauseButton", windowObject, true, window.PauseButtonClick);
        window.GiveupButton = MakeButton("GiveupButton", windowObject, false, window.GiveupButtonClick);
        window.RetryButton = MakeButton("RetryButton", windowObject, false, window.RetryButtonClick);
        window.BackButton = MakeButton("BackButton", windowObject, false, window.BackButtonClick);
        window.NextButton = MakeButton("NextButton", windowObject, false, window.NextButtonClick);
        window.EasyButton = MakeButton("EasyButton", windowObject, false, window.EasyButtonClick);
        window.StartButton = MakeButton("StartButton", windowObject, false, window.StartButtonClick);
        window.MessageWindow = Make("MessageWindow", windowObject, false);
        window.StageClearMessage = Make("StageClearMessage", windowObject, false);
        window.NoMissClearMessage = Make("NoMissClearMessage", windowObject, false);
        window.SlimeAttackMessage = Make("SlimeAttackMessage", windowObject, false);
        window.GetStar1Message = Make("GetStar1Message", windowObject, false);
        window.GetStar2Message = Make("GetStar2Message", windowObject, false);
        window.PlayerDamageMessage = Make("PlayerDamageMessage", windowObject, false);
        window.PlayerDeadMessage = Make("PlayerDeadMessage", windowObject, false);
        window.EasyModeOnMessage = Make("EasyModeOnMessage", windowObject, false);
        window.StreamTextFilter1 = Make("StreamTextFilter1", windowObject, false);
        window.StreamTextFilter2 = Make("StreamTextFilter2", windowObject, false);

        GameObject map = Make("Map");
        map.AddComponent<SpriteRenderer>();
        MapCreate mapCreate = map.AddComponent<MapCreate>();
        // SpriteLoad sits on the same Map object and is passed in as SpriteData.
        mapCreate.SpriteData = map.AddComponent<SpriteLoad>();
        mapCreate.StageLayer = "Object";

        // This is a root-level button: the click sound plays first, then
        // StageReCreate.ReCreateStart, whose StageObject is the Stage built above.
        StageReCreate reCreate = MakeButton("ReCreateButton", null, true).AddComponent<StageReCreate>();
        reCreate.StageObject = stageObject;
        reCreate.GetComponent<Button>().onClick.AddListener(reCreate.ReCreateStart);
    }
}
