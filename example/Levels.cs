// Scene builders for the example: does the engine's part for the level scenes "Level_1".."Level_73" (build index
// number + 1) and "CustomLevel": the persistent managers, the shared play field (LevelPlayfield.cs), the bricks and
// each special level's script, as the editor's scene files would hold them.
using UnityEngine;

public static partial class Scenes
{
    /// The highest level number the code knows (Level73Manager); GameControl's arrays hold one slot a level.
    public const int LevelCount = 73;

    /// The scene "Level_N". Special levels: 46 Switch, 47 Portal, 49 Level49BricksScript, 50 Level50Manager,
    /// 51 MultiColorBricksRandomizer, 52/53/54 Level52/53/54Manager, 55 Level55Manager, 56 MoveBricks, 57 MoveBricks2,
    /// 58 Lvl58manager, 60 EndlessLevel, 61 MonsterInstantiator (MonsterMovement3, BuildBricks, Monster),
    /// 62 MonsterMovement2, 63 MonsterMovement, 73 Level73Manager; 20, 30 and 40 are high-speed levels.
    public static void BuildLevel(int number)
    {
        AddPersistentManagers();
        GameObject level = BuildPlayfield();
        LevelKit kit = LevelKit.Current;
        level.GetComponentInChildren<Paddle>().highSpeedLevel = number >= 20 && number <= 40 && number % 10 == 0;
        Transform bricks = new GameObject("Bricks").transform;

        switch (number)
        {
            case 46:   // a switch the ball passes reveals hidden bricks
            {
                Rows(number, 3, bricks, kit);
                var hidden = LevelKit.Obj("Switch Bricks", bricks, 0, 0, 0);
                for (int c = 0; c < 10; c++) { kit.MakeBrick("White", hidden.transform, -4.5f + c, 5f); kit.MakeBrick("White", hidden.transform, -4.5f + c, 4.5f); }
                hidden.SetActive(false);
                var sw = LevelKit.Box("Switch", null, 0f, 1.5f, 1f, 1f, SensorLayer, "Untagged", LevelKit.Art(64, 64, Color.green, 64));
                var s = sw.AddComponent<Switch>();
                s.swtch = sw.GetComponent<BoxCollider2D>();
                s.switchbricks = hidden;
                break;
            }
            case 47:   // a pair of portals
            {
                Rows(number, 3, bricks, kit);
                var pair = LevelKit.Obj("Portals", null, 0, 0, 0);
                pair.AddComponent<PortalColor>().color = Color.cyan;
                Portal a = MakePortal("Portal A", pair.transform, -3.5f, 1f, kit), b = MakePortal("Portal B", pair.transform, 3.5f, 4f, kit);
                a.otherPortal = b.gameObject;
                b.otherPortal = a.gameObject;
                break;
            }
            case 49: Multicolour(5, bricks, kit); LevelKit.Obj("Level49 Bricks Script", null, 0, 0, 0).AddComponent<Level49BricksScript>(); break;
            case 51: Multicolour(5, bricks, kit); LevelKit.Obj("MultiColor Bricks Randomizer", null, 0, 0, 0).AddComponent<MultiColorBricksRandomizer>(); break;
            case 52: Multicolour(5, bricks, kit); LevelKit.Obj("Level52 Manager", null, 0, 0, 0).AddComponent<Level52Manager>(); break;
            case 53: Multicolour(5, bricks, kit); LevelKit.Obj("Level53 Manager", null, 0, 0, 0).AddComponent<Level53Manager>(); break;
            case 54: Multicolour(3, bricks, kit); LevelKit.Obj("Level54 Manager", null, 0, 0, 0).AddComponent<Level54Manager>(); break;
            case 58: Multicolour(5, bricks, kit); LevelKit.Obj("Lvl58 Manager", null, 0, 0, 0).AddComponent<Lvl58manager>(); break;
            case 50:   // breaking the black brick slides the hidden group in from the left (to x 14)
            {
                Rows(number, 3, bricks, kit);
                var m = LevelKit.Obj("Level50 Manager", null, 0, 0, 0).AddComponent<Level50Manager>();
                m.blackBrick = kit.MakeBrick("Black", bricks, 0f, 5.5f).GetComponent<Brick>();
                var sliding = LevelKit.Obj("Sliding Bricks", bricks, 0, 0, 0);
                for (int c = 0; c < 10; c++) { kit.MakeBrick("Orange", sliding.transform, -18.5f + c, 4.5f); kit.MakeBrick("Yellow", sliding.transform, -18.5f + c, 4f); }
                m.bricks = sliding;
                break;
            }
            case 55:   // two groups slide across each other (left one to x -10, right one to x 11)
            {
                var m = LevelKit.Obj("Level55 Manager", null, 0, 0, 0).AddComponent<Level55Manager>();
                var left = LevelKit.Obj("Left Bricks", bricks, 0, 0, 0);
                var right = LevelKit.Obj("Right Bricks", bricks, 0, 0, 0);
                for (int c = 0; c < 5; c++)
                {
                    kit.MakeBrick("Red", left.transform, 5.5f + c, 7.5f); kit.MakeBrick("Red", left.transform, 5.5f + c, 7f);
                    kit.MakeBrick("Blue", right.transform, -10.5f + c, 6f); kit.MakeBrick("Blue", right.transform, -10.5f + c, 5.5f);
                }
                for (int c = 0; c < 10; c += 3) kit.MakeBrick("Gold", bricks, -4.5f + c, 4f);
                m.leftBricks = left;
                m.rightBricks = right;
                break;
            }
            case 56:   // a formation bouncing left-right and up-down
            {
                var f = LevelKit.Obj("Formation", bricks, 0, 0, 0);
                for (int r = 0; r < 4; r++) for (int c = 0; c < 8; c++) kit.MakeBrick(BrickColours[r], f.transform, -3.5f + c, 7f - 0.5f * r);
                var mb = f.AddComponent<MoveBricks>();
                mb.maxRight = 1; mb.maxLeft = -1; mb.maxUp = 1; mb.maxDown = -1;
                mb.formationSpeedX = 1f; mb.formationSpeedY = 0.5f;
                break;
            }
            case 57:   // a formation following a path of offsets
            {
                var f = LevelKit.Obj("Formation", bricks, 0, 0, 0);
                for (int r = 0; r < 3; r++) for (int c = 0; c < 6; c++) kit.MakeBrick(BrickColours[r + 4], f.transform, -2.5f + c, 7.5f - 0.5f * r);
                var mb = f.AddComponent<MoveBricks2>();
                mb.moveUnits = new[] { new Vector3(2, 0, 0), new Vector3(0, -1, 0), new Vector3(-4, 0, 0), new Vector3(0, 1, 0) };
                mb.speed = 1f;
                break;
            }
            case 60:   // endless: a new row of blue bricks whenever fewer than 2 are left
            {
                Rows(number, 3, bricks, kit);
                var row = new GameObject("Blue Brick Row");
                for (int c = 0; c < 10; c++) kit.MakeBrick("Blue", row.transform, -4.5f + c, 8f);
                var e = LevelKit.Obj("Endless Level", null, 0, 0, 0).AddComponent<EndlessLevel>();
                e.lvlmanager = level.GetComponentInChildren<LevelManager>().gameObject;
                e.bluebrickrow = EngineHost.Prefab(row);
                break;
            }
            case 61:   // monsters spawned once play starts: walkers, droppers and builders (room above the bricks)
            {
                Rows(number, 3, bricks, kit, 5.5f);
                var mi = LevelKit.Obj("Monster Instantiator", null, 0, 0, 0).AddComponent<MonsterInstantiator>();
                int obstacles = (1 << BrickLayer) | (1 << UnbreakableLayer) | (1 << WallLayer) | (1 << MonsterLayer);
                var walker = MonsterObject("Monster", 0.5f, 0.5f, Color.green);
                walker.AddComponent<MonsterMovement3>().hitLayers = obstacles;
                var dropper = MonsterObject("Drop Monster", 0.5f, 0.5f, Color.red);
                var drop = dropper.AddComponent<MonsterMovement3>();
                drop.hitLayers = obstacles;
                drop.thingDropped = kit.LoseLife;
                var builder = MonsterObject("Build Monster", 1f, 0.5f, Color.cyan);
                var build = builder.AddComponent<BuildBricks>();
                build.hitLayers = obstacles;
                build.brick = kit.BrickPrefab("Multi");
                mi.monster = new[] { EngineHost.Prefab(walker), EngineHost.Prefab(dropper), EngineHost.Prefab(builder) };
                mi.onlyMove = false;   // none of the flags: all three kinds mixed
                mi.firstInstantiation = 2f; mi.instantiationFrecuency = 4f; mi.monsterSpeed = 1f;
                mi.secsUntilFirstDrop = 2f; mi.secsBetweenDrops = 4f; mi.thingToDrop = kit.LoseLife;
                mi.secUntilFirstBrick = 2f; mi.secBetweenBricks = 3f; mi.brickType = kit.BrickPrefab("Multi");
                break;
            }
            case 62:   // two monsters of the older walk (MonsterMovement2) enter from the top
            {
                Rows(number, 3, bricks, kit);
                foreach (float x in new[] { -3f, 3f })
                {
                    var m = MonsterObject("Monster", 0.5f, 0.5f, Color.magenta);
                    m.transform.position = new Vector3(x, 9.75f, 0);
                    var mm = m.AddComponent<MonsterMovement2>();
                    mm.hitLayers = (1 << BrickLayer) | (1 << UnbreakableLayer) | (1 << WallLayer) | (1 << MonsterLayer);
                    mm.speed = 1f;
                }
                break;
            }
            case 63:   // two monsters of the first walk (MonsterMovement): random one-unit steps
            {
                Rows(number, 3, bricks, kit);
                foreach (float x in new[] { -2.5f, 2.5f })
                {
                    var m = MonsterObject("Monster", 0.5f, 0.5f, Color.yellow);
                    m.transform.position = new Vector3(x, 2f, 0);
                    var mm = m.AddComponent<MonsterMovement>();
                    mm.hitLayers = (1 << BrickLayer) | (1 << UnbreakableLayer) | (1 << WallLayer);   // not its own layer: its rays start inside it
                    mm.startMovementTime = 1f; mm.repeatMovementTime = 1.5f; mm.movementDistance = 1f; mm.speed = 1f;
                }
                break;
            }
            case 73:   // three rockets fall once play starts
            {
                Rows(number, 4, bricks, kit);
                var m = LevelKit.Obj("Level73 Manager", null, 0, 0, 0).AddComponent<Level73Manager>();
                m.rocket = kit.FireMissile;
                m.smoke = kit.Particle;
                break;
            }
            default:
                Rows(number, 3 + (number - 1) % 4, bricks, kit);
                break;
        }
    }

