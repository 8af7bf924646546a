/*
 * xUnit tests that drive the game through the World helpers: each starts a new game, places or
 * tunes objects, steps frames, then checks health, armor, UI text and whether objects still exist.
 * Most shots come from Fire, which instantiates an ammo prefab and aims it through its hitPoint,
 * so no gun or input is needed. Only PlayerBulletsHurtEnemies fires through the player's gun, with
 * keys and a turn. The numbers in the asserts carry the damage, cap and timing rules the game is
 * held to.
 */
using UnityEngine;
using Xunit;

public class DamageTests
{
    static Health Enemy { get { return World.Get<Health>("MeleeEnemy"); } }
    static GameObject PlayerBullet { get { return ((gunScript)Scenes.guns[0].gun).ammoType.prefab; } }

    static void Fire(GameObject prefab, Vector3 from, Vector3 at)
    {
        Object.Instantiate(prefab, from, Quaternion.identity).GetComponent<bullet>().hitPoint = at;
    }

    /// <summary>A new game with the melee enemy held still at (15, 1, 0).</summary>
    static void StillEnemy()
    {
        World.NewGame();
        // Stopping the agent keeps it on the spot that the shots below are aimed at.
        World.Get<UnityEngine.AI.NavMeshAgent>("MeleeEnemy").isStopped = true;
        World.Find("MeleeEnemy").transform.position = new Vector3(15, 1, 0);
    }

    [Fact]
    public void PlayerBulletsHurtEnemies()
    {
        StillEnemy();
        World.Player.GetComponent<NewInv>().unlockGun(0);
        World.Key(KeyCode.Alpha1);
        World.Turn(90);
        World.Frames(8);
        World.Key(KeyCode.Mouse0, 20);
        World.Frames(10);
        Assert.True(Enemy.health < 200);
    }

    [Fact]
    public void EnemyBulletsHurtThePlayerAndBulletsGoOnContactOrOutOfBand()
    {
        World.NewGame();
        Health player = World.Player.GetComponent<Health>();
        Fire(World.Get<ranged_extenshion>("RangedEnemy").ammo.prefab, new Vector3(0, 1, 4), new Vector3(0, 1, 0));
        World.Frames(10);
        // One enemy bullet costs the player 5 of 250; the player bullet fired next along the same
        // line must leave 245 untouched and be gone within 10 frames.
        Assert.Equal(245, player.health);
        Fire(PlayerBullet, new Vector3(0, 1, 4), new Vector3(0, 1, 0));
        World.Frames(10);
        Assert.Equal(245, player.health);
        Assert.Null(World.Find("PlayerBullet(Clone)"));
        // Fired upward from y 199.9 toward y 300, this bullet meets nothing, yet it must be gone
        // within three frames.
        Fire(PlayerBullet, new Vector3(0, 199.9f, 30), new Vector3(0, 300, 30));
        World.Frames(3);
        Assert.Null(World.Find("PlayerBullet(Clone)"));
    }

    [Fact]
    public void BulletsFindTheHealthOfATaggedPartsParent()
    {
        World.NewGame();
        Health owner = new GameObject("Owner").AddComponent<Health>();
        GameObject part = new GameObject("Part");
        part.transform.SetParent(owner.transform);
        part.transform.position = new Vector3(0, 1, 30);
        part.tag = "Enemy";
        part.AddComponent<BoxCollider>();
        World.Frames(1);
        Fire(PlayerBullet, new Vector3(0, 1, 27), new Vector3(0, 1, 30));
        World.Frames(10);
        // The collider and tag sit on the child, which has no Health; the assert on the parent
        // shows the damage was routed up to it.
        Assert.Equal(75, owner.health);
        Assert.Null(World.Find("PlayerBullet(Clone)"));
    }

    [Fact]
    public void ExplosiveBulletsHitDirectlyAndExplodeOnTheFloor()
    {
        StillEnemy();
        Enemy.GetComponent<Armor>().armor = 0;
        GameObject rocket = ((gunScript)Scenes.guns[4].gun).ammoType2.prefab;
        // Aimed at the floor two units short of the enemy, the rocket hurts it by blast alone, 200
        // to 180 with armor zeroed; the second, aimed straight at it, takes 30 more.
        Fire(rocket, new Vector3(13, 0.3f, 0), new Vector3(13, -1, 0));
        World.Frames(5);
        Assert.Equal(180, Enemy.health);
        Fire(rocket, new Vector3(12, 1, 0), new Vector3(15, 1, 0));
        World.Frames(5);
        Assert.Equal(150, Enemy.health);
    }

    [Fact]
    public void PoisonHitsFiveTimesASecondApartAndTheBarsFollow()
    {
        World.NewGame();
        Health player = World.Player.GetComponent<Health>();
        World.Player.GetComponent<Armor>().armor = 0;
        // The asserts space the hits: 10 on the first frame, one more 10 within the next 60
        // frames, and three more within 300, ending at 200.
        player.poison(10);
        World.Frames(1);
        Assert.Equal(240, player.health);
        World.Frames(60);
        Assert.Equal(230, player.health);
        World.Frames(300);
        Assert.Equal(200, player.health);
        Assert.Equal("Health: 200/250", World.Get<textstuff>("HealthText").text);
        Assert.Equal(200, World.Get<progressbar>("HealthBar").current);
    }

    [Fact]
    public void HealthAndArmorRules()
    {
        World.NewGame();
        Health player = World.Player.GetComponent<Health>();
        World.Player.GetComponent<Armor>().armor = 0;
        // With armor zeroed all 20 lands; heal then stops at the 250 cap and armor healing at 100.
        player.takeDamage(20);
        Assert.Equal(230, player.health);
        player.heal(100);
        Assert.Equal(250, player.health);
        World.Player.GetComponent<Armor>().heal(500);
        Assert.Equal(100, World.Player.GetComponent<Armor>().armor);

        Assert.False(World.Find("BarCanvas").activeSelf);
        World.Turn(90);
        World.Frames(1);
        Assert.True(World.Find("BarCanvas").activeSelf);
        World.Turn(-90);
        World.Frames(1);
        Assert.False(World.Find("BarCanvas").activeSelf);
    }

    [Fact]
    public void ShieldTakesBulletsOnItsArmorTurnsAndSwitchesOff()
    {
        World.NewGame();
        Armor armor = World.Get<Armor>("Fabricator");
        Transform barrier = World.Find("barrier").transform;
        Quaternion before = barrier.rotation;
        Fire(PlayerBullet, new Vector3(3, 1, 3), new Vector3(6, 1, 6));
        World.Frames(10);
        Assert.Equal(175, armor.armor);
        Assert.Equal("Shield Health: 175", World.Get<ShieldBehaviour>("Shield").InteractionDescription);
        // The bullet must both wear down the shield's armor and turn the barrier by more than 10
        // degrees; dropping armor to 50 then switches the shield off within one frame.
        Assert.True(Quaternion.Angle(before, barrier.rotation) > 10);
        armor.armor = 50;
        World.Frames(1);
        Assert.False(World.Find("Shield").activeSelf);
    }
}
