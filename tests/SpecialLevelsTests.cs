// J12 monsters, J13 special levels, J15 play test and J19 effects on the example's scenes, and the rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class SpecialLevelsTests
{
    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);
    static GameObject[] Monsters() => Tagged("Monster");
    static Rigidbody2D Ball() => Tagged("Ball")[0].GetComponent<Rigidbody2D>();

    // A level with its pre-level screen closed and the ball launched by a drag from (540, 1300) to (x, y).
    static Rigidbody2D Launch(string level, Action setup = null, float x = 540, float y = 1500)
    {
        World.Start(level);
        setup?.Invoke();
        World.Tap("Play Button");
        World.Drag(540, 1300, x, y);
        World.Run(0.15f);
        Assert.True(World.Find<Paddle>().started);
        return Ball();
    }

    // The ball held off the field (play goes on).
    static void Park(Rigidbody2D ball)
    {
        ball.velocity = Vector2.zero;
        ball.transform.position = new Vector3(-20, 0, 0);
    }

    // Level 61 in play with the ball parked off the field and the paddle moved aside, so that neither meets a monster.
    static Rigidbody2D PlayMonsters(Action<MonsterInstantiator> setup = null)
    {
        var ball = Launch("Level_61", () => setup?.Invoke(World.Find<MonsterInstantiator>()));
        Park(ball);
        World.Find<Paddle>().transform.position = new Vector3(-20, -5.5f, 0);
        return ball;
    }

    // Whether two colliders overlap by more than a sliver (touching edges don't count).
    static bool Overlap(GameObject a, GameObject b)
    {
        Bounds p = a.GetComponent<BoxCollider2D>().bounds, q = b.GetComponent<BoxCollider2D>().bounds;
        return p.min.x < q.max.x - 0.02f && q.min.x < p.max.x - 0.02f && p.min.y < q.max.y - 0.02f && q.min.y < p.max.y - 0.02f;
    }

    static Func<bool> WatchBricks(Action<bool> entered)
    {
        var bricks = Tagged("Breakable").Concat(Tagged("Unbreakable")).ToArray();
        return () => { entered(Monsters().Any(m => bricks.Any(b => Overlap(m, b)))); return false; };
    }

    [Fact]
    public void J12_Monsters()
    {
        var ball = PlayMonsters();
        var paddle = World.Find<Paddle>();
        bool inBrick = false;
        var watch = WatchBricks(e => inBrick |= e);
        Assert.True(World.RunUntil(() => watch() || Monsters().Length == 6, 30f));
        World.Run(4.5f);   // another spawn tick: still six
        var ms = Monsters();
        Assert.Equal(6, ms.Length);
        Assert.False(inBrick, "a monster walked into a brick");
        Assert.All(ms, m => Assert.True(m.transform.position.y < 9.5f, m.name + " did not come out of the top lane"));
        bool droppers = ms.Any(m => m.GetComponent<MonsterMovement3>()?.dropThings == true);
        Assert.Equal(droppers, Tagged("NoExp").Any(d => d.GetComponent<Rigidbody2D>().velocity == new Vector2(0, -4)));

        ball.transform.position = ms[0].transform.position;
        ball.velocity = Vector2.up;
        World.Run(0.1f);
        Park(ball);
        Object.Instantiate(paddle.bullet, ms[1].transform.position, Quaternion.identity);
        World.Run(0.1f);
        Assert.True(ms[0] == null && ms[1] == null);
        Object.Instantiate(paddle.missile, ms[2].transform.position, Quaternion.identity);
        World.Run(0.1f);
        Assert.True(ms[2] == null);
        int left = Monsters().Length;
        World.Run(4.5f);   // the cap counts live monsters: the next tick adds one
        Assert.Equal(left + 1, Monsters().Length);

        ball.transform.position = new Vector3(0, -9.5f, 0);   // lost in the lose collider
        World.Run(0.2f);
        Assert.Empty(Monsters());
        World.Run(5f);
        Assert.Empty(Monsters());   // none until the next launch
        Assert.Equal(1, World.Find<LoseCollider>().lives);
        World.NoErrors();
    }

    // The instantiator's flags choose the kind: droppers let effectless lose-life pickups fall, builders lay
    // one-hit bricks on their way.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void InstantiatorFlagsChooseDroppersOrBuilders(bool drop)
    {
        PlayMonsters(mi => { mi.onlyDrop = drop; mi.onlyBuild = !drop; });
        Assert.True(World.RunUntil(() => Monsters().Length == 2, 10f));
        Assert.All(Monsters(), m => Assert.Equal(drop, m.GetComponent<MonsterMovement3>()?.dropThings == true));
        Assert.All(Monsters(), m => Assert.Equal(!drop, m.GetComponent<BuildBricks>() != null));
        if (drop)
        {
            var pickup = Tagged("NoExp").First();
            Assert.Equal("Lose Life(Clone)", pickup.name);
            Assert.Equal(new Vector2(0, -4), pickup.GetComponent<Rigidbody2D>().velocity);
        }
        else
        {
            Assert.True(World.RunUntil(() => Tagged("isMultiColorBrick").Length > 0, 25f));
            var built = Tagged("isMultiColorBrick")[0].GetComponent<Brick>();
            Assert.True(built.maxHits == 1 && built.noExp && built.transform.position.y < 8);
        }
    }

    // The older walks (62: MonsterMovement2, 63: MonsterMovement) keep out of bricks, and a bullet destroys them.
    [Theory]
    [InlineData(62)]
    [InlineData(63)]
    public void OlderWalksAvoidBricksAndDieToBullets(int level)
    {
        Park(Launch("Level_" + level));
        var ms = Monsters();
        var start = ms.Select(m => m.transform.position).ToArray();
        bool inBrick = false;
        var watch = WatchBricks(e => inBrick |= e);
        World.RunUntil(watch, 8f);
        Assert.False(inBrick, "a monster walked into a brick");
        Assert.True(ms.Where((m, i) => m.transform.position != start[i]).Any());
        Object.Instantiate(World.Find<Paddle>().bullet, ms[0].transform.position, Quaternion.identity);
        World.Run(0.1f);
        Assert.True(ms[0] == null);
    }

    // The first walk keeps its speed in units a second when the frame rate after its first frame differs.
    [Fact]
    public void FirstWalkKeepsItsSpeedAtAnotherFrameRate()
    {
        World.Start("Level_63");   // the monsters start on a 60 Hz frame
        var ms = Monsters();
        var start = ms.Select(m => m.transform.position).ToArray();
        for (int i = 0; i < 32; i++) EngineHost.Step(0.05f);   // 1.6 s at 20 Hz: the one-unit move at speed 1 starts at 1 s
        Assert.All(ms.Select((m, i) => (m.transform.position - start[i]).magnitude), d => Assert.InRange(d, 0.45f, 0.7f));
    }

    static Vector3 At(string name) => World.Go(name).transform.position;

    [Theory]
    [InlineData(46)] [InlineData(47)] [InlineData(49)] [InlineData(50)] [InlineData(51)] [InlineData(52)] [InlineData(53)]
    [InlineData(54)] [InlineData(55)] [InlineData(56)] [InlineData(57)] [InlineData(58)] [InlineData(60)] [InlineData(73)]
    public void J13_SpecialLevels(int level)
    {
        // Multicolour levels: fewest and most hits, highest starting colour; hits and colours vary unless fixed.
        var ranges = new Dictionary<int, int[]> { [49] = new[] { 1, 2, 8 }, [51] = new[] { 1, 8, 8 }, [52] = new[] { 1, 2, 8 },
            [53] = new[] { 1, 1, 8 }, [54] = new[] { 9, 9, 0 }, [58] = new[] { 1, 1, 8 } };
        if (ranges.TryGetValue(level, out int[] r))
        {
            World.Start("Level_" + level);
            var bricks = Object.FindObjectsOfType<Brick>();
            Assert.All(bricks, b => Assert.True(b.maxHits >= r[0] && b.maxHits <= r[1] && b.startingSprite <= r[2] && b.maxHits + b.startingSprite <= 9
                && b.GetComponent<SpriteRenderer>().sprite == b.hitSprites[b.startingSprite], b.maxHits + "/" + b.startingSprite));
            Assert.Equal(r[0] < r[1], bricks.Select(b => b.maxHits).Distinct().Count() > 1);
            Assert.Equal(r[2] > 0, bricks.Select(b => b.startingSprite).Distinct().Count() > 1);
            World.NoErrors();
            return;
        }
        // 47: aimed at portal A (-3.5, 1), the ball comes out of portal B (3.5, 4) at the level's speed; 46: sent
        // straight up through the switch. The others play with the ball parked.
        var ball = level == 47 ? Launch("Level_47", x: 225, y: 1050) : Launch("Level_" + level);
        if (level != 46 && level != 47) Park(ball);
        switch (level)
        {
            case 46:
                Assert.Null(World.Go("Switch Bricks"));
                World.Run(1f);
                Assert.Equal(20, World.Go("Switch Bricks").transform.childCount);
                break;
            case 47:
                Assert.True(World.RunUntil(() => ((Vector2)ball.transform.position - new Vector2(3.5f, 4f)).magnitude < 0.5f, 2f));
                Assert.True(Math.Abs(ball.velocity.magnitude - World.Find<Paddle>().globalBallVelocity) < 0.01f && ball.velocity.y > 0);
                break;
            case 50:   // the hidden group slides in once the black brick is gone
                World.Run(1f);
                Assert.Equal(0f, At("Sliding Bricks").x);
                World.Find<Level50Manager>().blackBrick.OnBrickExplode();
                World.Run(2f);
                Assert.True(At("Sliding Bricks").x > 10f);
                break;
            case 55:
                World.Run(3f);
                Assert.True(At("Left Bricks").x < -8f && At("Right Bricks").x > 8f);
                break;
            case 56:   // right and up first, turning once past 1, back to -1 (up and down at half the speed)
                float minX = 0, maxX = 0, maxY = 0;
                World.RunUntil(() => { Vector3 f = At("Formation"); minX = Math.Min(minX, f.x); maxX = Math.Max(maxX, f.x); maxY = Math.Max(maxY, f.y); return false; }, 3.2f);
                Assert.True(maxX >= 1f && maxX < 1.05f && minX <= -0.9f && maxY >= 1f && maxY < 1.05f, minX + ".." + maxX + ", " + maxY);
                break;
            case 57:   // the path's offsets (2, 0), (0, -1), (-4, 0), (0, 1), each from the last point
                foreach (var p in new[] { new Vector3(2, 0), new Vector3(2, -1), new Vector3(-2, -1), new Vector3(-2, 0), Vector3.zero })
                    Assert.True(World.RunUntil(() => (At("Formation") - p).magnitude < 0.001f, 5f), "never at " + p);
                break;
            case 60:   // one new row of ten when fewer than two bricks are left
                foreach (var b in Tagged("Breakable").Skip(1)) Object.Destroy(b);
                World.Run(0.5f);
                Assert.Equal(10, Tagged("Breakable").Count(b => b.transform.position.y == 8f));
                Assert.Equal(11, World.Find<LevelManager>().brickNumber);
                break;
            case 73:   // three rockets fall from x -3, 0 and 3, two seconds apart
                World.Run(4.2f);
                var rockets = Tagged("PUP").Where(p => p.name == "Fire Missile(Clone)").ToArray();
                Assert.Equal(new[] { -3f, 0f, 3f }, rockets.Select(p => p.transform.position.x).OrderBy(x => x));
                Assert.All(rockets, p => Assert.Equal(new Vector2(0, -4), p.GetComponent<Rigidbody2D>().velocity));
                break;
        }
        World.NoErrors();
    }

    static Cell[] Painted() => Object.FindObjectsOfType<Cell>().Where(c => c.objectIndex != 0).ToArray();

    [Fact]
    public void J15_PlayTest()
    {
        World.Start("LevelEditor");
        World.Tap("Blue");
        for (int i = 0; i < 3; i++)   // the mouse held across three cells of the top row
        {
            Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(-4.5f + i, 9f, 0));
            World.Touch(i == 0 ? TouchPhase.Began : TouchPhase.Moved, p.x, p.y);
        }
        World.Touch(TouchPhase.Ended, 0, 0);
        World.Tap("Play Button");
        World.Run(0.2f);
        Transform bricks = World.Go("Bricks").transform;
        Assert.Equal(new[] { -4.5f, -3.5f, -2.5f }, bricks.Cast<Transform>().Select(b => b.position.x).OrderBy(x => x));
        Assert.All(bricks.Cast<Transform>(), b => Assert.True(b.position.y == 9f && b.name == "Blue Brick(Clone)"));
        Assert.True(World.Go("Editor") == null && World.Find<Paddle>() != null && Tagged("Ball").Length == 1);
        Assert.Equal(3, World.Find<LevelManager>().brickNumber);
        Assert.False(MobileAdsHost.BannerVisible);

        World.Tap("Edit Button");
        World.Run(0.1f);
        Assert.Equal(0, bricks.childCount);
        Assert.True(World.Go("Editor") != null && World.Find<Paddle>() == null && Tagged("Ball").Length == 0);
        Assert.Equal(3, Painted().Length);
        Assert.True(MobileAdsHost.BannerVisible);

        // The editor's "test" level, as the level server holds it, played in the custom level scene.
        var form = new WWWForm();
        foreach (var (k, v) in new[] { ("LevelName", "test"), ("AuthorName", "Ann"), ("UserID", "42"), ("LevelString", "7,-4.5,9,0/7,-3.5,9,0") })
            form.AddField(k, v);
        new WWW("http://levels.example/leveldb/SaveLevel.php", form);
        World.Tap("Play Test Scene Button");
        World.Run(0.5f);
        Assert.Equal("CustomLevel", SceneManager.GetActiveScene().name);
        Assert.Equal(2, World.Find<LevelManager>().brickNumber);
        World.NoErrors();
    }

    [Fact]
    public void J19_Effects()
    {
        World.Start("Effects");
        Transform cam = Camera.main.transform;
        Assert.NotEqual(new Vector3(0, 0, -10), cam.localPosition);   // shaking for half a second
        World.Run(0.5f);
        Assert.Equal(new Vector3(0, 0, -10), cam.localPosition);

        var atlas = new Texture2D(256, 128);   // the sprite is the atlas's right half: orange rows 0-63, green above
        Color orange = new Color(1, 0.5f, 0);
        atlas.SetPixels(Enumerable.Range(0, 256 * 128).Select(i => i % 256 < 128 ? Color.blue : i / 256 < 64 ? orange : Color.green).ToArray());
        World.Go("Exploding Sprite").GetComponent<SpriteRenderer>().sprite = Sprite.Create(atlas, new Rect(128, 0, 128, 128), new Vector2(0.5f, 0.5f), 64);
        Vector3 at = Camera.main.WorldToScreenPoint(new Vector3(0, 2, 0));   // the 2 x 2 sprite's centre
        World.Touch(TouchPhase.Began, at.x, at.y);
        World.Touch(TouchPhase.Ended, at.x, at.y);
        var ps = World.Find<SpriteExplode>().GetComponent<ParticleSystem>();
        var parts = new ParticleSystem.Particle[ps.particleCount];
        ps.GetParticles(parts);
        Assert.Equal(144, parts.Length);   // a particle every 10 pixels across and up the 128 x 128 sprite, row by row
        for (int k = 0; k < parts.Length; k++)
            Assert.True(parts[k].color.Equals(k / 12 * 10 < 64 ? orange : Color.green) && Math.Abs(parts[k].position.x) <= 1f && Math.Abs(parts[k].position.y - 2f) <= 1.1f, "particle " + k);

        Vector3 other = Camera.main.WorldToScreenPoint(new Vector3(1, -3, 0));   // each release plays a particle there
        World.Touch(TouchPhase.Began, other.x, other.y);
        World.Touch(TouchPhase.Ended, other.x, other.y);
        var played = Object.FindObjectsOfType<ParticleSystem>().Where(s => s.name == "Particle(Clone)").Select(s => s.transform.position).ToList();
        Assert.Equal(2, played.Count);
        Assert.Contains(played, p => (p - new Vector3(0, 2, -1)).magnitude < 0.01f);
        Assert.Contains(played, p => (p - new Vector3(1, -3, -1)).magnitude < 0.01f);
        World.Run(0.5f);
        Assert.Contains("Number of particle systems: 3", EngineHost.GUILabels);
        Assert.Contains(EngineHost.GUILabels, l => l.StartsWith("Number of particles: ") && int.Parse(l.Substring(21)) is > 0 and <= 144);
        World.NoErrors();
    }
}