    /// The scene "CustomLevel": CustomLevelLoader builds the bricks of the level named in PersistentCustomLevelVar
    /// (carried over from the showcase or the editor; a scene started directly has an empty name) from the level server.
    public static void BuildCustomLevel()
    {
        AddPersistentManagers();
        new GameObject("PersistentCustomLevelVar").AddComponent<PersistentCustomLevelVar>();
        BuildPlayfield();
        var bricks = new GameObject("Bricks");
        var loader = new GameObject("Custom Level Loader").AddComponent<CustomLevelLoader>();
        loader.RedBrick = BrickPrefab("Red"); loader.OrangeBrick = BrickPrefab("Orange"); loader.YellowBrick = BrickPrefab("Yellow");
        loader.LightGreenBrick = BrickPrefab("LightGreen"); loader.GreenBrick = BrickPrefab("Green");
        loader.LightBlueBrick = BrickPrefab("LightBlue"); loader.BlueBrick = BrickPrefab("Blue"); loader.PinkBrick = BrickPrefab("Pink");
        loader.PurpleBrick = BrickPrefab("Purple"); loader.WhiteBrick = BrickPrefab("White"); loader.BlackBrick = BrickPrefab("Black");
        loader.SilverBrick = BrickPrefab("Silver"); loader.GoldBrick = BrickPrefab("Gold");
        loader.brickContainer = bricks;
    }

