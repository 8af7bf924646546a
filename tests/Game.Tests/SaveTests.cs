/*
 * Covers saving and loading through DataPerceptionManager and FileDataHandler, with and without
 * encryption, plus the armor damage split and the level formula. The round-trip test swaps the
 * manager's flag and handler through Scenes.Set, so both settings write to save.json, and then
 * reads the file back with a new handler.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    static DataPerceptionManager Data { get { return Object.FindObjectOfType<DataPerceptionManager>(); } }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SaveRoundTripKeepsThePlayersState(bool encrypt)
    {
        World.NewGame("Quit");
        // Both the flag and the handler are replaced, so the save follows the chosen encryption
        // setting.
        Scenes.Set(Data, "useEncryption", encrypt);
        Scenes.Set(Data, "dataHandler", new FileDataHandler(Application.persistentDataPath, "save.json", encrypt));
        NewInv inv = World.Player.GetComponent<NewInv>();
        World.Player.transform.position = new Vector3(3, 1, 4);
        World.Player.transform.rotation = Quaternion.Euler(0, 90, 0);
        World.Player.GetComponent<PlayerMovment>().addXP(300);
        inv.unlockGun(2);
        inv.addAmmo(GameManager.ammosort.Ammo762, 40);
        Data.SaveGame();
        string text = File.ReadAllText(Path.Combine(Application.persistentDataPath, "save.json"));
        // Only the plain form contains the "xp" key in the file text.
        Assert.Equal(!encrypt, text.Contains("\"xp\""));

        GameData loaded = new FileDataHandler(Application.persistentDataPath, "save.json", encrypt).Load();
        // A new game from the Quit button must load back as hard difficulty.
        Assert.Equal(GameManager.difficulty.hard, loaded.diff);
        Assert.Equal(300f, loaded.xp);
        Assert.Equal(new Vector3(3, 1, 4), loaded.playerPosition);
        // A 90 degree yaw has quaternion y = sin(45°), about 0.7071.
        Assert.Equal(0.7071f, ((Quaternion)loaded.playerRotation).y, 3);
        // Gun 0 is unlocked from the start, gun 2 was unlocked here, and gun 1 must stay locked.
        Assert.True(loaded.unlockedGuns[0] && loaded.unlockedGuns[2] && !loaded.unlockedGuns[1]);
        Assert.Equal(40, loaded.storedAmmo[GameManager.ammosort.Ammo762]);
    }

    [Fact]
    public void MissingOrCorruptFileLoadsAsNothingAndADefaultSaveIsMade()
    {
        World.Menu();
        string dir = Application.persistentDataPath;
        // Both a missing file and text that is not valid JSON load as null.
        Assert.Null(new FileDataHandler(dir, "none.json", true).Load());
        File.WriteAllText(Path.Combine(dir, "bad.json"), "{not json");
        Assert.Null(new FileDataHandler(dir, "bad.json", false).Load());

        // LoadGame over a garbage save must leave a readable default save with easy difficulty and
        // stage 1.
        File.WriteAllText(Path.Combine(dir, "save.json"), "garbage");
        Data.LoadGame();
        GameData made = new FileDataHandler(dir, "save.json", true).Load();
        Assert.Equal(GameManager.difficulty.easy, made.diff);
        Assert.Equal(1, made.stage);
    }

    [Fact]
    public void ArmorTakesPartOfTheDamage()
    {
        World.NewGame();
        Health health = World.Get<Health>("MeleeEnemy");
        health.GetComponent<Armor>().armor = 50;
        health.health = 100;
        // 20 damage with 50 armor must cost 15 health and 3 armor: 100 - 15 = 85 and 50 - 3 = 47.
        health.takeDamage(20);
        Assert.Equal(85, health.health);
        Assert.Equal(47, health.GetComponent<Armor>().armor);
    }

    [Fact]
    public void LevelFollowsXpAndDifficulty()
    {
        // The same 4200 xp must give level 7 on hard and level 3 on easy.
        Assert.Equal(7, GameManager.calculateLevel(4200, GameManager.difficulty.hard));
        Assert.Equal(3, GameManager.calculateLevel(4200, GameManager.difficulty.easy));
    }
}
