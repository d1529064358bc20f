// J05-J08 on the example's level scenes (aim and launch, bounce and break, win, lose), and the rules they rest on.
using System;
using System.Linq;
using GoogleMobileAds;
using UnityEngine;
using Xunit;

public class PlayTests
{
    // A level with its pre-level screen dismissed by its Play button.
    static LevelManager Play(string level = "Level_1")
    {
        World.Start(level);
        World.Tap("Play Button");
        World.Run(0.6f);   // a touch that begins on a button is ignored for 0.5 s
        return World.Find<LevelManager>();
    }

    // The finger (and the mouse) in one phase for a frame that holds a fixed step (the launcher reads it in
    // FixedUpdate); then it rests there, or is gone once ended.
    static void Finger(TouchPhase phase, float x, float y)
    {
        EngineHost.MousePosition = new Vector3(x, y, 0);
        EngineHost.SetTouches(new Touch { fingerId = 0, position = new Vector2(x, y), phase = phase });
        EngineHost.Step(0.02f);
        EngineHost.SetTouches(phase == TouchPhase.Ended ? new Touch[0]
            : new[] { new Touch { fingerId = 0, position = new Vector2(x, y), phase = TouchPhase.Stationary } });
    }

    static void Launch()
    {
        Finger(TouchPhase.Began, 540, 1500);
        Finger(TouchPhase.Ended, 540, 1500);
        World.Run(0.2f);
    }

    static Rigidbody2D Ball() => GameObject.FindGameObjectWithTag("Ball").GetComponent<Rigidbody2D>();

    // The ball comes at the point (x, y) of a face in direction (dx, dy) at speed 10: two fixed steps, contact and away.
    static Rigidbody2D Shoot(float x, float y, float dx, float dy)
    {
        Rigidbody2D ball = Ball();
        ball.transform.position = new Vector3(x - 0.3f * dx, y - 0.3f * dy, 0);
        ball.velocity = new Vector2(dx, dy) * 10f;
        EngineHost.Step(0.02f);
        EngineHost.Step(0.02f);
        return ball;
    }

    static GameObject BrickAt(string tag, float x, float y) =>
        GameObject.FindGameObjectsWithTag(tag).First(b => ((Vector2)b.transform.position - new Vector2(x, y)).magnitude < 0.1f);

    [Fact]
    public void J05_AimAndLaunch()
    {
        Play();
        var line = World.Find<LaunchManager>().lineRenderer;
        var paddle = World.Find<Paddle>();
        Rigidbody2D ball = Ball();
        Vector3 aimed = line.GetPosition(1);
        Finger(TouchPhase.Began, 990, 110);   // on the rocket button: neither aims nor launches
        Finger(TouchPhase.Moved, 900, 1400);
        Finger(TouchPhase.Ended, 900, 1400);
        World.Run(0.1f);
        Assert.Equal(aimed, line.GetPosition(1));
        Assert.Equal(Vector2.zero, ball.velocity);

        World.Run(0.5f);
        Finger(TouchPhase.Began, 540, 1200);
        Finger(TouchPhase.Moved, 900, 1400);   // above the ball: the line aims up and right
        Vector3 end = line.GetPosition(1);
        Assert.True(end.x > 1f && end.y > 0f, end.ToString());
        Finger(TouchPhase.Ended, 900, 1400);
        World.Run(0.2f);
        Assert.False(line.enabled);
        Assert.True(paddle.started);
        Vector2 aim = ((Vector2)end - new Vector2(0, -4.8f)).normalized;
        Assert.Equal(paddle.globalBallVelocity, ball.velocity.magnitude, 2);
        Assert.True(Vector2.Dot(aim, ball.velocity.normalized) > 0.999f, ball.velocity + " vs " + aim);

        Finger(TouchPhase.Began, 990, 110);   // a button again: the paddle stays
        World.Run(0.3f);
        Assert.Equal(0f, paddle.transform.position.x, 3);
        Finger(TouchPhase.Ended, 990, 110);
        Finger(TouchPhase.Began, 270, 300);   // x 3 of the 12 units: world x -3
        World.Run(0.3f);
        Assert.Equal(-3f, paddle.transform.position.x, 2);
        World.NoErrors();

        // Presses on the pre-level Play button and on the rocket button launch nothing, at every phase of the 60 Hz
        // frames against the fixed step (the launcher reads a touch's first phase in FixedUpdate).
        for (int phase = 0; phase < 6; phase++)
        {
            World.Start("Level_1");
            for (int i = 0; i < phase; i++) EngineHost.Step(World.Frame);
            World.Touch(TouchPhase.Began, 540, 600);
            World.Tap("Play Button");   // the click as the finger lifts
            World.Touch(TouchPhase.Ended, 540, 600);
            World.Touch(TouchPhase.Began, 990, 110);
            World.Touch(TouchPhase.Ended, 990, 110);
            World.Run(0.2f);
            Assert.True(Ball().velocity == Vector2.zero, "phase " + phase);
        }
    }