    // Rows of ten bricks from y top (7.5) down, colours and gaps varied by the level number; from level 5 a row of gold
    // (unbreakable) bricks below, from level 10 some silver (three-hit) bricks on top.
    static void Rows(int number, int rows, Transform bricks, LevelKit kit, float top = 7.5f)
    {
        for (int r = 0; r < rows; r++)
        {
            string colour = BrickColours[(number + r) % 11];
            for (int c = 0; c < 10; c++)
            {
                if (number > 3 && (3 * c + 7 * r + number) % 9 == 0) continue;
                kit.MakeBrick(number >= 10 && r == 0 && c % 3 == 1 ? "Silver" : colour, bricks, -4.5f + c, top - 0.5f * r);
            }
        }
        if (number >= 5)
            for (int c = 0; c < 10; c++)
                if ((c + number) % 4 == 0) kit.MakeBrick("Gold", bricks, -4.5f + c, top - 0.5f - 0.5f * rows);
    }

    // Rows of multicolour bricks, whose hits and colours the level's randomiser sets in Awake.
    static void Multicolour(int rows, Transform bricks, LevelKit kit)
    {
        for (int r = 0; r < rows; r++)
            for (int c = 0; c < 10; c++) kit.MakeBrick("Multi", bricks, -4.5f + c, 7.5f - 0.5f * r);
    }

    static Portal MakePortal(string name, Transform pair, float x, float y, LevelKit kit)
    {
        var go = LevelKit.Obj(name, pair, x, y, 0);
        go.layer = SensorLayer;
        go.AddComponent<SpriteRenderer>().sprite = LevelKit.Art(64, 64, Color.cyan, 64);
        go.AddComponent<CircleCollider2D>().isTrigger = true;
        LevelKit.Obj("Portal Glow", go.transform, 0, 0, 0).AddComponent<ParticleSystem>();
        var portal = go.AddComponent<Portal>();
        portal.puff = kit.Particle;
        return portal;
    }

    // A monster body (tag Monster, layer 18, trigger box, Monster): what balls, bullets and missiles destroy.
    static GameObject MonsterObject(string name, float w, float h, Color colour)
    {
        var go = LevelKit.Box(name, null, 0f, 0f, w, h, MonsterLayer, "Monster", LevelKit.Art(64, 64, colour, 128));
        go.AddComponent<Monster>();
        return go;
    }
}
