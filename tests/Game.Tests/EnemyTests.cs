/*
 * Drives enemy behaviour through the shared World helper. Each test starts a fresh game, advances
 * whole frames, moves the player or an enemy, and then checks hostility, animator bools,
 * positions, health or spawned clones. The static properties look their objects up again on every
 * read, so nothing is cached between tests. Most assertions are tied to exact frame counts, so
 * changing timing values in the game shifts what a given assertion sees.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// Fetched through World.Get with the key "MeleeEnemy" on each access; Ranged and MeleeAnimator
    /// work the same way.
    /// </summary>
    static EnemyBase_extenshion Melee { get { return World.Get<EnemyBase_extenshion>("MeleeEnemy"); } }
    static EnemyBase_extenshion Ranged { get { return World.Get<EnemyBase_extenshion>("RangedEnemy"); } }
    static Animator MeleeAnimator { get { return World.Get<Animator>("MeleeEnemy"); } }
    static PlayerMovment Pm { get { return World.Player.GetComponent<PlayerMovment>(); } }
    /// <summary>
    /// Gathers every enemy whose object is named "Enemy(Clone)", the name Unity gives instantiated
    /// copies; the summoning and factory tests count these.
    /// </summary>
    static GameObject[] Clones { get { return Object.FindObjectsOfType<EnemyBase_extenshion>().Where(e => e.name == "Enemy(Clone)").Select(e => e.gameObject).ToArray(); } }

    /// <summary>
    /// Moves the player and runs one frame, so enemy proximity checks see the new position before
    /// the caller asserts.
    /// </summary>
    static void PlayerAt(Vector3 position)
    {
        World.Player.transform.position = position;
        World.Frames(1);
    }

    [Fact]
    public void EnemiesTurnHostileNearThePlayerAndAnimateTheirWalk()
    {
        World.NewGame();
        // A new game starts the melee enemy non-hostile with its walking bool set.
        Assert.False(Melee.getHostile);
        Assert.True(MeleeAnimator.GetBool("walking"));
        Melee.TurnHostile();
        World.Frames(1);
        Assert.True(Melee.getHostile);
        Melee.TurnNonHostile();
        World.Frames(1);
        Assert.False(Melee.getHostile);
        // Five units to the enemy's -x side is close enough to turn it hostile within the single
        // frame PlayerAt runs.
        PlayerAt(Melee.transform.position + new Vector3(-5, 0, 0));
        Assert.True(Melee.getHostile);
        // Stopping the agent should swap walking for idle; two frames are allowed for the animator
        // to pick this up.
        Melee.getAgent.isStopped = true;
        World.Frames(2);
        Assert.True(MeleeAnimator.GetBool("idle"));
        Assert.False(MeleeAnimator.GetBool("walking"));
    }

    [Theory]
    [InlineData("HighScore", 200)]
    [InlineData("Play", 100)]
    public void TheCreatureLevelScalesMaximumsOnce(string difficulty, int maximum)
    {
        // Running 100 frames before the check would expose a repeated scaling: HighScore expects
        // 200 and Play expects 100, for both maximum health and maximum armor.
        World.NewGame(difficulty);
        World.Frames(100);
        Assert.Equal(maximum, World.Get<Health>("MeleeEnemy").maxHealth);
        Assert.Equal(maximum, World.Get<Armor>("MeleeEnemy").maxArmor);
    }

    [Fact]
    public void PatrolWalksItsTargetsInTurnAndWraps()
    {
        World.NewGame();
        // Samples the melee enemy's x position once per frame for 150 frames.
        float[] xs = Enumerable.Range(0, 150).Select(i => { World.Frames(1); return Melee.transform.position.x; }).ToArray();
        // atA is the first frame below 14.5; atB is the first frame at or after atA above 17.5, so
        // the enemy must reach one end and then the other.
        int atA = System.Array.FindIndex(xs, x => x < 14.5f);
        int atB = System.Array.FindIndex(xs, atA, x => x > 17.5f);
        Assert.True(atA >= 0 && atB > atA);
        // The wrap shows as a later sample falling back below 14.5 after the high end was reached.
        Assert.Contains(xs.Skip(atB), x => x < 14.5f);
    }

    [Fact]
    public void WanderWalksToRandomPointsNearby()
    {
        World.NewGame();
        Vector3 start = Ranged.transform.position;
        Assert.True(Ranged.getAgent.remainingDistance > 0);
        // 20 * sqrt(2), about 28.3, is the diagonal of a 20 by 20 square, so the wander target
        // must lie within that distance.
        Assert.InRange(Ranged.getAgent.remainingDistance, 0.5f, 20 * Mathf.Sqrt(2));
        World.Frames(20);
        Assert.NotEqual(start, Ranged.transform.position);
    }

    [Fact]
    public void MeleeEnemiesChaseAndHitEveryAttackSpeed()
    {
        World.NewGame();
        Health player = World.Player.GetComponent<Health>();
        // The player stands 1.5 units from the melee enemy. Health is expected to stay at 250 for
        // 90 frames, read 240 after 20 more and 229 after 100 more, so one hit lands in each of
        // the later windows.
        PlayerAt(Melee.transform.position + new Vector3(-1.5f, 0, 0));
        World.Frames(90);
        Assert.Equal(250, player.health);
        World.Frames(20);
        Assert.Equal(240, player.health);
        World.Frames(100);
        Assert.Equal(229, player.health);
        // Escape pauses the game, so 200 further frames must leave health at 229.
        World.Key(KeyCode.Escape);
        World.Frames(200);
        Assert.Equal(229, player.health);
    }

    [Fact]
    public void RangedEnemiesShootFromAfarAndBackOffWhenClose()
    {
        World.NewGame();
        // The ranged enemy is 10 units along +z from the player. Within 10 frames it must have
        // shot, turned to face -z toward the player, and sent its bullet along -z.
        PlayerAt(new Vector3(30, 1, 30));
        Ranged.transform.position = new Vector3(30, 1, 40);
        World.Frames(10);
        Assert.True(World.Player.GetComponent<Health>().health < 250);
        Assert.Equal(-1, Ranged.transform.forward.z, 1);
        Assert.Equal(-1, World.Find("EnemyBullet(Clone)").transform.forward.z, 1);
        // Placed 0.1 units away, it should back off to between 0.2 and 0.5 units within 20 frames.
        Ranged.transform.position = new Vector3(30, 1, 30.1f);
        World.Frames(20);
        Assert.InRange(Vector3.Distance(Ranged.transform.position, World.Player.transform.position), 0.2f, 0.5f);
        // With retreat set to null, the player left on 4 health must take no damage from 10 units
        // away over 10 frames.
        Ranged.retreat = null;
        World.Player.GetComponent<Health>().health = 4;
        Ranged.transform.position = new Vector3(30, 1, 40);
        World.Frames(10);
        Assert.Equal(4, World.Player.GetComponent<Health>().health);
    }

    [Fact]
    public void FabricatorSummonsWhileFewAreNear()
    {
        World.NewGame();
        EnemyBase_extenshion fabricator = World.Get<EnemyBase_extenshion>("Fabricator");
        // With the player 5 units from the fabricator, a clone flagged Summoned must appear within
        // 5 units of it inside 140 frames.
        PlayerAt(fabricator.transform.position + new Vector3(0, 0, 5));
        World.Frames(140);
        GameObject summoned = Clones.First(c => Vector3.Distance(c.transform.position, fabricator.transform.position) < 5);
        Assert.True(summoned.GetComponent<EnemyBase_extenshion>().Summoned);
        // Once spawnInSphear is set through Scenes.Set, exactly two clones are expected within 11
        // units of the fabricator after 130 more frames.
        Scenes.Set(fabricator.GetComponent<fabricator_extenshion>(), "spawnInSphear", true);
        World.Frames(130);
        Assert.Equal(2, Clones.Count(c => Vector3.Distance(c.transform.position, fabricator.transform.position) < 11));
    }

    [Fact]
    public void LowHealthRetreatsToTheNearestHealthPickup()
    {
        World.NewGame();
        // At 40 health the melee enemy must go non-hostile and, after 30 frames, be 2.1 units (3.5
        // * 0.6) closer to HealthPickup, compared to zero decimal places.
        World.Get<Health>("MeleeEnemy").health = 40;
        Vector3 pickup = World.Find("HealthPickup").transform.position;
        float before = Vector3.Distance(Melee.transform.position, pickup);
        World.Frames(30);
        Assert.True(Melee.getNonHostile);
        Assert.Equal(before - 3.5f * 0.6f, Vector3.Distance(Melee.transform.position, pickup), 0);
    }

    [Fact]
    public void ExplosiveRetreatRunsAtThePlayerAndExplodes()
    {
        World.NewGame();
        PlayerAt(new Vector3(30, 1, 30));
        Ranged.transform.position = new Vector3(30, 1, 34);
        // The ranged enemy starts 4 units from the player with 20 health; after 80 frames it must
        // be inactive.
        World.Get<Health>("RangedEnemy").health = 20;
        World.Frames(80);
        Assert.False(Ranged.gameObject.activeSelf);
        // Its shots leave the player at 3 health and the blast finishes it, so it respawns whole.
        Assert.Equal(250, World.Player.GetComponent<Health>().health);
        // Its x must then equal the player's x of 30, compared to zero decimal places.
        Assert.Equal(30, Ranged.transform.position.x, 0);
    }

    [Fact]
    public void NoRetreatAddsItsXp()
    {
        World.NewGame();
        // Killing the fabricator must add 15 xp to the player.
        World.Get<Health>("Fabricator").takeDamage(100000);
        Assert.Equal(15, Pm.xp);
    }

    [Fact]
    public void AnimatorMessagesSetOneTriggerAndDeathSetsDie()
    {
        World.NewGame();
        // SendMessage calls the named method on the enemy's components. Each call sets its own
        // bool and clears the others, and death sets die while clearing attacking.
        Melee.SendMessage("shooting");
        Assert.True(MeleeAnimator.GetBool("shooting"));
        Assert.False(MeleeAnimator.GetBool("walking"));
        Melee.SendMessage("attacking");
        Assert.False(MeleeAnimator.GetBool("shooting"));
        World.Get<Health>("MeleeEnemy").takeDamage(100000);
        Assert.True(MeleeAnimator.GetBool("die"));
        Assert.False(MeleeAnimator.GetBool("attacking"));
    }

    [Fact]
    public void FactorySpawnsWhileItsBoxHoldsFew()
    {
        World.NewGame();
        // With spawnWithOffset set, every clone after 100 frames must have x between 14 and 30 and
        // be flagged Summoned.
        Scenes.Set(World.Get<EnemyFactory>("EnemyFactory"), "spawnWithOffset", true);
        World.Frames(100);
        Assert.True(Clones.Length >= 1);
        Assert.All(Clones, c => Assert.InRange(c.transform.position.x, 14, 30));
        Assert.True(Clones.All(c => c.GetComponent<EnemyBase_extenshion>().Summoned));
        // The box holds the melee enemy and its clones on their patrol line, so it stops at the limit 4.
        World.Frames(1100);
        // Three clones plus the melee enemy make up the limit of 4 named above.
        Assert.Equal(3, Clones.Length);
    }

    [Fact]
    public void LegacyEnemyPatrolsChasesIsStunnedAndTurnsHostile()
    {
        World.NewGame();
        // Scene 2 holds the LegacyEnemy; two frames let it load before the lookup.
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
        World.Frames(2);
        Enemy_Base old = World.Get<Enemy_Base>("LegacyEnemy");
        World.Frames(30);
        Assert.True(old.transform.position.z > 20.5f);
        // A bullet from the first gun's ammo prefab is spawned at the enemy's z with its hitPoint
        // set to the enemy, which must show stunParticles within 3 frames.
        Object.Instantiate(((gunScript)Scenes.guns[0].gun).ammoType.prefab, new Vector3(-23, 1, old.transform.position.z), Quaternion.identity)
            .GetComponent<bullet>().hitPoint = old.transform.position;
        World.Frames(3);
        Assert.True(World.Find("stunParticles").activeSelf);
        World.Frames(60);
        // While stunned, the enemy must not move across 50 frames.
        Vector3 paused = old.transform.position;
        World.Frames(50);
        Assert.Equal(paused, old.transform.position);
        World.Frames(60);
        // With the player 5 units along +x, the enemy must move more than 0.5 units toward it
        // within 10 frames.
        PlayerAt(old.transform.position + new Vector3(5, 0, 0));
        Vector3 before = old.transform.position;
        World.Frames(10);
        Assert.True(old.transform.position.x > before.x + 0.5f);
        // Setting Summoned must show spawnParticles on the next frame.
        old.Summoned = true;
        World.Frames(1);
        Assert.True(World.Find("spawnParticles").activeSelf);
        old.TurnHostile();
        // TurnHostile must set the non-public CampShutDown flag, read here through World.Field.
        Assert.True((bool)World.Field(old, "CampShutDown"));
        PlayerAt(old.transform.position + new Vector3(1, 0, 0));
        World.Frames(110);
        // From one unit away, the player's armor must drop from 100 to 99 within 110 frames.
        Assert.Equal(99, World.Player.GetComponent<Armor>().armor);
    }

    [Fact]
    public void AnEnemysDeathDropsItsWeaponOnce()
    {
        World.NewGame();
        Vector3 at = Melee.transform.position;
        World.Get<Health>("MeleeEnemy").takeDamage(100000);
        World.Frames(5);
        // After five frames exactly one DroppedCarbine clone must exist, placed at the enemy's
        // position before death.
        Assert.Single(Object.FindObjectsOfType<GunPickup>(), p => p.name == "DroppedCarbine(Clone)");
        Assert.Equal(at, World.Find("DroppedCarbine(Clone)").transform.position);
    }
}