    [Fact]
    public void J06_PlayBounceAndBreak()
    {
        LevelManager lm = Play();
        Launch();
        var audio = World.Find<AudioCentral>();
        Assert.True(Shoot(5.5f, 0f, 1, 0).velocity.x < 0);   // right wall
        Vector2 v = Shoot(1f, -5.25f, 0, -1).velocity;       // paddle's right half
        Assert.True(v.x > 0 && v.y > 0 && Math.Abs(v.magnitude - 10f) < 0.01f, v.ToString());

        GameObject[] row = Enumerable.Range(0, 10).Select(c => BrickAt("Breakable", -4.5f + c, 7.5f)).ToArray();
        var first = row[0].GetComponent<Brick>();
        Assert.True(Shoot(-4.5f, 7.75f, 0, -1).velocity.y > 0);   // bounces back up
        Assert.Same(first.hitSprites[0], row[0].GetComponent<SpriteRenderer>().sprite);   // cracked
        Assert.Equal(0, lm.brickExp);
        Shoot(-4.5f, 7.75f, 0, -1);
        Assert.True(row[0] == null);
        Assert.Equal(5, lm.brickExp);

        for (int hit = 3; hit <= 12; hit++) Shoot(-4.5f + (hit - 1) / 2, 7.75f, 0, -1);   // 12 hits in a chain: 6 bricks
        Assert.False(audio.rainbowMode);
        Assert.Equal(30, lm.brickExp);
        Shoot(1.5f, 7.75f, 0, -1);   // the 13th starts rainbow mode
        Assert.True(audio.rainbowMode);
        Shoot(2.5f, 7.75f, 0, -1);   // a rainbow ball breaks a brick at once, for 10
        Assert.True(row[7] == null);
        Assert.Equal("40", lm.levelScoreText.text);
        World.NoErrors();
    }

    // Level 1 (30 bricks: a target of 960) won with a set score: its bricks taken away, up to the win screen.
    static LevelManager Win(int score)
    {
        LevelManager lm = Play();
        lm.brickExp = score;
        foreach (var b in GameObject.FindGameObjectsWithTag("Breakable")) UnityEngine.Object.Destroy(b);
        Assert.True(World.RunUntil(() => World.Go("Win Screen") != null, 20f));
        return lm;
    }

    [Fact]
    public void J07_Win()
    {
        LevelManager lm = Win(100);
        Assert.Equal(600, lm.extraLevelExp);   // two lives left
        Assert.Equal(700, lm.finalLevelExp);
        Assert.Equal("700", lm.wfinalLevelExp.text);
        Assert.Equal(1, lm.levelStars);
        World.NoErrors();
        World.Start("LevelSelect", keepData: true);   // a new run reads what the win saved
        Assert.Equal(2, GameControl.control.wonLevelsSaved);
        Assert.Equal(700, GameControl.control.levelsExp[0]);
        Assert.Equal(1, GameControl.control.levelsStarsSaved[0]);
    }

    [Fact]
    public void J08_Lose()
    {
        Play();
        Launch();
        var lose = World.Find<LoseCollider>();
        UnityEngine.Object.Instantiate(Ball().gameObject);   // a second ball
        World.Run(0.05f);
        Shoot(0f, -9f, 0, -1);
        World.Run(0.1f);
        Assert.Equal(2, lose.lives);   // one of two balls lost: nothing
        Shoot(0f, -9f, 0, -1);
        World.Run(0.1f);
        Assert.Equal(1, lose.lives);
        Assert.False(lose.life1.enabled);
        World.Run(0.55f);
        Assert.Null(GameObject.FindGameObjectWithTag("Ball"));
        World.Run(0.15f);   // 0.75 s after the loss, a new ball on the paddle
        Assert.Equal(new Vector3(0, -4.8f, 0), Ball().transform.position);
        Assert.True(World.Find<LaunchManager>().lineRenderer.enabled);
        Shoot(0f, -9f, 0, -1);
        World.Run(0.1f);
        Assert.Equal(0, lose.lives);
        Assert.NotNull(World.Go("Lose Screen"));
        Assert.Equal(0f, Time.timeScale);
        World.NoErrors();
    }

