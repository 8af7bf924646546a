/*
 * Checks the interactables in the start scene. Each test turns the player to a fixed yaw from a
 * new game, uses F, and then checks scan text, transforms or interactable state. Facing always
 * starts a new game first, so every test begins from the same position, and the yaw decides which
 * object is in front.
 */
using UnityEngine;
using Xunit;

public class InteractTests
{
    static void Use()
    {
        // Passes a count of 2 with F to World.Key, then runs one more frame so the interaction's
        // result is in place before the caller asserts.
        World.Key(KeyCode.F, 2);
        World.Frames(1);
    }

    static void Facing(float yaw)
    {
        World.NewGame();
        World.Turn(yaw);
        World.Frames(1);
    }

    [Fact]
    public void DoorOpensToNinetyDegreesAndCloses()
    {
        Facing(0);
        Transform leaf = World.Find("DoorLeaf").transform;
        Use();
        World.Frames(30);
        // Thirty frames let the door leaf swing 90 degrees from identity, after which the prompt
        // offers closing it.
        Assert.Equal(90, Quaternion.Angle(Quaternion.identity, leaf.rotation), 0);
        Assert.Equal("Close Door (F)\n\nClose the door", World.Text("ScanText"));
        Use();
        World.Frames(30);
        Assert.Equal(0, Quaternion.Angle(Quaternion.identity, leaf.rotation), 0);
        // After the second use and 30 frames, the leaf is back at 0 degrees and the interaction
        // name reads Open Door again.
        Assert.Equal("Open Door", World.Get<openDoor_interact>("Door").InteractionName);
    }

    [Fact]
    public void TeleporterMovesThePlayer()
    {
        Facing(-90);
        Use();
        // At yaw -90 the teleporter is in front, and using it places the player at exactly (-20,
        // 1, -14).
        Assert.Equal(new Vector3(-20, 1, -14), World.Player.transform.position);
    }

    [Fact]
    public void LevelChangeLoadsItsStageAndTheEndScreenReturnsToTheMenu()
    {
        Facing(-135);
        // Using the level change loads Stage2 within two frames, sets stageLevel to 2 and fills
        // the end text with the win summary.
        Use();
        World.Frames(2);
        Assert.NotNull(World.Find("Stage2"));
        Assert.Equal(2, World.Player.GetComponent<PlayerMovment>().stageLevel);
        string end = World.Get<textstuff>("EndText").GetComponent<TMPro.TextMeshProUGUI>().text;
        Assert.StartsWith("You Win!\nPlayer Level: 1\nTotal XP: 0\n Difficulty: 2", end);
        // Turning a further -90 and using again must return to MainMenu with PlayerRig inactive.
        World.Turn(-90);
        Use();
        World.Frames(2);
        Assert.NotNull(World.Find("MainMenu"));
        Assert.False(World.Find("PlayerRig").activeSelf);
    }

    [Fact]
    public void PatrolCommandHandsOutItsPointsAndTurnsPatrolsHostile()
    {
        Facing(135);
        EnemyBase_extenshion melee = World.Get<EnemyBase_extenshion>("MeleeEnemy");
        // The command's targets must already equal the melee enemy's patrol targets. Using it
        // makes the enemy hostile and leaves the command non-interactable.
        Assert.Equal(World.Get<EnemyPatrolCommand_interactable>("PatrolCommand").targets, melee.GetComponent<patrol_extenshion>().targets);
        Assert.False(melee.getHostile);
        Use();
        Assert.True(melee.getHostile);
        Assert.False(World.Get<EnemyPatrolCommand_interactable>("PatrolCommand").isInteractable);
    }

    [Fact]
    public void GateChangesOnceItsTargetIsGone()
    {
        Facing(180);
        // The gate's text must change two frames after the guard is killed.
        Assert.Equal("Locked Gate\n\nDefeat the guard to open it", World.Text("ScanText"));
        World.Get<Health>("MeleeEnemy").takeDamage(100000);
        World.Frames(2);
        Assert.Equal("Open Gate (F)\n\nThe guard is gone", World.Text("ScanText"));
    }

    [Fact]
    public void SignTextChangesWhileHoldingItsGun()
    {
        Facing(-45);
        Assert.Equal("Sign (F)\n\nFind a gun", World.Text("ScanText"));
        // Alpha1 selects the pistol and changes the sign text. Unlocking gun 6 and pressing Alpha4
        // must bring back the default text, so the message follows the held gun.
        World.Key(KeyCode.Alpha1);
        World.Frames(2);
        Assert.Equal("Sign (F)\n\nNice pistol", World.Text("ScanText"));
        World.Player.GetComponent<NewInv>().unlockGun(6);
        World.Key(KeyCode.Alpha4);
        World.Frames(2);
        Assert.Equal("Sign (F)\n\nFind a gun", World.Text("ScanText"));
    }
}
