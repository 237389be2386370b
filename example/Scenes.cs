/*
 * Builds the game's four scenes in code for Engine.Load, which clears the hierarchy and calls the
 * builder at the scene's index. Each builder makes objects through Make and fills the scripts'
 * public fields directly, so every object a script uses exists before its first Start. The
 * gameplay builder also lays out nine chapter trigger groups and the fixed world positions the
 * tests check.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// The game's four scenes in build order, made in code with the objects and fields their scripts
/// use. Art and sounds are blank placeholders with names.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The index in this array is the build index: 0 splash, 1 menu, 2 level selection, 3 gameplay.
    /// </summary>
    public static void Register() => Engine.scenes = new Action[] { SplashScene, MenuScene, SelectionScene, GameplayScene };

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var obj = new GameObject(name);
        // A new GameObject starts as a root, and SetParent(null) removes and re-adds it there, so
        // it stays a root. An inactive object gets no Start or Update until it and its parents are
        // active.
        obj.transform.SetParent(parent);
        obj.SetActive(active);
        return obj;
    }

    static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component, new() =>
        Make(name, parent, active).AddComponent<T>();

    static void SplashScene()
    {
        var splash = Make<Splash>("Splash");
        splash.splash = splash.gameObject.AddComponent<Image>();
    }

    static void MenuScene()
    {
        var menu = Make<MainMenu>("MainMenu");
        menu.BGMusic = Make<AudioSource>("BGMusic", menu.transform);
        menu.buttontap = Make<AudioSource>("ButtonTap", menu.transform);
        menu.SettingsPannel = Make("SettingsPanel", menu.transform, false);
        menu.MusicSlider = Make<Slider>("MusicSlider", menu.SettingsPannel.transform);
        // Sliders start at full, 1, instead of the field's default 0.
        menu.MusicSlider.value = 1;
        menu.SoundSlider = Make<Slider>("SoundSlider", menu.SettingsPannel.transform);
        menu.SoundSlider.value = 1;
        menu.ExitPanel = Make("ExitPanel", menu.transform, false);
        menu.LoadingImage = Make("LoadingImage", menu.transform, false);
        Make<PPolicy>("PrivacyPolicy", menu.transform);
    }

    static void SelectionScene()
    {
        var selection = Make<LevelSelection>("LevelSelection");
        selection.btnTap = Make<AudioSource>("ButtonTap", selection.transform);
        selection.Loading = Make("Loading", selection.transform, false);
        // Level 1 is always open, so its lock is hidden from the start.
        selection.Locks = Enumerable.Range(1, 9)
            .Select(n => Make("Lock" + n, Make("Level" + n, selection.transform).transform, n > 1)).ToArray();
    }

    static void GameplayScene()
    {
        var player = Make<Player>("Player");
        player.gameObject.AddComponent<Animator>();
        player.gameObject.AddComponent<Collider>();
        // These hidden children exist for chapters 4, 6, 7 and 8 only. The tests find level4 and
        // level6 under the player and expect them shown once the gift is carried.
        foreach (var n in new[] { 4, 6, 7, 8 })
            Make("level" + n, player.transform, false);
        // The tests expect chapter n to use index n - 1: chapter 4 gives the player (300, 0, 0)
        // and the friend, two units further along x, (302, 0, 0).
        player.PlayerPositions = Enumerable.Range(0, 9).Select(i => new Vector3(i * 100, 0, 0)).ToArray();
        player.BoyPositions = player.PlayerPositions.Select(p => p with { x = p.x + 2 }).ToArray();
        player.ButtonImages = Enumerable.Range(0, 4).Select(i => new Sprite { name = "ButtonImage" + i }).ToArray();
        player.PlayerTextures = Enumerable.Range(0, 4).Select(i => new Texture { name = "PlayerTexture" + i }).ToArray();
        player.playerMat = new Material { name = "PlayerMaterial" };

        player.CarObj = Make<Car>("Car").gameObject;
        player.CarObj.AddComponent<Rigidbody>();
        player.CarObj.AddComponent<Collider>();
        player.Boy = Make<NavMeshAgent>("Boy").gameObject;
        player.boyAnimator = player.Boy.AddComponent<Animator>();
        Make("BoyItem", player.Boy.transform, false);
        player.Arrow = Make("Arrow");
        // Targets[i] is the group for chapter i + 1, as Range(1, 9) yields 1 through 9.
        player.Targets = Enumerable.Range(1, 9).Select(Chapter).ToArray();

        player.JoyStick = Make("JoyStick");
        player.RccButtons = Make("RccButtons", null, false);
        player.RCCCam = Make("RCCCam", null, false);
        player.PlayerCam = Make("PlayerCam");
        var miniMap = Make<MapCanvasController>("MiniMap");
        // The minimap starts on the player, and the tests expect it on the car in chapters that
        // start driving and back on the player afterward.
        miniMap.playerTransform = player.transform;
        player.MiniMap = miniMap.gameObject;
        player.Hearts = Make("Hearts", null, false);
        player.FillImage = Make<Image>("FillImage", null, false).gameObject;
        player.WorkButton = Make<MyButton>("WorkButton").gameObject;
        player.WorkButton.AddComponent<Image>();
        player.LevelCompletePanel = Make("LevelCompletePanel", null, false);
        player.LevelFailPanel = Make("LevelFailPanel", null, false);
        player.PausePanel = Make("PausePanel", null, false);
        player.Tutorial = Make("Tutorial", null, false);
        player.TimeText = Make<Text>("TimeText");
        player.ClockFill = Make<Image>("ClockFill");
        player.typer = Make<TextTyper>("Instruction");
        player.typer.PlaceHolder = player.typer.gameObject.AddComponent<Text>();
        player.hornSound = Make<AudioSource>("Horn");

        var spots = Enumerable.Range(1, 3).Select(i => Make("Spot" + i)).ToArray();
        for (var i = 0; i < spots.Length; i++)
        {
            // Spots land at (-20, 0, -40), (0, 0, -20) and (20, 0, -40): x steps by 20 from -20,
            // and z alternates with i % 2.
            spots[i].transform.position = new Vector3(i * 20 - 20, 0, i % 2 * 20 - 40);
            var walker = Make<Extras>("Walker" + (i + 1));
            walker.gameObject.AddComponent<NavMeshAgent>();
            walker.targets = spots;
        }
        var boy = Make<BoysWalking>("WalkingBoy");
        boy.gameObject.AddComponent<NavMeshAgent>();
        boy.destination = Make("WalkingBoyDestination");
        boy.destination.transform.position = new Vector3(10, 0, -10);
        boy.isReadyToWalk = true;
    }

    /// <summary>A chapter's triggers, then one last child that is no trigger.</summary>
    static GameObject Chapter(int number)
    {
        var group = Make("Chapter" + number);
        // Chapters 4 and 7 get three triggers (a, b, c), and the rest get two.
        foreach (var letter in number is 4 or 7 ? "abc" : "ab")
        {
            var trigger = Make<AnimNames>("Work" + number + letter, group.transform);
            trigger.p = "IsWorking" + number + letter;
            // Each trigger is tagged Work and given a Collider so touch commands can hand it over.
            trigger.gameObject.tag = "Work";
            trigger.gameObject.AddComponent<Collider>();
            // Triggers sit at the chapter's x, 100 per chapter from 0, and 10 apart in z, so
            // Work4b is at (300, 0, 20).
            trigger.transform.position = new Vector3((number - 1) * 100, 0, (letter - 'a' + 1) * 10);
        }
        // This child is added last, with no script, tag or collider, so it stays the group's final
        // child.
        Make("Finish" + number, group.transform);
        return group;
    }
}
