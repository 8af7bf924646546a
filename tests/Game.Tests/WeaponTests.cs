/*
 * Tests for the player's weapon inventory, driven through the shared World helper with real key
 * presses and frame steps. Each test starts a new game, unlocks gunList entries by index, selects
 * a slot key and then checks the ammo text, the held gun's clip, spawned projectiles, cameras,
 * animator flags or enemy health. The last two tests load scene 2 and exercise the older
 * InvManager inventory in the same way.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests
{
    /// <summary>
    /// Looked up again on every access, so it always reads the current player's inventory after
    /// World.NewGame rebuilds the scene.
    /// </summary>
    static NewInv Inv { get { return World.Player.GetComponent<NewInv>(); } }
    static string Ammo { get { return World.Text("AmmoText"); } }
    /// <summary>
    /// Counts every live Transform with this exact name, which is how the tests count spawned
    /// bullets and rockets.
    /// </summary>
    static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }

    /// <summary>A new game on Normal with these gunList entries unlocked, holding the given slot.</summary>
    static void Holding(KeyCode slot, params int[] unlocked)
    {
        // Starts a fresh Normal game each time, so unlocks and clip counts from an earlier test
        // never carry over.
        World.NewGame();
        foreach (int i in unlocked) Inv.unlockGun(i);
        World.Key(slot);
        // Eight frames pass after the slot press before the test acts on the held weapon.
        World.Frames(8);
    }

    [Fact]
    public void SlotKeysEquipAndStepThroughUnlockedGuns()
    {
        Holding(KeyCode.Alpha1, 2);
        // With index 2 unlocked, the first Alpha1 press holds the 10mm gun with a full 12-round
        // clip.
        Assert.Equal("12 / 12\n1 / 10mm", Ammo);
        // A second press of the same slot steps to the next unlocked gun in it, here the 6-round
        // .45 ACP gun.
        World.Key(KeyCode.Alpha1);
        World.Frames(2);
        Assert.Equal("6 / 6\n1 / .45 ACP", Ammo);
        World.Key(KeyCode.Alpha4);
        World.Frames(2);
        // Slot 4 shows "No Data" until index 6 is unlocked, and then the same key shows the melee
        // weapon.
        Assert.Equal("No Data / No Data", Ammo);
        Inv.unlockGun(6);
        World.Key(KeyCode.Alpha4);
        World.Frames(2);
        Assert.Equal("Melee", Ammo);
    }

    [Fact]
    public void LockedGunsAreSkippedInTheirSlot()
    {
        Holding(KeyCode.Alpha1);
        World.Key(KeyCode.Alpha1);
        World.Frames(2);
        // With nothing unlocked, pressing Alpha1 again stays on guns[0].
        Assert.Same(Scenes.guns[0], Inv.cGun);
    }

    [Fact]
    public void HoldingFireShootsWithACooldownAndEmptiesTheClip()
    {
        Holding(KeyCode.Alpha1);
        World.Key(KeyCode.Mouse0);
        // The first held frame spawns one bullet.
        Assert.Equal(1, Count("PlayerBullet(Clone)"));
        World.Key(KeyCode.Mouse0, 29);
        // Over 30 held frames the clip falls from 12 to 7, so the cooldown lets only five shots
        // fire.
        Assert.Equal(7, Inv.cGun_s.clip);
        Assert.True((float)World.Field(Inv.cGun_s, "accuracy") > 0.5f);
    }

    [Fact]
    public void SingleFireNoAmmoAndAltFireGuns()
    {
        // Unlocking indices 2, 4 and 5 and pressing slot 3 holds the staff. Ten frames of fire
        // spawn no PlayerBullet.
        Holding(KeyCode.Alpha3, 2, 4, 5);
        World.Key(KeyCode.Mouse0, 10);
        Assert.Equal("Staff(Clone)", Inv.cGun_go.name);
        Assert.Equal(0, Count("PlayerBullet(Clone)"));

        World.Key(KeyCode.Alpha1);
        World.Frames(2);
        World.Key(KeyCode.Alpha1);
        World.Frames(8);
        // Two Alpha1 presses reach the second pistol. Thirty held frames take its clip from 6 to
        // 5, one shot per press.
        World.Key(KeyCode.Mouse0, 30);
        Assert.Equal(5, Inv.cGun_s.clip);

        World.Key(KeyCode.Alpha2);
        World.Frames(8);
        // Alt-fire on the slot 2 launcher spawns one rocket over two held frames.
        World.Key(KeyCode.Mouse1, 2);
        Assert.Equal("Launcher(Clone)", Inv.cGun_go.name);
        Assert.Equal(1, Count("Rocket(Clone)"));
    }

    [Fact]
    public void AimingHidesTheCrosshairAndAScopeSwapsCameras()
    {
        Holding(KeyCode.Alpha1, 3);
        EngineHost.Hold(KeyCode.Mouse1);
        World.Frames(2);
        // While Mouse1 is held, the crosshair shrinks to zero size.
        Assert.Equal(Vector2.zero, World.Get<UnityEngine.UI.Image>("Crosshair").rectTransform.sizeDelta);
        EngineHost.Release(KeyCode.Mouse1);
        World.Key(KeyCode.Alpha3);
        World.Frames(2);
        EngineHost.Hold(KeyCode.Mouse1);
        World.Frames(2);
        // The gun in slot 3 with index 3 unlocked scopes in: the main camera turns off, the Scope
        // camera turns on and sensitivity drops to 0.5.
        Assert.False(World.Get<Camera>("Camera").enabled);
        Assert.True(World.Get<Camera>("Scope").enabled);
        Assert.Equal(0.5f, World.Player.GetComponent<PlayerMovment>().sensitivity);
        EngineHost.Release(KeyCode.Mouse1);
        World.Frames(2);
        Assert.True(World.Get<Camera>("Camera").enabled);
        Assert.False(World.Get<Camera>("Scope").enabled);
        // Releasing Mouse1 restores the cameras, a sensitivity of 5 and the 20 x 20 crosshair.
        Assert.Equal(5f, World.Player.GetComponent<PlayerMovment>().sensitivity);
        Assert.Equal(new Vector2(20, 20), World.Get<UnityEngine.UI.Image>("Crosshair").rectTransform.sizeDelta);
    }

    [Fact]
    public void ReloadMovesStockIntoTheClipAndMovesTheHand()
    {
        Holding(KeyCode.Alpha1);
        Inv.getStoredAmmo[GameManager.ammosort.Ammo10mm] = 20;
        World.Key(KeyCode.Mouse0, 13);
        // Thirteen frames of fire spend 3 rounds, leaving 9 of 12.
        Assert.Equal(9, Inv.cGun_s.clip);
        // One frame of R reloads, and the reloaded clip stays.
        World.Key(KeyCode.R);
        World.Frames(5);
        Assert.Equal(12, Inv.cGun_s.clip);
        // Refilling 3 rounds takes 20 stored rounds down to 17.
        Assert.Equal(17, Inv.getStoredAmmo[GameManager.ammosort.Ammo10mm]);
        World.Key(KeyCode.R, 10);
        Vector3 hand = World.Find("Hand").transform.position;
        // While R is held, the hand sits nearer the ReloadPose marker than the SidePose marker.
        Assert.True(Vector3.Distance(hand, World.Find("ReloadPose").transform.position) < Vector3.Distance(hand, World.Find("SidePose").transform.position));
        Inv.cGun_s.clip = 0;
        World.Frames(1);
        // A clip set to 0 is back at 12 after one frame without R being pressed.
        Assert.Equal(12, Inv.cGun_s.clip);
    }

    [Fact]
    public void ReloadWithLessStockThanAClipMovesWhatFits()
    {
        Holding(KeyCode.Alpha1);
        Inv.cGun_s.clip_max = 10;
        World.Frames(1);
        Inv.cGun_s.clip = 3;
        Inv.getStoredAmmo[GameManager.ammosort.Ammo10mm] = 5;
        Inv.reloadFunc();
        // Calling reloadFunc directly with clip 3 of 10 and 5 stored moves all 5, giving 8 and 0.
        Assert.Equal(8, Inv.cGun_s.clip);
        Assert.Equal(0, Inv.getStoredAmmo[GameManager.ammosort.Ammo10mm]);
        Inv.cGun_s.clip = 5;
        Inv.getStoredAmmo[GameManager.ammosort.Ammo10mm] = 8;
        Inv.reloadFunc();
        // With clip 5 and 8 stored, only the 5 missing rounds move, giving 10 and leaving 3.
        Assert.Equal(10, Inv.cGun_s.clip);
        Assert.Equal(3, Inv.getStoredAmmo[GameManager.ammosort.Ammo10mm]);
    }

    [Fact]
    public void EachGunKeepsItsClipAcrossSwitches()
    {
        Holding(KeyCode.Alpha1);
        World.Key(KeyCode.Mouse0, 14);
        World.Key(KeyCode.Alpha4);
        World.Frames(2);
        World.Key(KeyCode.Alpha1);
        World.Frames(3);
        // The 9 rounds left after 14 frames of fire are still there after switching to slot 4 and
        // back.
        Assert.Equal(9, Inv.cGun_s.clip);
    }

    [Fact]
    public void MeleeSwingsBlocksAndHitsOncePerAttackSpeed()
    {
        Holding(KeyCode.Alpha4, 6);
        Animator animator = Inv.cGun_go.GetComponent<Animator>();
        Health enemy = World.Get<Health>("MeleeEnemy");
        World.Get<UnityEngine.AI.NavMeshAgent>("MeleeEnemy").isStopped = true;
        // The enemy is stopped and placed 1.5 units ahead of the player, inside swing range.
        World.Find("MeleeEnemy").transform.position = World.Player.transform.position + new Vector3(0, 0, 1.5f);
        World.Frames(2);
        World.Key(KeyCode.Mouse0);
        Assert.True(animator.GetBool("Swinging"));
        World.Frames(1);
        // Swinging is true on the frame of the press and false on the next frame.
        Assert.False(animator.GetBool("Swinging"));
        Assert.Equal(180, enemy.health);
        World.Key(KeyCode.Mouse0);
        World.Frames(1);
        // A second swing one frame later does no damage. After 50 more frames a swing lands and
        // takes health from 180 to 159.
        Assert.Equal(180, enemy.health);
        World.Frames(50);
        World.Key(KeyCode.Mouse0);
        World.Frames(1);
        Assert.Equal(159, enemy.health);
        World.Key(KeyCode.Mouse1);
        // Alt-fire on the melee weapon sets Blocking.
        Assert.True(animator.GetBool("Blocking"));
    }

    [Fact]
    public void TheStaffHealsHealthAndArmor()
    {
        Holding(KeyCode.Alpha3, 5);
        World.Player.GetComponent<Health>().health = 100;
        World.Player.GetComponent<Armor>().armor = 50;
        World.Key(KeyCode.Mouse0);
        // Primary fire on the staff adds 10 health, and alt-fire adds 10 armor.
        Assert.Equal(110, World.Player.GetComponent<Health>().health);
        World.Key(KeyCode.Mouse1);
        Assert.Equal(60, World.Player.GetComponent<Armor>().armor);
    }

    [Fact]
    public void TheHeldWeaponsArmPosesDriveTheIkTargets()
    {
        Holding(KeyCode.Alpha1);
        World.Frames(1);
        Transform gun = Inv.cGun_go.transform;
        Assert.Equal(gun.GetChild(0).position, World.Find("LarmIK").transform.position);
        // Child 0 of the held gun drives the left-arm IK target, and child 3 drives the right-arm
        // guide.
        Assert.Equal(gun.GetChild(3).position, World.Find("RarmIKGuide").transform.position);
    }

    static InvManager Legacy()
    {
        World.NewGame();
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
        // Sixty frames let scene 2 finish loading before LegacyBody is looked up.
        World.Frames(60);
        return World.Get<InvManager>("LegacyBody");
    }

    [Fact]
    public void LegacyInventoryPicksUpAimsAndReloads()
    {
        InvManager legacy = Legacy();
        // The legacy body already holds the pistol picked up from the floor, with 100 rounds
        // stored.
        Assert.Equal("FloorPistol", legacy.gun_go.name);
        Assert.Equal("12 / 12\n100", World.Text("LegacyAmmo"));
        World.Key(KeyCode.Mouse1);
        Assert.Equal(Vector2.zero, World.Get<UnityEngine.UI.Image>("LegacyCrosshair").rectTransform.sizeDelta);
        World.Key(KeyCode.Mouse0, 13);
        Assert.Equal(9, legacy.gun_go.clip);
        World.Key(KeyCode.R);
        Assert.Equal(12, legacy.gun_go.clip);
        // Reloading 3 rounds takes stored ammo from 100 to 97.
        Assert.Equal(97, legacy.stored_ammo);
        // With less stored than the clip misses, the reload moves what is stored.
        legacy.stored_ammo = 1;
        World.Key(KeyCode.Mouse0, 13);
        World.Key(KeyCode.R);
        Assert.Equal(11, legacy.gun_go.clip);
        Assert.Equal(0, legacy.stored_ammo);
    }

    [Fact]
    public void LegacyInventorySlotKeysEquipFromTheTypeLists()
    {
        InvManager legacy = Legacy();
        World.Key(KeyCode.Alpha1);
        World.Frames(1);
        gunScript pistol = legacy.gun_go;
        Assert.Equal("Pistol(Clone)", pistol.name);
        Assert.Equal("12 / 12\n100", World.Text("LegacyAmmo"));
        World.Key(KeyCode.Alpha3);
        World.Frames(1);
        Assert.Equal("Rifle(Clone)", legacy.gun_go.name);
        // Switching to the rifle hides the pistol's renderer instead of destroying it.
        Assert.False(pistol.GetComponent<Renderer>().enabled);
        World.Key(KeyCode.Alpha2);
        // The slot 2 carbine is equipped on the key press itself, before any frame runs.
        Assert.Equal("Carbine(Clone)", legacy.gun_go.name);
        World.Frames(1);
        World.Key(KeyCode.Alpha2);
        World.Key(KeyCode.Alpha1);
        // Pressing Alpha2 and then Alpha1 with no frame between them ends on the pistol.
        Assert.Equal("Pistol(Clone)", legacy.gun_go.name);
    }
}
