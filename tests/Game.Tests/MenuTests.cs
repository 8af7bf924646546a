/*
 * Exercises the main menu along with saving and loading, using the same FileDataHandler on
 * save.json in the persistent data path. Tests write a GameData with chosen values, open the menu,
 * click buttons by name and compare the resulting scene, player and inventory state. Handler
 * builds a new handler with its third argument true on every access, the same setting SaveTests
 * uses for an encrypted file.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Reads the first TextMeshPro label found under the named object.
    /// </summary>
    static string Label(string button) { return World.Find(button).GetComponentInChildren<TMPro.TextMeshProUGUI>().text; }
    static string SavePath { get { return Path.Combine(Application.persistentDataPath, "save.json"); } }
    static FileDataHandler Handler { get { return new FileDataHandler(Application.persistentDataPath, "save.json", true); } }

    [Fact]
    public void MainMenuShowsTitleAndButtonsAndEscapeReturns()
    {
        World.Menu();
        Assert.Equal(Scenes.ProductName, World.Text("Title"));
        // The Play submenu relabels the same three buttons, and Escape must restore the product
        // title.
        Assert.Equal(new[] { "Play", "View High Score", "Quit" }, new[] { Label("Play"), Label("HighScore"), Label("Quit") });
        World.Click("Play");
        World.Frames(1);
        Assert.Equal("Play Game Menu", World.Text("Title"));
        Assert.Equal("New Game", Label("Play"));
        World.Key(KeyCode.Escape);
        Assert.Equal(Scenes.ProductName, World.Text("Title"));
    }

    [Fact]
    public void NewGameWritesAFreshSaveAndOpensStageOne()
    {
        World.NewGame("HighScore");
        GameData save = Handler.Load();
        // Starting a new game with the HighScore button saves medium difficulty and stage 1;
        // SaveTests shows the Quit button giving hard.
        Assert.Equal(GameManager.difficulty.medium, save.diff);
        Assert.Equal(1, save.stage);
        Assert.NotNull(World.Find("Stage1"));
        Assert.Null(World.Find("MainMenu"));
        Assert.True(World.Player.activeInHierarchy);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void LoadGameRestoresTheSavedState()
    {
        World.Menu();
        // The first constructor argument is the high score, as the raise from 10 to 50 in the
        // high-score test shows.
        GameData data = new GameData(0, GameManager.difficulty.hard);
        data.stage = 2;
        data.playerPosition = new Vector3(5, 1, 5);
        data.playerRotation = Quaternion.Euler(0, 90, 0);
        data.hp = 100;
        data.armor = 30;
        data.xp = 2000;
        data.unlockedGuns[3] = true;
        // gunListLS holds 7 then 0; its first entry is read back through World.Field.
        data.gunListLS = new[] { 7, 0 };
        data.prevKey = KeyCode.Alpha1;
        data.storedAmmo.Add(GameManager.ammosort.Ammo10mm, 31);
        data.storedAmmo.Add(GameManager.ammosort.Ammo762, 44);
        Handler.Save(data);
        // keepSave lets the following load read the data written above instead of a new save.
        World.Menu(keepSave: true);
        World.Click("Play");
        // Play and then the second button load the saved game; three frames let Stage2 appear.
        World.Click("HighScore");
        World.Frames(3);
        Assert.NotNull(World.Find("Stage2"));
        PlayerMovment pm = World.Player.GetComponent<PlayerMovment>();
        NewInv inv = World.Player.GetComponent<NewInv>();
        Assert.Equal(5, pm.transform.position.x, 1);
        // Facing is kept past the first frame, and mouse look turns on from it.
        Assert.Equal(1, pm.transform.forward.x, 2);
        World.Turn(90);
        // Turning 90 from the restored 90 degree yaw gives 180 degrees, whose forward vector is
        // -z.
        Assert.Equal(-1, pm.transform.forward.z, 2);
        Assert.Equal(100, pm.GetComponent<Health>().health);
        Assert.Equal(30, pm.GetComponent<Armor>().armor);
        Assert.Equal(2000, pm.xp);
        Assert.True(inv.unlockedList(3));
        Assert.Equal(7, ((int[])World.Field(inv, "gunListLS"))[0]);
        // The held pistol shows its saved clip, and no clip left the stock on load.
        Assert.Equal(7, inv.cGun_s.clip);
        // The stored counts must match the saved 31 and 44 exactly.
        Assert.Equal(31, inv.getStoredAmmo[GameManager.ammosort.Ammo10mm]);
        Assert.Equal(44, inv.getStoredAmmo[GameManager.ammosort.Ammo762]);
    }

    [Fact]
    public void HighScoreIsRaisedToTheSavedXpAndBackReturns()
    {
        World.Menu();
        GameData data = new GameData(10, GameManager.difficulty.easy);
        data.xp = 50;
        Handler.Save(data);
        World.Click("HighScore");
        World.Frames(1);
        Assert.Equal("High Score", World.Text("Title"));
        // The button label shows 50, and the file's highscore is raised from 10 to 50.
        Assert.Equal("50", Label("Play"));
        Assert.Equal(50, Handler.Load().highscore);
        // On the high-score screen the Quit button acts as Back.
        World.Click("Quit");
        World.Frames(1);
        Assert.Equal(Scenes.ProductName, World.Text("Title"));
    }

    [Fact]
    public void QuitShowsQuittingEndsAndSaves()
    {
        World.Menu();
        // The save is deleted first, so finding it afterwards shows that quitting wrote it.
        File.Delete(SavePath);
        World.Click("Quit");
        World.Frames(1);
        Assert.Equal("Quitting", World.Text("Title"));
        Assert.True(EngineHost.Quitting);
        Assert.True(File.Exists(SavePath));
    }

    [Fact]
    public void CheckpointSetsTheRespawnPointAndSaves()
    {
        World.NewGame();
        // Holding W for 25 steps reaches a checkpoint that sets respawnPos to (0, 1, 2) and saves
        // that same point.
        World.Key(KeyCode.W, 25);
        Vector3 respawn = (Vector3)World.Field(World.Player.GetComponent<PlayerMovment>(), "respawnPos");
        Assert.Equal(new Vector3(0, 1, 2), respawn);
        Assert.Equal(respawn, Handler.Load().lastRespawnPos);
    }

    [Fact]
    public void OnePersistentRigSurvivesSceneLoads()
    {
        World.NewGame();
        // After reloading scene 0, exactly one indestructable and one DataPerceptionManager must
        // remain, and the rig must be the same object as before.
        GameObject rig = World.Find("Persistent");
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        World.Frames(3);
        Assert.Single(Object.FindObjectsOfType<indestructable>());
        Assert.Same(rig, Object.FindObjectOfType<indestructable>().gameObject);
        Assert.Single(Object.FindObjectsOfType<DataPerceptionManager>());
        Assert.NotNull(World.Find("HUD"));
    }
}
