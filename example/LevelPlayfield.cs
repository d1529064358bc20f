// Scene builders for the example: does the engine's part for the play field every level scene shares (camera,
// walls, paddle and ball, launch line, level manager and its UI, sound, rockets, prefabs), as the editor's scene
// and prefab files would hold them. Art and sound are blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    // Layers the scripts test (ColliderBall: 13 sensor, 14 brick, 15 unbreakable, 16 wall, 18 monster).
    public const int BallLayer = 8, PowerUpLayer = 9, BulletLayer = 10, MissileLayer = 11, PaddleLayer = 12,
        SensorLayer = 13, BrickLayer = 14, UnbreakableLayer = 15, WallLayer = 16, MonsterLayer = 18;

    /// The persistent managers a scene holds (GameControl, Music with MusicPlayer, ads, sign-in); the first copies
    /// survive scene loads and later ones destroy themselves. Call it first in a builder: others read them in Awake.
    public static void AddPersistentManagers()
    {
        // Each manager gets its own parentless root object, so its lifetime is not tied to the
        // "Level" root that BuildPlayfield makes later.
        new GameObject("GameControl").AddComponent<GameControl>();
        var music = new GameObject("Music");
        // The Music object's AudioSource loops a placeholder clip at volume 0.2 on Unity's 0..1
        // scale.
        var source = music.AddComponent<AudioSource>();
        source.clip = new AudioClip("Music");
        source.loop = true;
        source.volume = 0.2f;
        // Music's musicChange is a clip separate from the one the AudioSource loops.
        music.AddComponent<Music>().musicChange = new AudioClip("MusicChange");
        music.AddComponent<MusicPlayer>();
        new GameObject("GoogleMobileAdsManager").AddComponent<GoogleMobileAdsManager>();
        new GameObject("FacebookManager").AddComponent<FacebookManager>();
    }

    /// The play field under a root object "Level": main camera, walls, lose collider, paddle, launch line, level
    /// manager with its canvas and panels, sound, particles, leaderboard, and (if eventSystem) an EventSystem.
    /// Also makes this build's prefabs (ball, power-ups, bullet, missile, bricks: see BrickPrefab). The LevelEditor's
    /// play test can use EngineHost.Prefab(BuildPlayfield(false)) as PlayTestLevel.Level.
    public static GameObject BuildPlayfield(bool eventSystem = true)
    {
        // The constructor builds every prefab, and assigning Current first lets the static
        // Scenes.BrickPrefab and the level builders reach this same kit. A second call replaces
        // Current with a fresh kit whose brick cache starts empty, so brick prefabs from the
        // earlier kit are not reused.
        var kit = LevelKit.Current = new LevelKit();
        // walls = 1 << 16 = 65536 and bricks = (1 << 14) | (1 << 15) = 16384 + 32768 = 49152.
        // Together they make the launch line's ray mask below.
        int walls = 1 << WallLayer, bricks = (1 << BrickLayer) | (1 << UnbreakableLayer);
        // The project's layer matrix: balls, power-ups and bullets don't touch their own kind, and only balls go
        // through portals and switches (sensors).
        Physics2D.IgnoreLayerCollision(BallLayer, BallLayer, true);
        Physics2D.IgnoreLayerCollision(PowerUpLayer, PowerUpLayer, true);
        Physics2D.IgnoreLayerCollision(BulletLayer, BulletLayer, true);
        // These calls are global Physics2D settings, not tied to this root. The Ball/Sensor pair
        // is not touched here.
        Physics2D.IgnoreLayerCollision(SensorLayer, PowerUpLayer, true);
        Physics2D.IgnoreLayerCollision(SensorLayer, BulletLayer, true);
        Physics2D.IgnoreLayerCollision(SensorLayer, MissileLayer, true);

        // Everything built in this method sits under this root, which is what gets returned (and
        // can be turned into a prefab).
        var root = new GameObject("Level");
        Transform r = root.transform;

        // A 12-unit wide column (9:16), so the camera shows y -10.67..10.67; AdjustCamera letterboxes it.
        var cam = MenuCamera(r);
        var shake = cam.gameObject.AddComponent<ScreenShake>();
        shake.camTransform = cam.transform;
        // shakeDuration starts at 0.
        shake.shakeDuration = 0f;

        // Walls: 0.5 wide beside the 11-unit play area (the paddle's clamp), the top one above the monsters' lane.
        LevelKit.Box("Left Wall", r, -5.75f, -0.5f, 0.5f, 21f, WallLayer, "Walls", LevelKit.Art(16, 512, Color.gray, 24));
        // Left wall spans x -6..-5.5 and right wall 5.5..6, leaving an inner width of 11. Each is
        // 21 high around y -0.5, so it spans y -11..10. The 16x512 art at 24 ppu is about 0.67 x
        // 21.3 units, so the sprite does not match the collider exactly.
        LevelKit.Box("Right Wall", r, 5.75f, -0.5f, 0.5f, 21f, WallLayer, "Walls", LevelKit.Art(16, 512, Color.gray, 24));
        // Top wall spans y 9.5..10 and x -6..6, closing the column over both side walls.
        LevelKit.Box("Top Wall", r, 0f, 9.75f, 12f, 0.5f, WallLayer, "Walls", LevelKit.Art(384, 16, Color.gray, 32));
        // Spans x -8..8 and y -10..-9, wider than the outer walls. Layer 0 and null art mean it
        // has no SpriteRenderer and no wall layer, so it is invisible and outside every mask built
        // here.
        var loseGo = LevelKit.Box("Lose Collider", r, 0f, -9.5f, 16f, 1f, 0, "LoseCollider", null);
        var lose = loseGo.AddComponent<LoseCollider>();

        // 300x50 pixels at 100 ppu is 3 x 0.5 units, the same as the collider. The paddle rests at
        // y -5.5.
        var paddleGo = LevelKit.Box("Paddle", r, 0f, -5.5f, 3f, 0.5f, PaddleLayer, "Untagged", LevelKit.Art(300, 50, Color.white, 100));
        paddleGo.AddComponent<Rigidbody2D>();
        paddleGo.AddComponent<Animator>();
        paddleGo.AddComponent<BigPaddle>();
        var paddle = paddleGo.AddComponent<Paddle>();
        // ball and ball1 both hold the ColliderBall of the kit's ball prefab, not of an object in
        // the scene.
        paddle.ball = paddle.ball1 = kit.Ball.GetComponent<ColliderBall>();
        // 1 << 8 = 256: only the ball layer.
        paddle.hitLayers = 1 << BallLayer;
        paddle.bullet = kit.Bullet;
        paddle.magField = kit.MagField;
        paddle.missile = kit.Missile;
        // 400x50 at 100 ppu is 4 x 0.5 units. The collider keeps its 3-unit width unless a script
        // changes it.
        paddle.bigPaddle = LevelKit.Art(400, 50, Color.white, 100);
        // This is the sprite Box just put on the paddle, so switching back to it restores the
        // starting look.
        paddle.smallPaddle = paddleGo.GetComponent<SpriteRenderer>().sprite;
        paddle.camera = cam;

        var launchGo = LevelKit.Obj("Launch Manager", r, 0, 0, 0);
        var line = launchGo.AddComponent<LineRenderer>();
        line.material = new Material("LaunchLine");
        var launch = launchGo.AddComponent<LaunchManager>();
        launch.camera = cam;
        launch.lineRenderer = line;
        // Mask 65536 | 49152 = 114688: walls and both brick layers. Monsters, paddle and sensors
        // are left out.
        launch.hitLayers = walls | bricks;

        var audioGo = LevelKit.Obj("Audio Central", r, 0, 0, 0);
        // With playOnAwake off, this source stays silent when the scene starts.
        audioGo.AddComponent<AudioSource>().playOnAwake = false;
        var audio = audioGo.AddComponent<AudioCentral>();
        audio.PowerUpPick = new AudioClip("PowerUpPick"); audio.GunShot = new AudioClip("GunShot");
        audio.RocketShot = new AudioClip("RocketShot"); audio.RocketExplosion = new AudioClip("RocketExplosion");
        audio.WinLevel = new AudioClip("WinLevel"); audio.LoseLevel = new AudioClip("LoseLevel");
        audio.LoseLife = new AudioClip("LoseLife"); audio.StartNewLevel = new AudioClip("StartNewLevel");
        audio.ButtonClick = new AudioClip("ButtonClick"); audio.PaddleBounce = new AudioClip("PaddleBounce");
        audio.BallHitWall = new AudioClip("BallHitWall"); audio.Star1 = new AudioClip("Star1");
        audio.Star2 = new AudioClip("Star2"); audio.Star3 = new AudioClip("Star3");
        audio.newHighScore = new AudioClip("NewHighScore"); audio.UnbreakableBrick = new AudioClip("UnbreakableBrick");
        audio.PowerUpDrop = new AudioClip("PowerUpDrop");
        // Thirteen slots, named BrickDestroyed1..BrickDestroyed13 (i = 0 gives "BrickDestroyed1"),
        // the same count as BrickColours.
        audio.BrickDestroyed = new AudioClip[13];
        for (int i = 0; i < 13; i++) audio.BrickDestroyed[i] = new AudioClip("BrickDestroyed" + (i + 1));

        var particleGo = LevelKit.Obj("Play Particle", r, 0, 0, 0);
        var playParticle = particleGo.AddComponent<PlayParticle>();
        // This is the same particle prefab the kit gives bricks as smoke and portals as puff.
        playParticle.particlePrefab = kit.Particle;
        playParticle.level = root;

        var lmGo = LevelKit.Obj("Level Manager", r, 0, 0, 0);
        var lm = lmGo.AddComponent<LevelManager>();
        // These are the same eight power-up prefabs that MakeBrick gives every breakable brick.
        lm.bPaddle = kit.BigPaddle; lm.mField = kit.MagneticField; lm.mBall = kit.MultiBall; lm.gun = kit.Gun;
        lm.fireball = kit.Fireball; lm.loseLife = kit.LoseLife; lm.speed = kit.Speed; lm.rocket = kit.FireMissile;
        // The three star sprites are identical placeholders. The HUD's PWS Stars and the win
        // screen reuse these exact objects, so changing one here changes both.
        lm.oneStar = LevelKit.Art(300, 100, Color.yellow, 100);
        lm.twoStars = LevelKit.Art(300, 100, Color.yellow, 100);
        lm.threeStars = LevelKit.Art(300, 100, Color.yellow, 100);

        var dbGo = LevelKit.Obj("Database", r, 0, 0, 0);
        // dbControl and FBScript share one object. Its leaderboard row prefab is the kit's
        // ScoreEntry, whose children are FriendName, FriendScore, PlayerPosition and FriendAvatar.
        var db = dbGo.AddComponent<dbControl>();
        dbGo.AddComponent<FBScript>();
        db.smileyFace = LevelKit.Art(128, 128, Color.yellow, 100);
        db.scoreEntryPanel = kit.ScoreEntry;

        // This runs after lm, lose, audio and db exist, because the canvas builder fills their UI
        // fields.
        BuildLevelCanvas(r, lm, lose, audio, db, kit);

        // uGUI buttons get no clicks without an EventSystem in the scene, so skipping it only
        // makes sense where one already exists.
        if (eventSystem) LevelKit.Obj("EventSystem", r, 0, 0, 0).AddComponent<EventSystem>();
        return root;
    }

    // The level's canvas: HUD (scores, lives, rainbow bar, pause and rocket buttons) and its panels, in screen pixels
    // of the 1080x1920 layout; panels later in the hierarchy are drawn (and hit) on top of the HUD.
    static void BuildLevelCanvas(Transform parent, LevelManager lm, LoseCollider lose, AudioCentral audio, dbControl db, LevelKit kit)
    {
        var canvasGo = new GameObject("Canvas", typeof(RectTransform));
        canvasGo.transform.SetParent(parent, false);
        // The canvas rect is centred at (540, 960) with size 1080x1920, covering 0..1080 by
        // 0..1920. That is why every Ui position below is a pixel centre in that layout.
        var crt = (RectTransform)canvasGo.transform;
        crt.position = new Vector3(540, 960, 0);
        crt.sizeDelta = new Vector2(1080, 1920);
        canvasGo.AddComponent<Canvas>();
        canvasGo.AddComponent<CanvasScaler>();
        canvasGo.AddComponent<AdjustCanvas>();
        Transform c = canvasGo.transform;
        // panelArt is black at 60% alpha. buttonArt is one white sprite shared by every button and
        // the life icons.
        Sprite panelArt = LevelKit.Art(64, 64, new Color(0, 0, 0, 0.6f), 100), buttonArt = LevelKit.Art(64, 32, Color.white, 100);

        // HUD
        var hud = LevelKit.Ui("Level Screen", c, 540, 960, 1080, 1920).gameObject;
        lm.levelScreen = hud;
        Transform h = hud.transform;
        // The top row of texts is centred at y 1850, 70 px below the layout's top edge.
        lm.levelNumberText = LevelKit.Label("Level Number", h, 200, 1850, 200, 80, "1");
        lm.levelScoreText = LevelKit.Label("Level Score", h, 540, 1850, 300, 80, "0");
        lm.highLevelScoreText = LevelKit.Label("High Level Score", h, 540, 1790, 300, 50, "0");
        lm.highScoreText = LevelKit.Label("High Score", h, 840, 1850, 250, 80, "0");
        lose.life1 = LevelKit.Picture("Life 1", h, 60, 1770, 60, 60, buttonArt);
        lose.life2 = LevelKit.Picture("Life 2", h, 130, 1770, 60, 60, buttonArt);
        // lifes holds the same two Images in order, life1 then life2.
        lose.lifes = new[] { lose.life1, lose.life2 };
        lose.canvas = canvasGo;
        audio.rainbowBar = new Image[12];
        for (int i = 0; i < 12; i++)
        {
            // Bar i sits at x = 320 + 40i, so the first is at 320 and the twelfth at 760. At 36
            // wide, each pair is 4 px apart.
            audio.rainbowBar[i] = LevelKit.Picture("Rainbow " + (i + 1), h, 320 + i * 40, 1730, 36, 20, buttonArt);
            audio.rainbowBar[i].enabled = false;
            // The bars start hidden, and with raycastTarget off they cannot take touches meant for
            // the HUD.
            audio.rainbowBar[i].raycastTarget = false;
        }
        LevelKit.MakeButton("Pause Button", h, 1010, 1850, 100, 100, buttonArt, lm.ShowPauseMenu);
        // The listener is added afterwards because RocketManager must exist on the button before
        // its HandleRockets can be registered.
        var rocketButton = LevelKit.MakeButton("Rocket Button", h, 990, 110, 140, 140, buttonArt, null);
        rocketButton.gameObject.AddComponent<RocketButton>();
        var rockets = rocketButton.gameObject.AddComponent<RocketManager>();
        rocketButton.onClick.AddListener(rockets.HandleRockets);
        // This label is a child of the button. The button spans x 920..1060 and y 40..180, so
        // (1040, 160) is its top-right corner.
        rockets.RocketsText = LevelKit.Label("Rockets Text", rocketButton.transform, 1040, 160, 40, 40, "0");
        lm.rocketManager = rockets;
        // Starts with the one-star sprite and is hidden until shown.
        lm.PWSStars = LevelKit.Picture("PWS Stars", h, 540, 1150, 600, 200, lm.oneStar);
        lm.PWSStars.gameObject.SetActive(false);
        lm.PWSExp = LevelKit.Label("PWS Exp", h, 540, 950, 400, 100, "0");
        lm.PWSExp.gameObject.SetActive(false);
        lm.newHighScore = LevelKit.Label("New High Score", h, 540, 820, 400, 80, "New high score!");
        lm.newHighScore.gameObject.SetActive(false);

        // Pre-level screen: shown once a run; asks to sign in.
        var pre = LevelKit.Panel("Pre Level Screen", c, panelArt, true);
        var preManager = pre.AddComponent<PreLevelScreenManager>();
        lm.preLevelScreen = pre;
        var notLogged = LevelKit.Ui("FB Not Logged", pre.transform, 540, 1000, 900, 600).gameObject;
        // The lambda reads FacebookManager.Instance at click time, not while the scene is being
        // built.
        LevelKit.MakeButton("Login Button", notLogged.transform, 540, 1000, 500, 150, buttonArt,
            () => FacebookManager.Instance.FBLogin());
        preManager.FBNotLogged = notLogged;
        // Both sign-in texts share one rect and start hidden, so the two can stand in the same
        // place.
        preManager.FBFirstLogText = LevelKit.Label("FB First Log Text", notLogged.transform, 540, 1200, 800, 100,
            "Sign in to get 3 free rockets").gameObject;
        preManager.FBFirstLogText.SetActive(false);
        preManager.FBSecondLogText = LevelKit.Label("FB Second Log Text", notLogged.transform, 540, 1200, 800, 100,
            "Sign in to see your friends' scores").gameObject;
        preManager.FBSecondLogText.SetActive(false);
        // FBLogged hangs from the panel itself, not from FB Not Logged, so hiding that group
        // leaves it alone.
        preManager.FBLogged = LevelKit.Label("FB Logged", pre.transform, 540, 1200, 800, 100, "Signed in").gameObject;
        preManager.FBLogged.SetActive(false);
        LevelKit.MakeButton("Play Button", pre.transform, 540, 600, 500, 150, buttonArt, lm.HidePreLevelScreen);

        // Pause menu, with the music and sound toggles.
        var pause = LevelKit.Panel("Pause Menu", c, panelArt, false);
        lm.pauseMenu = pause;
        // Four buttons 150 high, centred 200 px apart at y 1200, 1000, 800 and 600, leaving 50 px
        // gaps.
        LevelKit.MakeButton("Resume Button", pause.transform, 540, 1200, 500, 150, buttonArt, lm.HidePauseMenu);
        LevelKit.MakeButton("Replay Button", pause.transform, 540, 1000, 500, 150, buttonArt, lm.ReplayLevel);
        // The lambda passes the scene name "LevelSelect".
        LevelKit.MakeButton("Level Select Button", pause.transform, 540, 800, 500, 150, buttonArt, () => lm.LoadLevel("LevelSelect"));
        LevelKit.MakeButton("Quit Button", pause.transform, 540, 600, 500, 150, buttonArt, lm.QuitRequest);
        // The options, menu and level select panels open from here; built last, they lie over the pause menu.
        LevelKit.MakeButton("Options Button", pause.transform, 220, 1450, 280, 130, buttonArt, lm.ShowOptionsPanel);
        LevelKit.MakeButton("Menu Button", pause.transform, 540, 1450, 280, 130, buttonArt, lm.ShowMenu);
        LevelKit.MakeButton("Level Select Panel Button", pause.transform, 860, 1450, 280, 130, buttonArt, lm.ShowLevelSelect);
        var musicGo = LevelKit.Ui("Music Buttons", pause.transform, 540, 400, 400, 150).gameObject;
        var musicButton = musicGo.AddComponent<MusicButton>();
        musicButton.musicOnSprite = LevelKit.Art(64, 64, Color.green, 100);
        musicButton.musicOffSprite = LevelKit.Art(64, 64, Color.red, 100);
        musicButton.soundOnSprite = LevelKit.Art(64, 64, Color.green, 100);
        musicButton.soundOffSprite = LevelKit.Art(64, 64, Color.red, 100);
        // The icons start with the "on" sprites and call MusicOff and SoundOff. At x 440 and 640,
        // 120 wide, they lie inside the 340..740 group.
        var musicIcon = LevelKit.MakeButton("Music Icon", musicGo.transform, 440, 400, 120, 120, musicButton.musicOnSprite, musicButton.MusicOff);
        var soundIcon = LevelKit.MakeButton("Sound Icon", musicGo.transform, 640, 400, 120, 120, musicButton.soundOnSprite, musicButton.SoundOff);
        // These are the Images MakeButton created on the two icons.
        musicButton.currentMusicSprite = musicIcon.GetComponent<Image>();
        musicButton.currentSoundSprite = soundIcon.GetComponent<Image>();

        // Win screen: stars, scores, leaderboard of friends, the rating prompt.
        var win = LevelKit.Panel("Win Screen", c, panelArt, false);
        lm.winScreen = win;
        Transform w = win.transform;
        // Starts with no sprite.
        var stars = LevelKit.Picture("Win Stars", w, 540, 1500, 600, 200, null);
        var winStars = stars.gameObject.AddComponent<WinScreenStars>();
        winStars.noStar = LevelKit.Art(300, 100, Color.gray, 100);
        // These are the same sprite objects as the LevelManager's stars.
        winStars.oneStar = lm.oneStar; winStars.twoStars = lm.twoStars; winStars.threeStars = lm.threeStars;
        winStars.congratulations = LevelKit.Picture("Congratulations", w, 540, 1700, 600, 120, null);
        winStars.good = LevelKit.Art(300, 60, Color.white, 100);
        winStars.great = LevelKit.Art(300, 60, Color.white, 100);
        winStars.excellent = LevelKit.Art(300, 60, Color.white, 100);
        lm.wlevelScoreText = LevelKit.Label("Level Score", w, 540, 1350, 400, 80, "0");
        lm.whighLevelScoreText = LevelKit.Label("High Level Score", w, 540, 1280, 400, 60, "0");
        lm.whighScoreText = LevelKit.Label("High Score", w, 540, 1210, 400, 60, "0");
        lm.wextraLevelExp = LevelKit.Label("Extra Level Exp", w, 540, 1140, 400, 60, "0");
        lm.wfinalLevelExp = LevelKit.Label("Final Level Exp", w, 540, 1060, 400, 80, "0");
        var scores = LevelKit.Picture("Scores", w, 540, 800, 1000, 260, panelArt).gameObject;
        var scroll = scores.AddComponent<ScrollRect>();
        // A zero-wide, 240-high rect that serves as the ScrollRect's content. dbControl receives
        // it as the parent object for leaderboard rows.
        var list = LevelKit.Ui("Score List", scores.transform, 540, 800, 0, 240);
        scroll.content = list;
        // scrollView points back at its own object.
        scores.AddComponent<CenterScores>().scrollView = scores;
        db.scoreScrollList = list.gameObject;
        db.scrollRect = scroll;
        // Next, Replay and Level Select sit at x 800, 540 and 280.
        LevelKit.MakeButton("Next Button", w, 800, 500, 300, 150, buttonArt, lm.LoadNextLevel);
        LevelKit.MakeButton("Replay Button", w, 540, 500, 200, 150, buttonArt, lm.ReplayLevel);
        LevelKit.MakeButton("Level Select Button", w, 280, 500, 300, 150, buttonArt, () => lm.LoadLevel("LevelSelect"));
        var rate = LevelKit.Picture("Rate App", w, 540, 250, 1000, 400, panelArt).gameObject;
        var rateApp = rate.AddComponent<RateAppManager>();
        rateApp.starsOnSprite = LevelKit.Art(64, 64, Color.yellow, 100);
        rateApp.starsOffSprite = LevelKit.Art(64, 64, Color.gray, 100);
        rateApp.starsGameobjects = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // A copy is made on each pass so every lambda keeps its own count, 1..5. The for
            // loop's i is one shared variable that ends at 5, so capturing it would make every
            // star call SetStars(5).
            int stars1 = i + 1;
            // Star i is centred at x = 300 + 120i: 300, 420, 540, 660 and 780.
            rateApp.starsGameobjects[i] = LevelKit.MakeButton("Star " + stars1, rate.transform, 300 + i * 120, 320, 100, 100,
                rateApp.starsOffSprite, () => rateApp.SetStars(stars1)).gameObject;
        }
        rateApp.rateNow = LevelKit.MakeButton("Rate Now Button", rate.transform, 540, 200, 300, 100, buttonArt, rateApp.RateNow);
        // Rate Now starts disabled.
        rateApp.rateNow.interactable = false;
        LevelKit.MakeButton("No Thanks Button", rate.transform, 220, 100, 250, 80, buttonArt, rateApp.NoThanks);
        LevelKit.MakeButton("Remind Later Button", rate.transform, 860, 100, 250, 80, buttonArt, rateApp.RemindLater);

        var loseScreen = LevelKit.Panel("Lose Screen", c, panelArt, false);
        lm.loseScreen = loseScreen;
        LevelKit.MakeButton("Replay Button", loseScreen.transform, 540, 1000, 500, 150, buttonArt, lm.ReplayLevel);
        LevelKit.MakeButton("Level Select Button", loseScreen.transform, 540, 800, 500, 150, buttonArt, () => lm.LoadLevel("LevelSelect"));

        // Add-rocket menu: a rewarded video, a tweet or a shared screenshot give rockets.
        var addRocket = LevelKit.Panel("Add Rocket Menu", c, panelArt, false);
        lm.addRocketMenu = addRocket;
        // Passing null skips MakeButton's listener, so the listener can be added once the
        // component exists on the button.
        var video = LevelKit.MakeButton("Watch Video Button", addRocket.transform, 540, 1200, 500, 150, buttonArt, null);
        video.onClick.AddListener(video.gameObject.AddComponent<RewardedVideoManager>().PlayRewardedVideo);
        var tweet = LevelKit.MakeButton("Tweet Button", addRocket.transform, 540, 1000, 500, 150, buttonArt, null);
        tweet.onClick.AddListener(tweet.gameObject.AddComponent<SocialManager>().ShareToTwitter);
        var share = LevelKit.MakeButton("Share Button", addRocket.transform, 540, 800, 500, 150, buttonArt, null);
        // On the canvas, not in the menu: ButtonShare hides the menu, then runs its coroutine.
        var shareCanvas = canvasGo.AddComponent<ShareImageCanvas>();
        shareCanvas.AddRocketMenu = addRocket;
        // mensaje is the text that goes with the shared screenshot.
        shareCanvas.mensaje = "Play with me!";
        share.onClick.AddListener(shareCanvas.ButtonShare);
        LevelKit.MakeButton("Close Button", addRocket.transform, 540, 600, 500, 150, buttonArt, lm.HideAddRocketMenu);

        var accept = LevelKit.Panel("Accept Reward Menu", c, panelArt, false);
        accept.AddComponent<AcceptAds>();
        lm.acceptRewardMenu = accept;
        LevelKit.Label("Reward Text", accept.transform, 540, 1100, 800, 100, "You got rockets!");
        LevelKit.MakeButton("Accept Button", accept.transform, 540, 900, 500, 150, buttonArt, lm.HideAcceptRewardMenu);

        lm.adMenu = LevelKit.Panel("Ad Menu", c, panelArt, false);
        // lose.ads and lm.adMenu are the same panel.
        lose.ads = lm.adMenu;
        // These four panels come after the pause menu in the hierarchy, so they draw and take
        // clicks above it. Each has a close button at (540, 600).
        lm.optionsTint = LevelKit.Panel("Options Tint", c, panelArt, false);
        lm.optionsPanel = LevelKit.Panel("Options Panel", c, panelArt, false);
        LevelKit.MakeButton("Close Button", lm.optionsPanel.transform, 540, 600, 500, 150, buttonArt, lm.HideOptionsPanel);
        lm.menuPanel = LevelKit.Panel("Menu Panel", c, panelArt, false);
        LevelKit.MakeButton("Close Button", lm.menuPanel.transform, 540, 600, 500, 150, buttonArt, lm.HideMenu);
        lm.levelSelect = LevelKit.Panel("Level Select Panel", c, panelArt, false);
        LevelKit.MakeButton("Close Button", lm.levelSelect.transform, 540, 600, 500, 150, buttonArt, lm.HideLevelSelect);
        var loading = LevelKit.Panel("Loading Screen", c, panelArt, false);
        // LevelManager receives the panel's Image component, not its GameObject.
        lm.loadingScreen = loading.GetComponent<Image>();
        // Created last, this panel draws above every other panel on the canvas.
        db.loadingMenu = LevelKit.Panel("Loading Menu", c, panelArt, false);
    }

    /// A prefab of a brick of the current build (call BuildPlayfield first): "Red" .. "Gold" (the level files'
    /// indices 1..13 in BrickColours order; Gold is unbreakable), or "Multi" (a multicolour brick whose hits and
    /// colour the level's randomiser or its builder sets).
    public static GameObject BrickPrefab(string colour) => LevelKit.Current.BrickPrefab(colour);

    /// Brick colours by the level files' index - 1 (CustomLevelLoader, PlayTestLevel and the editor use 1..13).
    public static readonly string[] BrickColours =
        { "Red", "Orange", "Yellow", "LightGreen", "Green", "LightBlue", "Blue", "Purple", "Pink", "Black", "White", "Silver", "Gold" };
}