    [Fact]
    public void MultiHitBrickShowsASpritePerHitAndUnbreakableStays()
    {
        Play("Level_10");
        GameObject silver = BrickAt("Breakable", -3.5f, 7.5f), gold = BrickAt("Unbreakable", -2.5f, 5f);
        var brick = silver.GetComponent<Brick>();
        Shoot(-3.5f, 7.75f, 0, -1);
        Assert.Same(brick.hitSprites[0], silver.GetComponent<SpriteRenderer>().sprite);
        Shoot(-3.5f, 7.75f, 0, -1);
        Assert.Same(brick.hitSprites[1], silver.GetComponent<SpriteRenderer>().sprite);
        Shoot(-3.5f, 7.75f, 0, -1);
        Assert.True(silver == null);
        Assert.True(Shoot(-2.5f, 4.75f, 0, 1).velocity.y < 0);
        EngineHost.Step(World.Frame);
        Assert.True(gold != null);
    }

    // A ball that skims a brick's top at 15 degrees stays in it for a few steps after the bounce: one hit, not one a step.
    [Fact]
    public void SkimmingBallHitsABrickOnce()
    {
        Play();
        Launch();
        GameObject brick = BrickAt("Breakable", 4.5f, 7.5f);
        Rigidbody2D ball = Ball();
        ball.transform.position = new Vector3(4.8f, 7.85f, 0);
        ball.velocity = new Vector2(-9.66f, -2.59f);
        EngineHost.Step(0.02f);
        EngineHost.Step(0.02f);
        Assert.True(brick != null && ball.velocity.y > 0);
        Assert.Same(brick.GetComponent<Brick>().hitSprites[0], brick.GetComponent<SpriteRenderer>().sprite);
    }

    [Theory]
    [InlineData(5.5f, 0f, 1f, 0f, -1, 0)]      // right wall: x flips
    [InlineData(-5.5f, 0f, -1f, 0f, 1, 0)]     // left wall
    [InlineData(0f, 9.5f, 0f, 1f, 0, -1)]      // top wall: y flips
    [InlineData(-1f, -5.25f, 0f, -1f, -1, 1)]  // paddle's left half: up and left
    [InlineData(1f, -5.25f, 0f, -1f, 1, 1)]    // paddle's right half: up and right
    public void BounceSides(float x, float y, float dx, float dy, int sx, int sy)
    {
        Play();
        Vector2 v = Shoot(x, y, dx, dy).velocity;
        if (sx != 0) Assert.Equal(sx, Math.Sign(v.x));
        if (sy != 0) Assert.Equal(sy, Math.Sign(v.y));
        Assert.Equal(10f, v.magnitude, 2);
    }

    [Theory]
    [InlineData(360, 3)]   // 960 of 960
    [InlineData(359, 2)]
    [InlineData(168, 2)]   // 768: 80 %
    [InlineData(167, 1)]
    public void StarsAgainstTheLevelsTarget(int score, int stars)
    {
        LevelManager lm = Win(score);
        Assert.Equal(stars, lm.levelStars);
        Assert.Equal(stars, GameControl.control.levelsStarsSaved[0]);
        Assert.Same(new[] { lm.oneStar, lm.twoStars, lm.threeStars }[stars - 1], lm.PWSStars.sprite);
    }

    static int Interstitials => MobileAdsHost.Shown.Count(s => s == "Interstitial");

    [Theory]
    [InlineData("next")]
    [InlineData("replay")]
    [InlineData("load")]
    public void InterstitialOnEveryFifthLevelLoad(string how)
    {
        World.Start("Level_1");
        for (int load = 1; load <= 5; load++)
        {
            Assert.Equal(0, Interstitials);
            var lm = World.Find<LevelManager>();
            if (how == "next") lm.LoadNextLevel(); else if (how == "replay") lm.ReplayLevel(); else lm.LoadLevel("Level_3");
            EngineHost.Step(World.Frame);
            EngineHost.Step(World.Frame);
        }
        Assert.Equal(1, Interstitials);
        Assert.Equal(1, GameControl.control.advertisementCounter);   // reset, then this level's load
    }

    [Fact]
    public void LevelSelectShowsAnInterstitialEveryThirdVisit()
    {
        World.Start("LevelSelect");
        for (int visit = 2; visit <= 4; visit++)
        {
            World.Tap("Back Button");
            World.Run(0.1f);
            World.Tap("Play Button");
            World.Run(0.1f);
            Assert.Equal(visit >= 3 ? 1 : 0, Interstitials);
        }
        Assert.Equal(1, GameControl.control.advertisementCounter);
    }
}
