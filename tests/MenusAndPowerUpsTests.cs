// Screen fit, level select, power-ups and the level's pause and menus, through the example's scenes.
using System.Linq;
using GoogleMobileAds;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenusAndPowerUpsTests
{
    static void AssertRect(float x, float y, float w, float h, Rect r)
    {
        Assert.Equal(new[] { x, y, w, h }, new[] { r.x, r.y, r.width, r.height }, (a, b) => Mathf.Abs(a - b) < 1e-3f);
    }

    // The editor scene holds all three: the main camera (AdjustCamera), the canvas (AdjustCanvas) and the thumbnail
    // camera (AdjustScreenshotCamera). A tall phone is letterboxed, a landscape screen pillarboxed.
    [Theory]
    [InlineData(1080, 2400, 0f, 0.1f, 1f, 0.8f, 0f, 0f, 0.275f, 1f, 0.45f)]
    [InlineData(1920, 1080, 0.341797f, 0f, 0.316406f, 1f, 1f, 0.21875f, 0f, 0.5625f, 1f)]
    public void J02_ScreenFit(int width, int height, float x, float y, float w, float h, float match, float sx, float sy, float sw, float sh)
    {
        World.Start("LevelEditor");
        EngineHost.SetScreen(width, height);
        EngineHost.LoadScene("LevelEditor");
        EngineHost.Step(World.Frame);
        AssertRect(x, y, w, h, Camera.main.rect);
        Assert.Equal(match, World.Find<CanvasScaler>().matchWidthOrHeight);
        Camera shot = World.Find<UploadImage>().screenCamera;   // off again once UploadImage starts
        AssertRect(sx, sy, sw, sh, shot.rect);
        Assert.Equal(sy > 0 ? 5.75f : 3f, shot.transform.position.y, 3);   // lifted only when letterboxed
        World.NoErrors();
    }

    static LevelStars Stars(int level) => World.Go("Level Button " + level).GetComponentInChildren<LevelStars>();

    // Won up to level 13, last played level 12: its page opens; the arrows page by ten.
    [Fact]
    public void J04_LevelSelect()
    {
        World.Start("Start Menu");
        GameControl gc = GameControl.control;
        gc.wonLevelsSaved = 13; gc.lastLevelPlayed = 12;
        gc.levelsStarsSaved[0] = 3; gc.levelsStarsSaved[10] = 2;
        World.Tap("Play Button");
        EngineHost.Step(World.Frame);
        Assert.True(World.Go("Level Button 13").GetComponent<Button>().interactable);
        Assert.False(World.Go("Level Button 14").GetComponent<Button>().interactable);
        Assert.Same(Stars(1).threeStars, Stars(1).GetComponent<Image>().sprite);
        Assert.Same(Stars(11).twoStars, Stars(11).GetComponent<Image>().sprite);
        Assert.Same(Stars(12).noStars, Stars(12).GetComponent<Image>().sprite);
        Assert.Equal("Level Button 11", World.UiAt(360, 1500).name);   // the second page is on screen
        World.Tap("Move Right Button");
        Assert.Equal("Level Button 21", World.UiAt(360, 1500).name);
        World.Tap("Move Left Button");
        World.Tap("Move Left Button");
        Assert.Equal("Level Button 1", World.UiAt(360, 1500).name);
        World.NoErrors();
    }

    // Level 1 with the pre-level screen closed; the ball still rests on the paddle (not launched: no end-of-level
    // drops, no bricks broken by chance).
    static LevelManager Level1()
    {
        World.Start("Level_1");
        World.Tap("Play Button");
        return World.Find<LevelManager>();
    }

    // A power-up falls onto the paddle beside the resting ball, as a drop does, until the pickup is taken.
    static void Catch(GameObject prefab, bool noExp = false)
    {
        GameObject pup = Object.Instantiate(prefab, World.Find<Paddle>().transform.position + new Vector3(1, 1.2f, 0), Quaternion.identity);
        pup.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -4);
        if (noExp) pup.tag = "NoExp";
        Assert.True(World.RunUntil(() => pup == null, 1f), prefab.name + " not taken");
    }

    static int Played(string clip) => World.Go("Audio Central").GetComponent<AudioSource>().Played.Count(c => c.name == clip);

    // Bullets from the paddle fly up a lane without bricks, so none breaks (and drops a power-up by chance).
    static void ClearLane()
    {
        foreach (GameObject b in GameObject.FindGameObjectsWithTag("Breakable"))
            if (Mathf.Abs(b.transform.position.x) < 1) Object.Destroy(b);
    }

    // Each pickup taken by the paddle: its effect, and +50 unless tagged NoExp (Lose Life gives none).
    [Theory]
    [InlineData("Big Paddle", false, 50)]
    [InlineData("Magnetic Field", true, 0)]
    [InlineData("Multi Ball", false, 50)]
    [InlineData("Gun", false, 50)]
    [InlineData("Fire Missile", false, 50)]
    [InlineData("Lose Life", false, 0)]
    public void J09_PowerUps(string pickup, bool noExp, int exp)
    {
        LevelManager lm = Level1();
        Paddle paddle = World.Find<Paddle>();
        Rigidbody2D ball = World.Find<ColliderBall>().GetComponent<Rigidbody2D>();
        GameObject prefab = new[] { lm.bPaddle, lm.mField, lm.mBall, lm.gun, lm.rocket, lm.loseLife }.Single(p => p.name == pickup);
        if (pickup == "Multi Ball") { ball.transform.position = new Vector3(-3, -2, 0); ball.velocity = new Vector2(6, 8); }
        if (pickup == "Gun") ClearLane();
        var bricks = GameObject.FindGameObjectsWithTag("Breakable").Select(b => (b, at: b.transform.position)).ToList();
        Catch(prefab, noExp);
        Assert.Equal(exp, lm.pUpExp);
        switch (pickup)
        {
            case "Big Paddle":
                Assert.Equal((4f, true), (paddle.GetComponent<BoxCollider2D>().size.x, paddle.GetComponent<Animator>().GetBool("BigPaddle")));
                World.Run(10.1f);
                Assert.Equal((3f, false), (paddle.GetComponent<BoxCollider2D>().size.x, paddle.GetComponent<Animator>().GetBool("BigPaddle")));
                break;
            case "Magnetic Field":   // a ball falling past the paddle bounces off the field, which then goes; every time
                for (int i = 0; i < 8; i++)
                {
                    if (i > 0) Catch(prefab, noExp);
                    GameObject field = GameObject.FindGameObjectWithTag("MagneticField");
                    ball.transform.position = new Vector3(3, -7 + 0.025f * i, 0);   // a step's way apart
                    ball.velocity = new Vector2(0, -10);
                    Assert.True(World.RunUntil(() => field == null, 1f));
                    Assert.True(ball != null && ball.velocity.y > 0, "try " + i);
                    ball.velocity = Vector2.zero;
                }
                Assert.Equal(2, World.Find<LoseCollider>().lives);
                break;
            case "Multi Ball":       // two more balls at -30 and +30 degrees from the ball's (6, 8)
                var v = Object.FindObjectsOfType<ColliderBall>().Select(b => b.GetComponent<Rigidbody2D>().velocity).ToList();
                Assert.Equal(3, v.Count);
                Assert.Contains(v, u => (u - new Vector2(9.196f, 3.928f)).magnitude < 0.01f);
                Assert.Contains(v, u => (u - new Vector2(1.196f, 9.928f)).magnitude < 0.01f);
                break;
            case "Gun":
                World.Run(6f);
                Assert.Equal(19, Played("GunShot"));
                Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));
                break;
            case "Fire Missile":     // it flies up and breaks every brick within 3 units of where it hits
                Missile missile = World.Find<Missile>();
                Vector3 blast = missile.transform.position;
                Assert.True(World.RunUntil(() => { if (missile != null) blast = missile.transform.position; return missile == null; }, 2f));
                // A brick reaches 0.56 from its centre, and the blast is known to a step: centres within 2.6 are surely
                // in reach, beyond 3.8 surely not.
                var near = bricks.Where(b => (b.at - blast).magnitude < 2.6f).ToList();
                Assert.NotEmpty(near);
                Assert.All(near, b => Assert.True(b.b == null));
                Assert.All(bricks.Where(b => (b.at - blast).magnitude > 3.8f), b => Assert.True(b.b != null));
                break;
            case "Lose Life":
                Assert.Equal(1, World.Find<LoseCollider>().lives);
                Assert.Null(World.Find<ColliderBall>());
                World.Run(1f);
                Assert.NotNull(World.Find<ColliderBall>());   // the next life's ball
                break;
        }
        World.NoErrors();
    }

    // Play closes the pre-level screen; pause stops time (and shows a banner), resume starts it; quit asks the engine.
    [Fact]
    public void J11_PauseAndMenus()
    {
        World.Start("Level_1");
        Paddle paddle = World.Find<Paddle>();
        World.Tap("Play Button");
        Assert.Null(World.Go("Pre Level Screen"));
        World.Drag(540, 1300, 540, 1500);
        World.Tap("Pause Button");
        Assert.NotNull(World.Go("Pause Menu"));
        Assert.Equal((0f, true, true), (Time.timeScale, paddle.paused, MobileAdsHost.BannerVisible));
        Transform ball = World.Find<ColliderBall>().transform;
        Vector3 at = ball.position;
        World.Run(0.5f);
        Assert.Equal(at, ball.position);
        World.Tap("Resume Button");
        Assert.Null(World.Go("Pause Menu"));
        Assert.Equal((1f, false, false), (Time.timeScale, paddle.paused, MobileAdsHost.BannerVisible));
        World.Run(0.1f);
        Assert.NotEqual(at, ball.position);
        World.Tap("Pause Button");
        foreach (var (open, panel) in new[] { ("Options Button", "Options Panel"), ("Menu Button", "Menu Panel"), ("Level Select Panel Button", "Level Select Panel") })
        {
            World.Tap(open);
            Assert.NotNull(World.Go(panel));
            World.Tap("Close Button");
            Assert.Null(World.Go(panel));
        }
        World.Tap("Quit Button");
        Assert.True(EngineHost.QuitRequested);
        World.NoErrors();
    }

    // The end-of-level drops (tagged NoExp) start 2 s after the bricks left fall to 5, once the ball is launched.
    [Theory]
    [InlineData(6, true, 0)]
    [InlineData(5, false, 0)]
    [InlineData(5, true, 1)]
    public void EndOfLevelDropsAtFiveBricksOrFewerAfterLaunch(int left, bool launch, int drops)
    {
        Level1();
        if (launch)
        {
            World.Drag(540, 1300, 540, 1500);
            World.Run(0.2f);
            Rigidbody2D ball = World.Find<ColliderBall>().GetComponent<Rigidbody2D>();
            ball.velocity = Vector2.zero;   // kept still: it breaks no brick
            Assert.True(World.Find<Paddle>().started);
        }
        foreach (GameObject b in GameObject.FindGameObjectsWithTag("Breakable").Skip(left)) Object.Destroy(b);
        World.Run(2.2f);
        GameObject[] dropped = GameObject.FindGameObjectsWithTag("NoExp");
        Assert.Equal(drops, dropped.Length);
        Assert.All(dropped, d => Assert.Equal(new Vector2(0, -4), d.GetComponent<Rigidbody2D>().velocity));
        Assert.All(dropped, d => Assert.InRange(d.transform.position.y, 11f, 12f));
    }

    // A broken brick lets its hidden power-up fall while fewer than six are active, and counts it.
    [Theory]
    [InlineData(5, true)]
    [InlineData(6, false)]
    public void BrickDropsItsPowerUpWhileFewerThanSixActive(int active, bool drops)
    {
        LevelManager lm = Level1();
        Brick brick = Object.Instantiate(Scenes.BrickPrefab("Red"), new Vector3(3, 2, 0), Quaternion.identity).GetComponent<Brick>();
        brick.randomGun = true;
        EngineHost.Step(World.Frame);
        lm.activePowerUps = active;
        brick.OnBrickDestroy();
        EngineHost.Step(World.Frame);
        GameObject gun = GameObject.Find("Gun(Clone)");
        Assert.Equal((drops, active + (drops ? 1 : 0)), (gun != null, lm.activePowerUps));
        if (drops) Assert.Equal((new Vector2(0, -4), "PUP"), (gun.GetComponent<Rigidbody2D>().velocity, gun.tag));
    }

    // Taken again, a power-up restarts instead of stacking: one field, the gun's count, the big paddle's 10 s.
    [Fact]
    public void PowerUpsTakenAgainRestartInsteadOfStacking()
    {
        LevelManager lm = Level1();
        BoxCollider2D paddle = World.Find<Paddle>().GetComponent<BoxCollider2D>();
        ClearLane();
        Catch(lm.mField);
        Catch(lm.mField);
        Assert.Single(GameObject.FindGameObjectsWithTag("MagneticField"));
        Catch(lm.gun);
        World.Run(1f);
        Catch(lm.gun);
        World.Run(6f);
        Assert.Equal(5 + 19, Played("GunShot"));
        Catch(lm.bPaddle);
        World.Run(6f);
        Catch(lm.bPaddle);
        World.Run(6f);
        Assert.Equal(4f, paddle.size.x);
        World.Run(4.5f);
        Assert.Equal(3f, paddle.size.x);
    }
}
