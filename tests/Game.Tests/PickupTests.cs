/*
 * Checks each pickup by placing the player on it and running two frames, then checking the
 * player's stats and whether the pickup is hidden or disabled. The player is then moved away, and
 * frame counts bound when each pickup comes back.
 */
using UnityEngine;
using Xunit;

public class PickupTests
{
    static NewInv Inv { get { return World.Player.GetComponent<NewInv>(); } }

    static void Touch(string pickup)
    {
        // Moves the player onto the pickup's position and runs two frames before the caller
        // asserts.
        World.Player.transform.position = World.Find(pickup).transform.position;
        World.Frames(2);
    }

    [Fact]
    public void HealthPickupHealsHidesAndComesBack()
    {
        World.NewGame();
        World.Player.GetComponent<Health>().health = 100;
        Touch("HealthPickup");
        // 100 + 50 = 150 health, and the pickup's first child is hidden.
        Assert.Equal(150, World.Player.GetComponent<Health>().health);
        Assert.False(World.Find("HealthPickup").transform.GetChild(0).gameObject.activeSelf);
        // Away from the pickup, its progress bar must read 2 after 100 frames, and the child must
        // be visible again 60 frames later.
        World.Player.transform.position = Vector3.up;
        World.Frames(100);
        Assert.Equal(2, World.Get<progressbar>("HealthPickup").current);
        World.Frames(60);
        Assert.True(World.Find("HealthPickup").transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void HealthPickupLeavesAFullToucherAlone()
    {
        World.NewGame();
        Touch("HealthPickup");
        // A player at full health leaves pickedUp false.
        Assert.False(World.Get<pickupHealth>("HealthPickup").pickedUp);
    }

    [Fact]
    public void ArmorPickupRestoresArmorAndComesBack()
    {
        World.NewGame();
        World.Player.GetComponent<Armor>().armor = 20;
        Touch("ArmorPickup");
        // 20 + 50 = 70 armor; pickedUp must clear within 160 frames once the player has left.
        Assert.Equal(70, World.Player.GetComponent<Armor>().armor);
        Assert.True(World.Get<pickupArmor>("ArmorPickup").pickedUp);
        World.Player.transform.position = Vector3.up;
        World.Frames(160);
        Assert.False(World.Get<pickupArmor>("ArmorPickup").pickedUp);
    }

    [Fact]
    public void AmmoPickupAddsItsAmountToTheStock()
    {
        World.NewGame();
        World.Frames(150);
        Touch("AmmoPickup");
        // The 10mm stock reads 30 afterwards. The collider must stay disabled through 100 frames
        // and be enabled again after 60 more.
        Assert.Equal(30, Inv.getStoredAmmo[GameManager.ammosort.Ammo10mm]);
        Assert.False(World.Get<Collider>("AmmoPickup").enabled);
        World.Player.transform.position = Vector3.up;
        World.Frames(100);
        Assert.False(World.Get<Collider>("AmmoPickup").enabled);
        World.Frames(60);
        Assert.True(World.Get<Collider>("AmmoPickup").enabled);
    }

    [Fact]
    public void GunPickupUnlocksItsGunAndStaysHiddenOnceUnlocked()
    {
        World.NewGame();
        // The melee enemy is put on the carbine pickup first; the gun staying locked two frames
        // later shows that only the player's touch unlocks it.
        World.Find("MeleeEnemy").transform.position = World.Find("CarbinePickup").transform.position;
        World.Frames(2);
        Assert.False(Inv.unlockedList(1));
        Touch("CarbinePickup");
        Assert.True(Inv.unlockedList(1));
        Assert.False(World.Find("CarbinePickup").activeSelf);
        // With gun 3 unlocked before scene 1 loads, RiflePickup must start inactive while
        // RevolverPickup stays active.
        Inv.unlockGun(3);
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        World.Frames(2);
        Assert.False(World.Find("RiflePickup").activeSelf);
        Assert.True(World.Find("RevolverPickup").activeSelf);
    }
}
