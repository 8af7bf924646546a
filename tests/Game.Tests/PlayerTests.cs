/*
 * Checks player movement, camera, lean, crouch, pause, scanning, xp and respawn. Tests press or
 * hold keys and move the mouse through World and EngineHost, then read the transform, non-public
 * fields through World.Field, and HUD objects. Hold and Release keep a key down across the frames
 * that run in between. Most position checks compare to one decimal place after a fixed number of
 * frames, so changes to speeds or frame timing shift them.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    static PlayerMovment Pm { get { return World.Player.GetComponent<PlayerMovment>(); } }
    static Transform Pivot { get { return World.Find("HeadPivot").transform; } }
    static float Fov { get { return World.Get<Camera>("Camera").fieldOfView; } }

    [Fact]
    public void MoveSprintJumpAndTeleportKeys()
    {
        World.NewGame();
        // Ten frames of W reach z 1.0 and ten of D reach x 1.0, which is 0.1 per frame for a walk.
        World.Key(KeyCode.W, 10);
        Assert.Equal(1.0f, World.Player.transform.position.z, 1);
        World.Key(KeyCode.D, 10);
        Assert.Equal(1.0f, World.Player.transform.position.x, 1);
        EngineHost.Hold(KeyCode.LeftShift);
        // With shift held, ten frames add 1.8 to 2.0 along z, about twice the walk. The field of
        // view widens past 80, then falls below 76 within 50 frames.
        World.Key(KeyCode.W, 10);
        EngineHost.Release(KeyCode.LeftShift);
        Assert.InRange(World.Player.transform.position.z, 2.8f, 3.0f);
        Assert.True(Fov > 80);
        World.Frames(50);
        Assert.True(Fov < 76);
        // Five frames of Space lift the player above 1.2, and the following 60 frames let it land.
        World.Key(KeyCode.Space, 5);
        Assert.True(World.Player.transform.position.y > 1.2f);
        World.Frames(60);
        World.Key(KeyCode.Space, 1);
        // Home places the player at (0, 10, 0); End returns it to respawnPos.
        World.Key(KeyCode.Home);
        Assert.Equal(new Vector3(0, 10, 0), World.Player.transform.position);
        World.Key(KeyCode.End);
        Assert.Equal((Vector3)World.Field(Pm, "respawnPos"), World.Player.transform.position);
    }

    [Fact]
    public void JumpOnlyFromTheGround()
    {
        World.NewGame();
        // Starting at y 5 the player is in the air, so Space must not push it up and the vertical
        // velocity stays negative.
        World.Player.transform.position = new Vector3(0, 5, 0);
        World.Frames(1);
        World.Key(KeyCode.Space, 3);
        Assert.True(World.Player.GetComponent<Rigidbody>().velocity.y < 0);
    }

    [Fact]
    public void MouseTurnsTheBodyAndPitchesTheHeadWithinLimits()
    {
        World.NewGame();
        World.Turn(90);
        Assert.Equal(1, World.Player.transform.forward.x, 2);
        // A mouse input of 100 on the second axis for one frame pitches the head, so its forward y
        // is sqrt(1 - 0.0349^2), about 0.9994, compared to two places.
        EngineHost.Mouse(0, 100);
        World.Frames(1);
        EngineHost.Mouse(0, 0);
        Vector3 look = World.Find("Head").transform.forward;
        Assert.Equal(Mathf.Sqrt(1 - 0.0349f * 0.0349f), look.y, 2);
    }

    [Fact]
    public void LeanTiltsAndShiftsTheHeadAndSlowsThePlayer()
    {
        World.NewGame();
        EngineHost.Hold(KeyCode.Q);
        World.Frames(1);
        // Holding Q drops speed to 5/3, about 1.667.
        Assert.Equal(5f / 3, (float)World.Field(Pm, "speed"), 3);
        // Walking while the lean is held stays at a third of the speed.
        World.Key(KeyCode.W, 30);
        // Thirty frames reach z 1.0, a third of the walk: 30 * 0.1 / 3 = 1.0. The pivot must also
        // shift past -1 on x and tilt.
        Assert.Equal(1.0f, World.Player.transform.position.z, 1);
        Assert.True(Pivot.localPosition.x < -1);
        Assert.True(Pivot.localRotation.z > 0.1f);
        EngineHost.Release(KeyCode.Q);
        // After the release, 30 frames let the lean settle; ten frames of W then add the normal
        // 1.0 and the pivot returns to zero.
        World.Frames(30);
        World.Key(KeyCode.W, 10);
        Assert.Equal(2.0f, World.Player.transform.position.z, 1);
        Assert.Equal(0, Pivot.localPosition.x, 1);
        Assert.Equal(0, Pivot.localRotation.z, 1);
        World.Key(KeyCode.E);
        // E gives the same 5/3 speed as Q.
        Assert.Equal(5f / 3, (float)World.Field(Pm, "speed"), 3);
        // Walking without a lean keeps the speed set on the player.
        Scenes.FieldOf(Pm, "speedTemp").SetValue(Pm, 8f);
        World.Frames(30);
        World.Key(KeyCode.W, 10);
        // With speedTemp at 8, ten frames from 2.0 must reach z 3.6.
        Assert.Equal(3.6f, World.Player.transform.position.z, 1);
    }

    [Fact]
    public void CrouchTogglesTheColliderAndLowersTheHead()
    {
        World.NewGame();
        // Each LeftControl press toggles the crouch: height 1 with head y 0.1 when crouched,
        // height 2 with head y 0.6 when standing. 30 frames let the head settle.
        World.Key(KeyCode.LeftControl);
        World.Frames(30);
        Assert.Equal(1, World.Player.GetComponent<CapsuleCollider>().height);
        Assert.Equal(0.1f, World.Find("Head").transform.localPosition.y, 1);
        World.Key(KeyCode.LeftControl);
        World.Frames(30);
        Assert.Equal(2, World.Player.GetComponent<CapsuleCollider>().height);
        Assert.Equal(0.6f, World.Find("Head").transform.localPosition.y, 1);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        World.NewGame();
        // Escape unlocks the cursor, swaps the HUD for the pause menu and sets timeScale to 0. A
        // second press reverses this without any frame run in between.
        World.Key(KeyCode.Escape);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(World.Get<Canvas>("PauseMenu").enabled);
        Assert.False(World.Get<Canvas>("HUD").enabled);
        Assert.Equal(0, Time.timeScale);
        World.Key(KeyCode.Escape);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(World.Get<Canvas>("PauseMenu").enabled);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ScanShowsTheTargetAndHoldingInteractFillsIt()
    {
        World.NewGame();
        // A new game faces the door, so the scan text and bar show at once.
        Assert.Equal("Open Door (F)\n\nOpen the door", World.Text("ScanText"));
        Assert.True(World.Find("ScanBar").activeSelf);
        // Holding F for two frames fills the bar to 1, and the door's interaction then reads Close
        // Door.
        EngineHost.Hold(KeyCode.F);
        World.Frames(2);
        Assert.Equal(1, World.Get<progressbar>("ScanBar").current);
        EngineHost.Release(KeyCode.F);
        World.Frames(1);
        Assert.Equal("Close Door", World.Get<openDoor_interact>("Door").InteractionName);
        // Turning 20 degrees away must clear the text and hide the bar.
        World.Turn(-20);
        World.Frames(1);
        Assert.Equal("", World.Text("ScanText"));
        Assert.False(World.Find("ScanBar").activeSelf);
    }

    [Fact]
    public void KillsGiveXpAndTheLevelSetsTheBar()
    {
        World.NewGame();
        World.Get<Health>("MeleeEnemy").takeDamage(100000);
        World.Frames(1);
        Assert.Equal(15, Pm.xp);
        // Adding 4185 brings xp to 4200, which gives level 5 and an XP bar max of 500; SaveTests
        // expects level 7 on hard and 3 on easy for the same xp.
        Pm.addXP(4200 - 15);
        World.Frames(1);
        Assert.Equal(5, Pm.playerLevel);
        Assert.Equal(500, World.Get<progressbar>("XPBar").max);
    }

    [Fact]
    public void DeathReturnsToTheRespawnPointWithFullHealthAndArmor()
    {
        World.NewGame();
        // With armor at 0, 1000 damage kills the player, who must reappear at the set point with
        // 250 health and 100 armor.
        Pm.SetRespawnPos(new Vector3(2, 1, 2));
        World.Player.GetComponent<Armor>().armor = 0;
        World.Player.GetComponent<Health>().takeDamage(1000);
        Assert.Equal(new Vector3(2, 1, 2), World.Player.transform.position);
        Assert.Equal(250, World.Player.GetComponent<Health>().health);
        Assert.Equal(100, World.Player.GetComponent<Armor>().armor);
    }

    [Fact]
    public void KeyBindingsAndGroundChecks()
    {
        World.NewGame();
        EngineHost.Hold(KeyCode.W);
        World.Frames(1);
        // Forward must follow W while it is held, and Backward stays false.
        Assert.True(GameManager.Forward);
        Assert.False(GameManager.Backward);
        EngineHost.Release(KeyCode.W);
        Assert.Equal(KeyCode.Alpha1, GameManager.Slot1_data);
        Assert.Equal(KeyCode.F, GameManager.Interact_data);
        // A GameManager added after load must still answer isGround: true at (0, 1, 0) and for the
        // player, and false at (0, 3, 8) unless the mask ~0, with every layer bit set, is passed.
        GameManager manager = new GameObject("LateManager").AddComponent<GameManager>();
        World.Frames(1);
        Assert.True(manager.isGround(new Vector3(0, 1, 0)));
        Assert.False(manager.isGround(new Vector3(0, 3, 8)));
        Assert.True(manager.isGround(World.Player));
        Assert.True(manager.isGround(new Vector3(0, 3, 8), ~0));
    }
}
