// J18 rating prompt on the level's win screen, and J22 the older ball and brick scripts on a level.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Servers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RatingAndBallsTests
{
    // Level 1 won as the game ends it (its last bricks gone), up to the win screen with the rating prompt.
    static void WinLevel1(bool keepData = false, bool signIn = false)
    {
        World.Start("Level_1", keepData);
        World.Tap(signIn ? "Login Button" : "Play Button");   // signing in hides the pre-level screen too
        foreach (var b in GameObject.FindGameObjectsWithTag("Breakable")) UnityEngine.Object.Destroy(b);
        Assert.True(World.RunUntil(() => World.Go("Win Screen") != null, 20f));
        World.Run(0.1f);
    }

    static bool[] Lit(RateAppManager r) => r.starsGameobjects.Select(s => s.GetComponent<Image>().sprite == r.starsOnSprite).ToArray();

    [Fact]
    public void J18_RateTheGame()
    {
        WinLevel1(signIn: true);
        var rate = World.Find<RateAppManager>();
        World.Tap("Star 5");
        World.Tap("Star 2");
        Assert.Equal(new[] { true, true, false, false, false }, Lit(rate));
        World.Tap("Star 4");
        World.Tap("Rate Now Button");
        Assert.Equal(new[] { "market://details?id=YOUR_APP_ID" }, EngineHost.OpenedUrls);
        var sent = Assert.Single(GameServers.Ratings);
        Assert.Equal((FB.User.Id, 4), (sent.UserId, sent.Stars));
        Assert.NotNull(World.Go("Rate App"));   // open while the store page opens, closed a second later
        World.Run(1.1f);
        Assert.Null(World.Go("Rate App"));
        World.NoErrors();
    }

    [Fact]
    public void RatingBelowFourClosesAtOnceWithoutStorePage()
    {
        WinLevel1();
        World.Tap("Star 3");
        World.Tap("Rate Now Button");
        Assert.Null(World.Go("Rate App"));
        Assert.Empty(EngineHost.OpenedUrls);
        Assert.Equal(3, Assert.Single(GameServers.Ratings).Stars);
    }

    [Theory]
    [InlineData("No Thanks Button", false)]
    [InlineData("Remind Later Button", true)]
    [InlineData("Rate Now Button", false)]
    public void PromptAnsweredStaysHiddenOnLaterRuns(string button, bool shownNextRun)
    {
        WinLevel1();
        World.Tap("Star 1");
        World.Tap(button);
        Assert.Null(World.Go("Rate App"));
        WinLevel1(keepData: true);
        Assert.Equal(shownNextRun, World.Go("Rate App") != null);
    }

    // ---- J22: the older scripts, put on a level as the editor would (they're on none of the example's levels) ----

    static void Set(object o, string field, object value) => o.GetType().GetField(field)?.SetValue(o, value);

    const int Walls = 1 << Scenes.WallLayer, Bricks = 1 << Scenes.BrickLayer;

    // A 0.3-wide ball with a script; woken once its fields are set, as a prefab copy would be.
    static Rigidbody2D NewBall(Type script, float x, float y, string tag = "Ball", bool trigger = true, int layers = Walls | Bricks)
    {
        var go = new GameObject("Ball " + script.Name) { tag = tag, layer = Scenes.BallLayer };
        go.SetActive(false);
        go.transform.position = new Vector3(x, y, 0);
        go.transform.localScale = new Vector3(0.3f, 0.3f, 1);
        go.AddComponent<CircleCollider2D>().isTrigger = trigger;
        go.AddComponent<ParticleSystem>();
        go.AddComponent<AudioSource>();
        var s = go.AddComponent(script);
        Set(s, "trail", go.AddComponent<TrailRenderer>());
        Set(s, "hitLayers", (LayerMask)layers);
        Set(s, "brickMask", (LayerMask)Bricks);
        Set(s, "startingDirection", new Vector2(0, 1));
        Set(s, "velocidad", 2);
        var rb = go.AddComponent<Rigidbody2D>();
        go.SetActive(true);
        return rb;
    }

    // A 1 x 0.5 breakable brick at (x, 2) with a brick script (or none), wired like the level's bricks. A ball that
    // enters a brick's trigger as well as casting at it may hit it twice in a step, so breaking takes more than two hits.
    static GameObject NewBrick(Type script, float x, bool trigger = true)
    {
        var proto = World.Find<Brick>();
        var go = new GameObject("Test Brick") { tag = "Breakable", layer = Scenes.BrickLayer };
        go.SetActive(false);
        go.transform.position = new Vector3(x, 2f, 0);
        go.AddComponent<SpriteRenderer>().sprite = proto.GetComponent<SpriteRenderer>().sprite;
        go.AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.5f);
        go.GetComponent<BoxCollider2D>().isTrigger = trigger;
        if (script != null)
        {
            var s = go.AddComponent(script);
            foreach (var f in new[] { "prefab", "prefabrocket", "smoke" }) Set(s, f, typeof(Brick).GetField(f).GetValue(proto));
            Set(s, "hitSprites", new[] { proto.hitSprites[0], proto.hitSprites[0] });   // TestBricks: three hits
            Set(s, "randomNoPup", true);
            Set(s, "maxHits", 1);
        }
        go.SetActive(true);
        return go;
    }

    [Fact]
    public void J22_OtherBallAndBrickComponents()
    {
        World.Start("Level_1");
        var colour = NewBrick(typeof(MultipleColourBricks), -3.5f);
        var colour2 = NewBrick(typeof(MultipleColourBricks), 4.5f);
        var test2 = NewBrick(typeof(TestBricks), -1.5f).GetComponent<TestBricks>();
        var test3 = NewBrick(typeof(TestBricks), 0.5f).GetComponent<TestBricks>();
        var parent = new GameObject("Brick Parent");   // Ball destroys the parent of the collider it finds
        NewBrick(null, 2.5f, trigger: false).transform.SetParent(parent.transform, true);
        var raycast = NewBall(typeof(RaycastBall), -3.5f, 0f);
        var raycast2 = NewBall(typeof(RaycastBall2), -1.5f, 0f, "Untagged");
        raycast2.velocity = new Vector2(0, 10);
        var raycast3 = NewBall(typeof(RaycastBall3), 0.5f, 0f, "Untagged");
        NewBall(typeof(Ball), 2.5f, 0f, trigger: false);
        var plain = NewBall(typeof(NewBallScript), 4f, -3f);
        var prueba = NewBall(typeof(RaycastPrueba), -4f, -1f, layers: Walls);   // in its test box, heading for the left wall

        World.Run(0.5f);
        foreach (var rb in new[] { raycast, raycast2, raycast3 }) Assert.True(rb.velocity.y < 0, rb.name + " did not bounce");
        Assert.True(colour == null && World.Find<LevelManager>().brickExp == 5);   // one hit (maxHits 1) breaks it, +5
        foreach (var t in new[] { test2, test3 })   // cracked, not broken
            Assert.True(t != null && t.GetComponent<SpriteRenderer>().sprite == t.hitSprites[0], t.transform.position + " not cracked");
        Assert.True(parent == null);
        Assert.Equal(new Vector2(1, 1), plain.velocity);
        foreach (var b in new[] { test2.gameObject, colour2 })   // a rocket breaks either at once, and it counts
            UnityEngine.Object.Instantiate(World.Find<Paddle>().missile, b.transform.position, Quaternion.identity);
        World.Run(0.1f);
        Assert.True(test2 == null && colour2 == null);
        Assert.Equal((0, test3 != null ? 1 : 0), (MultipleColourBricks.breakableCount, TestBricks.breakableCount));
        World.Run(2f);
        Assert.True(prueba.velocity.x > 0 && Time.timeScale == 0f);   // bounced off the wall, froze the game on leaving its box
        World.NoErrors();
    }

    [Fact]
    public void RaycastBall2KeepsItsRadiusAfterSeveralWallHits()
    {
        World.Start("Level_1");
        var rb = NewBall(typeof(RaycastBall2), 0f, -1f, layers: Walls);
        rb.velocity = new Vector2(10, 0);
        var turnedAt = new List<float>();   // |x| where the ball turned
        float lastVx = 10;
        World.RunUntil(() =>
        {
            if (Mathf.Sign(rb.velocity.x) != Mathf.Sign(lastVx)) turnedAt.Add(Mathf.Abs(rb.transform.position.x));
            lastVx = rb.velocity.x;
            return turnedAt.Count >= 5;
        }, 15f);
        // Each wall hit snaps the ball two radii (0.3) off the wall face at 5.5; a grown radius turns it ever
        // farther off, then throws it through a wall.
        Assert.Equal(5, turnedAt.Count);
        Assert.All(turnedAt, x => Assert.InRange(x, 4.8f, 5.5f));
    }
}