/// This build's prefabs and the small helpers that make objects the way the editor would have them.
sealed class LevelKit
{
    /// <summary>
    /// Set by BuildPlayfield. It stays null until the first build.
    /// </summary>
    public static LevelKit Current;

    /// <summary>
    /// These readonly fields are filled only in the constructor, so one kit's prefabs never change
    /// after it is built.
    /// </summary>
    public readonly GameObject Ball, BigPaddle, MagneticField, MultiBall, Gun, Fireball, LoseLife, Speed, FireMissile,
        Bullet, Missile, MagField, Particle, ScoreEntry;
    public readonly SpriteExplode Explode;
    public readonly SpriteExplodeRocket ExplodeRocket;
    /// <summary>
    /// Brick prefabs cached by colour name and filled on first request.
    /// </summary>
    readonly Dictionary<string, GameObject> bricks = new Dictionary<string, GameObject>();

    public LevelKit()
    {
        Particle = Asset("Particle");
        Particle.AddComponent<ParticleSystem>();
        // Sorting order 5 draws the particles above renderers left at order 0.
        Particle.AddComponent<ParticleSystemRenderer>().sortingOrder = 5;
        Explode = Asset("SpriteExplode").AddComponent<SpriteExplode>();
        // Both explosion prefabs have playOnAwake off, so an instance does not play merely by
        // being created.
        Explode.gameObject.AddComponent<ParticleSystem>().playOnAwake = false;
        Explode.gameObject.AddComponent<ParticleSystemRenderer>();
        ExplodeRocket = Asset("SpriteExplodeRocket").AddComponent<SpriteExplodeRocket>();
        ExplodeRocket.gameObject.AddComponent<ParticleSystem>().playOnAwake = false;
        ExplodeRocket.gameObject.AddComponent<ParticleSystemRenderer>();

        // The ball: a trigger circle 0.3 across; ColliderBall bounces it off what it enters.
        Ball = Asset("Ball");
        Ball.tag = "Ball";
        Ball.layer = Scenes.BallLayer;
        // The 32x32 art at 32 ppu is 1 unit across, which this scale makes 0.3.
        Ball.transform.localScale = new Vector3(0.3f, 0.3f, 1);
        Ball.AddComponent<SpriteRenderer>().sprite = Art(32, 32, Color.white, 32);
        Ball.AddComponent<CircleCollider2D>().isTrigger = true;
        Ball.AddComponent<Rigidbody2D>();
        Ball.AddComponent<ParticleSystem>();
        // Mask 16384 + 32768 + 65536 + 262144 = 376832: bricks, unbreakable bricks, walls and
        // monsters. Paddle and sensors are not in it.
        Ball.AddComponent<ColliderBall>().hitLayers = (1 << Scenes.BrickLayer) | (1 << Scenes.UnbreakableLayer) |
            (1 << Scenes.WallLayer) | (1 << Scenes.MonsterLayer);

        // Power-ups: the paddle knows them by name.
        BigPaddle = PowerUp("Big Paddle", Color.green);
        MagneticField = PowerUp("Magnetic Field", Color.blue);
        MultiBall = PowerUp("Multi Ball", Color.white);
        var mb = MultiBall.AddComponent<MultiBall>();
        // ball and multiBall both hold the ball prefab's ColliderBall.
        mb.ball = mb.multiBall = Ball.GetComponent<ColliderBall>();
        Gun = PowerUp("Gun", Color.gray);
        Fireball = PowerUp("Fireball", Color.red);
        LoseLife = PowerUp("Lose Life", Color.black);
        Speed = PowerUp("Speed", Color.yellow);
        // Fireball and Fire Missile share red placeholder art, so only their names and objects
        // tell them apart.
        FireMissile = PowerUp("Fire Missile", Color.red);

        Bullet = Asset("Bullet");
        Bullet.tag = "Bullet";
        Bullet.layer = Scenes.BulletLayer;
        // 15x40 at 100 ppu is 0.15 x 0.4 units, the same as the collider.
        Bullet.AddComponent<SpriteRenderer>().sprite = Art(15, 40, Color.yellow, 100);
        Bullet.AddComponent<BoxCollider2D>().size = new Vector2(0.15f, 0.4f);
        Bullet.GetComponent<BoxCollider2D>().isTrigger = true;
        Bullet.AddComponent<Rigidbody2D>();
        Bullet.AddComponent<Bullet>();

        // The missile flies up by itself (its body's velocity, as the prefab's physics would move it).
        Missile = Asset("Missile");
        Missile.layer = Scenes.MissileLayer;
        // 30x80 at 100 ppu is 0.3 x 0.8 units, the same as the collider.
        Missile.AddComponent<SpriteRenderer>().sprite = Art(30, 80, Color.red, 100);
        Missile.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.8f);
        Missile.GetComponent<BoxCollider2D>().isTrigger = true;
        // A velocity of 12 units per second upward is stored on the prefab's body.
        Missile.AddComponent<Rigidbody2D>().velocity = new Vector2(0, 12);
        Missile.AddComponent<Missile>();

