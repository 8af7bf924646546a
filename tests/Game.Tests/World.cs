// The tests' one shared helper: builds play/'s scenes on the engine stand-in, clicks, holds keys,
// runs frames and finds objects.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
    /// <summary>A fresh engine, save folder and menu, as the program starts.</summary>
    public static void Menu(bool keepSave = false)
    {
        EngineHost.Reset();
        Random.InitState(7);
        if (!keepSave) Application.persistentDataPath = Directory.CreateTempSubdirectory("game").FullName;
        Scenes.Register();
        EngineHost.LoadScene(0);
        Frames(2);
    }

    /// <summary>Play, New Game, then a difficulty button ("Play" easy, "HighScore" normal, "Quit" hard).</summary>
    public static void NewGame(string difficulty = "HighScore")
    {
        Menu();
        Click("Play");
        Click("Play");
        Click(difficulty);
        Frames(50);
    }

    public static void Click(string button)
    {
        Assert.True(EngineHost.Click(button), button);
        EngineHost.Frame();
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++) EngineHost.Frame();
    }

    public static void Key(KeyCode key, int frames = 1)
    {
        EngineHost.Hold(key);
        Frames(frames);
        EngineHost.Release(key);
    }

    /// <summary>Turns the player by the given yaw through the mouse.</summary>
    public static void Turn(float degrees)
    {
        EngineHost.Mouse(degrees / Find("Player").GetComponent<PlayerMovment>().sensitivity, 0);
        EngineHost.Frame();
        EngineHost.Mouse(0, 0);
    }

    public static GameObject Find(string name) { return Scenes.Find(name); }

    public static T Get<T>(string name) { return Find(name).GetComponentInChildren<T>(); }

    public static GameObject Player { get { return GameObject.Find("Player"); } }

    public static string Text(string name) { return Get<TMPro.TextMeshProUGUI>(name).text; }

    public static object Field(object target, string field) { return Scenes.FieldOf(target, field).GetValue(target); }
}
