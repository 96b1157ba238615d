using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one global world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example scene the way a player does: the host's commands, then a look at the game's own state.</summary>
static class Play
{
    public const string Store = "OpenURL https://play.google.com/store/apps/details?id=com.example.snipershooter";
    public const string Developer = "OpenURL https://play.google.com/store/apps/developer?id=ExampleStudio";

    /// <summary>Standard output since the last Begin (Debug lines, OpenURL, Request, Quit).</summary>
    public static StringWriter Log;

    public static GamemodeManager GM { get { return GamemodeManager.Instance; } }
    public static PlayerManager PM { get { return PlayerManager.Instance; } }
    public static PlayerMovementController Mover { get { return PlayerMovementController.Instance; } }
    public static Camera Cam { get { return GameCameraManager.Instance.MainCamera; } }
    public static List<EnemyHandler> Enemies { get { return EnemyManager.Instance.Enemies; } }

    /// <summary>Builds the scene afresh (Scene.Build resets the engine; PlayerPrefs in memory unless a file is named), with the seed set and a few frames run.</summary>
    public static void Begin(int Seed = 7, string PrefsFile = null)
    {
        Log = new StringWriter();
        System.Console.SetOut(Log);
        Engine.PrefsFile = PrefsFile;
        Random.InitState(Seed);
        Scene.Build();
        Frames(3);
    }

    /// <summary>Runs Body with a PlayerPrefs file of its own (Begin with it to start the game again on it).</summary>
    public static void WithPrefsFile(System.Action<string> Body)
    {
        string File = Path.Combine(Path.GetTempPath(), "tests-" + System.Guid.NewGuid() + ".prefs");
        try { Body(File); }
        finally
        {
            Engine.PrefsFile = null;
            System.IO.File.Delete(File);
        }
    }

    /// <summary>One host command; gives back what it printed.</summary>
    public static string Run(string Line)
    {
        StringWriter Out = new StringWriter();
        Commands.Run(Line, Out);
        return Out.ToString();
    }

    /// <summary>A click that must reach its object.</summary>
    public static void Click(string Name)
    {
        string Said = Run("click " + Name);
        Assert.True(Said.Length == 0, "click " + Name + ": " + Said);
    }

    /// <summary>A whole NGUI tap: press, release, then the click.</summary>
    public static void Tap(string Name)
    {
        Run("press " + Name + " down");
        Run("press " + Name + " up");
        Click(Name);
    }

    /// <summary>Android's back button (Escape).</summary>
    public static void Back()
    {
        Run("key Escape down");
        Frames(1);
        Run("key Escape up");
        Frames(1);
    }

    public static void Wait(float Seconds) { Run("wait " + Seconds.ToString(CultureInfo.InvariantCulture)); }

    public static void Frames(int Count, float Seconds = 1f / 60f)
    {
        for (int i = 0; i < Count; i++) Engine.RunFrame(Seconds);
    }

    /// <summary>Long stretches of game time in frames of a third of a second (the engine's largest step).</summary>
    public static void Fast(float Seconds)
    {
        for (float T = 0; T < Seconds; T += 1f / 3f) Engine.RunFrame(1f / 3f);
    }

    /// <summary>Runs frames until the condition holds or the game time runs out; says whether it held.</summary>
    public static bool Until(System.Func<bool> Condition, float Seconds)
    {
        for (float T = 0; T < Seconds; T += 1f / 60f)
        {
            if (Condition()) return true;
            Engine.RunFrame(1f / 60f);
        }
        return Condition();
    }

    /// <summary>The "show" line: the screen's name, then " + OVERLAY" for each open overlay.</summary>
    public static string Screen()
    {
        string First = Run("show").Split('\n')[0].Trim();
        Assert.StartsWith("screen: ", First);
        return First.Substring(8);
    }

    public static GameObject Find(string Name)
    {
        GameObject Go = GameObject.Find(Name);
        Assert.True(Go != null, "no active object " + Name);
        return Go;
    }

    public static string Label(string Name) { return Find(Name).GetComponent<UILabel>().text; }

    public static T Get<T>(string Name) where T : Component { return Find(Name).GetComponent<T>(); }

    /// <summary>From the main menu into a level of a mode, through the menus; waits until the level runs.</summary>
    public static void Enter(GamemodeManager.Modes Mode, int Level = 0)
    {
        Click("EnterModeSelection");
        if (Mode == GamemodeManager.Modes.Zombie) Click("Zombie");
        else if (Mode == GamemodeManager.Modes.Soldier && Level == 0 && GM.TotalLevelsUnlocked == 0) Click("Soldier");
        else
        {
            if (Mode == GamemodeManager.Modes.Soldier) GM.TotalLevelsUnlocked = System.Math.Max(GM.TotalLevelsUnlocked, Level);
            else GM.TotalBeachLevelsUnlocked = System.Math.Max(GM.TotalBeachLevelsUnlocked, Level);
            Click(Mode.ToString());
            Click("Level" + (Level + 1));
        }
        Started();
        Assert.Equal(Mode, GM.CurrentMode);
        Assert.Equal(Level, GM.CurrentLevel);
    }

    /// <summary>Waits through the Loading screen until the level runs (after Play, Retry or Next Level).</summary>
    public static void Started()
    {
        Assert.True(Until(() => ScreenManager.Instance.CurrentScreen == ScreenManager.Screens.Ingame && GM.isInGame, 5f), "level did not start");
        Frames(2);
    }

    /// <summary>Kills every living enemy as a hit would (EnemyHandler.KillAI, which BulletHandler calls).</summary>
    public static void KillAll()
    {
        foreach (EnemyHandler E in Enemies.ToArray()) E.KillAI();
        Frames(1);
    }

    /// <summary>Ends the level with all targets down and waits for the completion screen.</summary>
    public static void Complete()
    {
        KillAll();
        Assert.True(Until(() => Screen().StartsWith("LevelComplete"), 3f), "no LevelComplete");
    }

    /// <summary>A box of the given layer and tag at a spot (a wall, a ledge) for the rules that need one.</summary>
    public static GameObject Box(Vector3 Center, Vector3 Size, int Layer, string Tag = "Untagged")
    {
        GameObject Go = new GameObject("TestBox");
        Go.layer = Layer;
        Go.tag = Tag;
        Go.transform.position = Center;
        BoxCollider C = Go.AddComponent<BoxCollider>();
        C.size = Size;
        return Go;
    }

    /// <summary>A part of the Beach map by its layer (and tag): the ladder, the wire, the sea, the tower.</summary>
    public static BoxCollider MapPart(string Layer, string Tag = null)
    {
        return GM.MapZone2.GetComponentsInChildren<BoxCollider>().First(C => C.gameObject.layer == LayerMask.NameToLayer(Layer) && (Tag == null || C.CompareTag(Tag)));
    }

    /// <summary>The "Request URL" lines printed since Begin.</summary>
    public static string[] Requests()
    {
        return Log.ToString().Split('\n').Where(L => L.StartsWith("Request ")).Select(L => L.Trim()).ToArray();
    }

    public static bool Said(string Text) { return Log.ToString().Contains(Text); }
}
