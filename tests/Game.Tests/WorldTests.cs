/*
 * Tests for the world pieces a new Normal game builds: the scrolling liquid pool and its respawn,
 * tree placers, the tornado, objects that turn to face targets, UI bars and buttons, and gizmo
 * drawing. Each test starts from World.NewGame, or World.Menu for the button check.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
    [Fact]
    public void LiquidScrollsAndKillsUnlessSurfaceWalk()
    {
        World.NewGame();
        PlayerMovment pm = World.Player.GetComponent<PlayerMovment>();
        pm.SetRespawnPos(new Vector3(0, 1, 0));
        // A negative texture offset shows the pool has already scrolled.
        Assert.True(World.Get<Renderer>("Pool").material.offset.y < 0);
        World.Player.transform.position = new Vector3(10, 1, -20);
        World.Frames(3);
        // Within three frames, a player placed in the pool at (10, 1, -20) is sent back to the
        // respawn point set just before.
        Assert.Equal(new Vector3(0, 1, 0), World.Player.transform.position);
        pm.surfaceWalk = true;
        World.Player.transform.position = new Vector3(10, 1, -20);
        World.Frames(3);
        Assert.Equal(10, World.Player.transform.position.x);
        // With surfaceWalk on, the player stays at x 10 and the pool's collider is solid, not a
        // trigger.
        Assert.False(World.Get<Collider>("Pool").isTrigger);
    }

    [Fact]
    public void TreesGrowAtThePlacersWhichSnapOntoTheGround()
    {
        World.NewGame();
        GameObject[] trees = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Tree(Clone)").Select(t => t.gameObject).ToArray();
        // The scene has two placers, and each grows one tree scaled to 12.
        Assert.Equal(2, trees.Length);
        Assert.Equal(new Vector3(12, 12, 12), trees[0].transform.localScale);
        Transform placer = World.Find("TreePlacer").transform;
        Assert.Equal(new Vector3(20, 0.7f, 20), placer.position);
        Assert.Equal(placer.position, trees[0].transform.position);
        placer.position = new Vector3(20.5f, 3, 20.5f);
        World.Frames(1);
        // A placer lifted to y 3 snaps back to the ground height of 0.7 within one frame and keeps
        // its new x and z.
        Assert.Equal(new Vector3(20.5f, 0.7f, 20.5f), placer.position);
    }

    [Fact]
    public void TornadoTurnsAtItsSpeed()
    {
        World.NewGame();
        Transform tornado = World.Find("Tornado").transform;
        Quaternion before = tornado.rotation;
        World.Frames(50);
        // Fifty frames turn the tornado 30 degrees, or 0.6 per frame, checked to one decimal
        // place.
        Assert.Equal(30, Quaternion.Angle(before, tornado.rotation), 1);
    }

    [Fact]
    public void FacersTurnToTheirTaggedObjects()
    {
        World.NewGame();
        Transform statue = World.Find("Statue").transform, turret = World.Find("Turret").transform;
        // The statue already faces the player at start, while the turret needs one frame to face
        // the first Enemy-tagged object. Both are checked to two decimal places.
        Assert.Equal(0, Vector3.Distance(statue.forward, (World.Player.transform.position - statue.position).normalized), 2);
        Transform enemy = GameObject.FindWithTag("Enemy").transform;
        World.Frames(1);
        Assert.Equal(0, Vector3.Distance(turret.forward, (enemy.position - turret.position).normalized), 2);
    }

    [Fact]
    public void BarsTextsAndButtonsShowTheirState()
    {
        World.NewGame();
        World.Player.GetComponent<Health>().health = 125;
        World.Frames(2);
        progressbar bar = World.Get<progressbar>("HealthBar");
        // Health 125 shows as a half-filled red bar.
        Assert.Equal(0.5f, bar.mask.fillAmount);
        Assert.Equal(Color.red, bar.fill.color);
        Assert.Equal("Paused", World.Text("PauseText"));
        World.Menu();
        ButtonManager play = World.Get<ButtonManager>("Play");
        // EngineHost.Click runs no frame, so isPressed can be seen before the next frame clears
        // it.
        EngineHost.Click("Play");
        Assert.True(play.isPressed);
        World.Frames(1);
        Assert.False(play.isPressed);
    }

    [Fact]
    public void GizmosDrawTheRadiiBoxesAndIkMarkers()
    {
        World.NewGame();
        StringWriter output = new StringWriter();
        TextWriter console = System.Console.Out;
        // Gizmos draw by writing text to the console, so Console.Out is redirected during the draw
        // and restored before the assertions.
        System.Console.SetOut(output);
        EngineHost.DrawGizmos();
        System.Console.SetOut(console);
        string drawn = output.ToString();
        Assert.Contains("radius 10", drawn);
        // The strings checked here are the helper's formatted gizmo lines, with positions shown to
        // two decimals.
        Assert.Contains("wire cube at (22.00, 1.00, 0.00) size (16.00, 2.00, 16.00)", drawn);
        Assert.Contains("cube at", drawn);
        Assert.Contains("sphere at", drawn);
        Assert.Contains("line from", drawn);
    }
}