        // The magnetic field: a wall (layer 16) under the paddle that a ball bounces off once.
        MagField = Asset("MagneticField");
        MagField.tag = "MagneticField";
        MagField.layer = Scenes.WallLayer;
        // 384x16 at 32 ppu is 12 x 0.5 units. The collider below is 11 wide, the inner play width
        // between the walls.
        MagField.AddComponent<SpriteRenderer>().sprite = Art(384, 16, Color.cyan, 32);
        MagField.AddComponent<BoxCollider2D>().size = new Vector2(11f, 0.5f);
        MagField.GetComponent<BoxCollider2D>().isTrigger = true;
        MagField.AddComponent<Field>();

        // A leaderboard row for dbControl.
        ScoreEntry = Asset("ScoreEntry", true);
        ((RectTransform)ScoreEntry.transform).sizeDelta = new Vector2(240, 240);
        // The row's labels start empty and its avatar has no sprite.
        ScoreEntry.AddComponent<Image>().sprite = Art(64, 64, Color.white, 100);
        Label("FriendName", ScoreEntry.transform, 0, 80, 220, 40, "");
        Label("FriendScore", ScoreEntry.transform, 0, -80, 220, 40, "");
        Label("PlayerPosition", ScoreEntry.transform, -90, 80, 40, 40, "");
        Picture("FriendAvatar", ScoreEntry.transform, 0, 0, 128, 128, null);
    }

    /// <summary>
    /// Every power-up is a trigger on layer 9 tagged "PUP". Its 64x32 art at 64 ppu is 1 x 0.5
    /// units, the same as its collider.
    /// </summary>
    GameObject PowerUp(string name, Color colour)
    {
        var go = Asset(name);
        go.tag = "PUP";
        go.layer = Scenes.PowerUpLayer;
        go.AddComponent<SpriteRenderer>().sprite = Art(64, 32, colour, 64);
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        go.GetComponent<BoxCollider2D>().size = new Vector2(1f, 0.5f);
        go.AddComponent<Rigidbody2D>();
        return go;
    }

    public GameObject BrickPrefab(string colour)
    {
        // On the first request for a colour, a brick is built with no parent at (0, 0) and turned
        // into a prefab. Later requests return the same object. A name missing from colours throws
        // in MakeBrick and caches nothing.
        if (!bricks.TryGetValue(colour, out var prefab))
            bricks[colour] = prefab = EngineHost.Prefab(MakeBrick(colour, null, 0, 0));
        return prefab;
    }

    /// <summary>
    /// Keys are case-sensitive and spelled as in BrickColours. "Multi" exists only here.
    /// </summary>
    static readonly Dictionary<string, Color> colours = new Dictionary<string, Color>
    {
        { "Red", new Color(1, 0, 0) }, { "Orange", new Color(1, 0.5f, 0) }, { "Yellow", new Color(1, 1, 0) },
        { "LightGreen", new Color(0.5f, 1, 0.5f) }, { "Green", new Color(0, 0.7f, 0) }, { "LightBlue", new Color(0.5f, 0.8f, 1) },
        { "Blue", new Color(0, 0, 1) }, { "Purple", new Color(0.5f, 0, 0.5f) }, { "Pink", new Color(1, 0.5f, 0.8f) },
        { "Black", new Color(0.1f, 0.1f, 0.1f) }, { "White", new Color(1, 1, 1) }, { "Silver", new Color(0.75f, 0.75f, 0.75f) },
        { "Gold", new Color(1, 0.84f, 0) }, { "Multi", new Color(1, 1, 1) }
    };

    /// A 1 x 0.5 brick at (x, y) under parent: Gold is unbreakable, Multi a multicolour brick (10 colour sprites,
    /// one hit unless a script sets more), Silver takes three hits, the others two (a crack, then it breaks).
    public GameObject MakeBrick(string colour, Transform parent, float x, float y)
    {
        // The Dictionary indexer throws KeyNotFoundException for any name not in colours, e.g.
        // "red".
        Color col = colours[colour];
        var go = new GameObject(colour + " Brick");
        // With a null parent the brick stays at the scene root, which is how BrickPrefab builds
        // its template.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        // 128x64 at 128 ppu is 1 x 0.5 units, the same as the collider.
        go.AddComponent<SpriteRenderer>().sprite = Art(128, 64, col, 128);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(1f, 0.5f);
        box.isTrigger = true;
        // Gold returns early with no Brick component, so it has no hit sprites, no power-ups and
        // no smoke.
        if (colour == "Gold")
        {
            go.tag = "Unbreakable";
            go.layer = Scenes.UnbreakableLayer;
            go.AddComponent<UnbreakableBrick>().prefabrocket = ExplodeRocket;
            return go;
        }
        go.tag = colour == "Multi" ? "isMultiColorBrick" : "Breakable";
        go.layer = Scenes.BrickLayer;
        var brick = go.AddComponent<Brick>();
        if (colour == "Multi")
        {
            brick.hitSprites = new Sprite[10];
            // Multi uses the first ten BrickColours, Red through Black, one sprite each.
            for (int i = 0; i < 10; i++) brick.hitSprites[i] = Art(128, 64, colours[Scenes.BrickColours[i]], 128);
            brick.maxHits = 1;
        }
        else
        {
            // Silver gets two crack sprites and every other colour gets one.
            int cracks = colour == "Silver" ? 2 : 1;
            brick.hitSprites = new Sprite[cracks];
            for (int i = 0; i < cracks; i++)
            {
                // k is 0.8, then 0.6. Silver (0.75) becomes 0.6, then 0.45. Red becomes (0.8, 0,
                // 0).
                float k = 0.8f - 0.2f * i;   // darker as it cracks
                brick.hitSprites[i] = Art(128, 64, new Color(col.r * k, col.g * k, col.b * k), 128);
            }
        }
        // All breakable bricks share the kit's prefabs, so a change to one of them reaches every
        // brick.
        brick.smoke = Particle;
        brick.bPaddle = BigPaddle; brick.mField = MagneticField; brick.mBall = MultiBall; brick.gun = Gun;
        brick.fireball = Fireball; brick.loseLife = LoseLife; brick.speed = Speed; brick.rocket = FireMissile;
        brick.prefab = Explode;
        brick.prefabrocket = ExplodeRocket;
        return go;
    }

    // ---- helpers ----

    /// A new prefab (asset) object; with ui it gets a RectTransform.
    public static GameObject Asset(string name, bool ui = false)
        => EngineHost.Prefab(ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name));

    /// A blank placeholder sprite (w x h pixels of one colour) at ppu pixels per unit.
    public static Sprite Art(int w, int h, Color colour, float ppu)
    {
        var tex = new Texture2D(w, h);
        // One Color per pixel, w * h in all. A 300x50 sprite fills 15000 entries.
        var pixels = new Color[w * h];
        for (int i = 0; i < pixels.Length; i++) pixels[i] = colour;
        tex.SetPixels(pixels);
        tex.Apply();
        // The pivot is the centre, and the size in units is pixels divided by ppu: 300x50 at 100
        // gives 3 x 0.5.
        return Sprite.Create(tex, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), ppu);
    }

    public static GameObject Obj(string name, Transform parent, float x, float y, float z)
    {
        var go = new GameObject(name);
        // SetParent with false keeps local values, so the position below is relative to the
        // parent, or to the world when there is none.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// A box collider object (trigger) of the given world size, with an optional sprite.
    public static GameObject Box(string name, Transform parent, float x, float y, float w, float h, int layer, string tag, Sprite art)
    {
        var go = Obj(name, parent, x, y, 0);
        go.layer = layer;
        go.tag = tag;
        // Null art leaves the object with no renderer, as with the lose collider.
        if (art != null) go.AddComponent<SpriteRenderer>().sprite = art;
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        // Every box is a trigger, so contact is left to the scripts and nothing here stops bodies
        // physically.
        box.isTrigger = true;
        return go;
    }

    /// A UI object: its rectangle's centre (x, y) in screen pixels and its size.
    public static RectTransform Ui(string name, Transform parent, float x, float y, float w, float h)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        var rt = (RectTransform)go.transform;
        // This sets the world position, not anchoredPosition. Inside the level canvas, whose rect
        // starts at (0, 0), that equals the 1080x1920 pixel layout. New RectTransforms have
        // centred anchors, so sizeDelta is the full size.
        rt.position = new Vector3(x, y, 0);
        rt.sizeDelta = new Vector2(w, h);
        return rt;
    }

    public static Text Label(string name, Transform parent, float x, float y, float w, float h, string text)
    {
        var t = Ui(name, parent, x, y, w, h).gameObject.AddComponent<Text>();
        t.text = text;
        // Labels do not take raycasts, so one lying over a button, such as the rocket count, lets
        // the click through.
        t.raycastTarget = false;
        return t;
    }

    public static Image Picture(string name, Transform parent, float x, float y, float w, float h, Sprite sprite)
    {
        // Image keeps its default raycastTarget, so pictures and panels block clicks to whatever
        // lies below them. That is why the rainbow bars turn it off.
        var image = Ui(name, parent, x, y, w, h).gameObject.AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    /// A button tagged "Button" (what Paddle and LaunchManager look for to ignore a touch) with an image and a
    /// click listener, as the editor wires them.
    public static Button MakeButton(string name, Transform parent, float x, float y, float w, float h, Sprite sprite, UnityAction onClick)
    {
        var image = Picture(name, parent, x, y, w, h, sprite);
        // The tag goes on the same object that holds the Image and the Button.
        image.gameObject.tag = "Button";
        var button = image.gameObject.AddComponent<Button>();
        // A null onClick adds nothing, so callers can attach a listener after adding components.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// A full-screen panel with a dark image.
    public static GameObject Panel(string name, Transform parent, Sprite art, bool active)
    {
        // Covers the full layout. An inactive panel neither draws nor takes clicks.
        var go = Picture(name, parent, 540, 960, 1080, 1920, art).gameObject;
        go.SetActive(active);
        return go;
    }
}
