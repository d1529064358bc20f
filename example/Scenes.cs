// Scene builders for the example: does the engine's part for the build list and the menu scenes ("Start Menu",
// "LevelSelect", "LevelEditor", "Showcase") and two demo scenes ("FBDemo": the sign-in SDK's menus and the score
// log; "Effects": shake, explosions and particles), holding the objects, prefabs and fields their scripts use, as
// the editor's scene files would. Buttons are wired to script methods as the editor wires them. Screen pixels of the
// 1080x1920 layout for UI; world units of the play field (1 unit = 90 px) for the rest.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// Starts the in-process game servers and registers the build list: "Start Menu" 0, "LevelSelect" 1,
    /// "Level_1".."Level_N" 2..N+1, then "LevelEditor", "Showcase", "CustomLevel", "FBDemo", "Effects".
    public static void RegisterAll()
    {
        Servers.GameServers.Start();
        // The project's time settings: a fixed step short enough that a ball moves less than its radius a step (up to
        // 14 units/s), which ColliderBall's bounce needs, and that every 60 Hz frame holds one (LaunchManager reads
        // touches in FixedUpdate).
        Time.fixedDeltaTime = 0.01f;
        EngineHost.RegisterScene("Start Menu", BuildStartMenu);
        EngineHost.RegisterScene("LevelSelect", BuildLevelSelect);
        for (int i = 1; i <= LevelCount; i++)
        {
            int number = i;
            EngineHost.RegisterScene("Level_" + number, () => BuildLevel(number));
        }
        EngineHost.RegisterScene("LevelEditor", BuildLevelEditor);
        EngineHost.RegisterScene("Showcase", BuildShowcase);
        EngineHost.RegisterScene("CustomLevel", BuildCustomLevel);
        EngineHost.RegisterScene("FBDemo", BuildFBDemo);
        EngineHost.RegisterScene("Effects", BuildEffects);
    }

    /// "Start Menu": the persistent managers (GameControl, Music + MusicPlayer, ads, sign-in, custom level var), a
    /// LevelManager for the scene buttons, the music and sound toggles (MusicButton), sign-in with its dbControl and a
    /// tweet (SocialManager).
    public static void BuildStartMenu()
    {
        AddPersistentManagers();
        AddCustomLevelVar();
        MenuCamera();
        MenuAudio();
        var lm = new GameObject("Level Manager").AddComponent<LevelManager>();
        Transform c = MenuCanvas();
        Sprite art = ButtonArt();

        var menu = LevelKit.Ui("Main Menu", c, 540, 960, 1080, 1920);
        Transform m = menu.transform;
        LevelKit.MakeButton("Play Button", m, 540, 1100, 500, 150, art, () => lm.LoadLevel("LevelSelect"));
        LevelKit.MakeButton("Showcase Button", m, 540, 900, 500, 150, art, () => lm.LoadLevel("Showcase"));
        LevelKit.MakeButton("Level Editor Button", m, 540, 700, 500, 150, art, () => lm.LoadLevel("LevelEditor"));
        LevelKit.MakeButton("Quit Button", m, 540, 500, 500, 150, art, lm.QuitRequest);
        LevelKit.MakeButton("Login Button", m, 270, 250, 300, 120, art, () => FacebookManager.Instance.FBLogin());
        // After a login here dbControl shows its loading menu while the player's data is saved and read back.
        var db = new GameObject("Database").AddComponent<dbControl>();
        db.gameObject.AddComponent<FBScript>();
        db.loadingMenu = LevelKit.Panel("Loading Menu", c, art, false);
        var tweet = LevelKit.MakeButton("Twitter Button", m, 810, 250, 300, 120, art, null);
        tweet.onClick.AddListener(tweet.gameObject.AddComponent<SocialManager>().ShareToTwitter);
        AddMusicButtons(m, 540, 1350);
    }

    // The music and sound icons (MusicButton) centred at (x, y).
    static void AddMusicButtons(Transform parent, float x, float y)
    {
        var go = LevelKit.Ui("Music Buttons", parent, x, y, 400, 150).gameObject;
        var mb = go.AddComponent<MusicButton>();
        mb.musicOnSprite = LevelKit.Art(64, 64, Color.green, 100);
        mb.musicOffSprite = LevelKit.Art(64, 64, Color.red, 100);
        mb.soundOnSprite = LevelKit.Art(64, 64, Color.green, 100);
        mb.soundOffSprite = LevelKit.Art(64, 64, Color.red, 100);
        mb.currentMusicSprite = LevelKit.MakeButton("Music Icon", go.transform, x - 100, y, 120, 120, mb.musicOnSprite, mb.MusicOff).GetComponent<Image>();
        mb.currentSoundSprite = LevelKit.MakeButton("Sound Icon", go.transform, x + 100, y, 120, 120, mb.soundOnSprite, mb.SoundOff).GetComponent<Image>();
    }

    /// "LevelSelect": pages of ten level buttons (LevelButtons, LevelStars) on a strip that LevelSelectManager moves
    /// 800 px a page (MoveLeft/MoveRight), a LevelManager to load the chosen level, and an AdLauncher.
    public static void BuildLevelSelect()
    {
        AddPersistentManagers();
        MenuCamera();
        MenuAudio();
        var lm = new GameObject("Level Manager").AddComponent<LevelManager>();
        new GameObject("Ad Launcher").AddComponent<AdLauncher>();
        Transform c = MenuCanvas();
        Sprite art = ButtonArt();
        Sprite[] stars = new Sprite[4];
        for (int i = 0; i < 4; i++) stars[i] = LevelKit.Art(120, 40, new Color(1, 1, 0, i / 3f), 100);

        var levels = LevelKit.Ui("Levels", c, 540, 960, 1080, 1920);
        for (int page = 0; page * 10 < LevelCount; page++)
        {
            float px = 540 + 800 * page;
            var pageGo = LevelKit.Ui("Page " + (page + 1), levels, px, 960, 800, 1200);
            for (int k = 0; k < 10 && page * 10 + k < LevelCount; k++)
            {
                int level = page * 10 + k + 1;
                float x = px + (k % 2 == 0 ? -180 : 180), y = 1500 - (k / 2) * 220;
                var button = LevelKit.MakeButton("Level Button " + level, pageGo, x, y, 300, 180, art, () => lm.LoadLevel("Level_" + level));
                button.gameObject.AddComponent<LevelButtons>().level = level;
                LevelKit.Label("Number", button.transform, x, y + 20, 200, 80, "");
                var ls = LevelKit.Picture("Stars", button.transform, x, y - 55, 200, 50, stars[0]).gameObject.AddComponent<LevelStars>();
                ls.GetComponent<Image>().raycastTarget = false;
                ls.noStars = stars[0]; ls.oneStar = stars[1]; ls.twoStars = stars[2]; ls.threeStars = stars[3];
            }
        }
        var lsm = new GameObject("Level Select Manager").AddComponent<LevelSelectManager>();
        lsm.levels = levels.gameObject;
        LevelKit.MakeButton("Move Left Button", c, 120, 300, 160, 160, art, lsm.MoveLeft);
        LevelKit.MakeButton("Move Right Button", c, 960, 300, 160, 160, art, lsm.MoveRight);
        LevelKit.MakeButton("Back Button", c, 540, 150, 400, 120, art, () => lm.LoadLevel("Start Menu"));
    }

    /// "LevelEditor": under "Editor" the editor's camera, the grid of cells (Cell: paint and erase with the mouse),
    /// the brick palette and tool buttons (LevelEditorManager), the save menu (name field, error text), the load
    /// list with its row prefab, the thumbnail upload (UploadImage with its screenshot camera) and the banner
    /// (AdmobLevelEditor). PlayTestLevel builds the cells' bricks under "Bricks" and a copy of the play field
    /// prefab (BuildPlayfield, with an Edit button: EditButton) and hides the editor; Edit returns to it.
    public static void BuildLevelEditor()
    {
        AddPersistentManagers();
        AddCustomLevelVar();
        Sprite art = ButtonArt(), panelArt = LevelKit.Art(64, 64, new Color(0, 0, 0, 0.6f), 100);

        // The play test's level: the shared play field (own camera, canvas, level manager) as a prefab.
        GameObject level = BuildPlayfield(false);
        var edit = LevelKit.MakeButton("Edit Button", level.transform.Find("Canvas"), 100, 1650, 160, 100, art, null);
        edit.onClick.AddListener(edit.gameObject.AddComponent<EditButton>().Edit);
        EngineHost.Prefab(level);
        var bricks = new GameObject("Bricks");

        var editor = new GameObject("Editor");
        Transform e = editor.transform;
        var cam = MenuCamera();
        cam.transform.SetParent(e, true);

        // The thumbnail camera over the bricks' area (off except while a picture is taken).
        var shotGo = LevelKit.Obj("Screenshot Camera", e, 0, 3, -10);
        var shot = shotGo.AddComponent<Camera>();
        shot.orthographic = true;
        shot.orthographicSize = 6;
        shotGo.AddComponent<AdjustScreenshotCamera>();

        var lem = LevelKit.Obj("Level Editor Manager", e, 0, 0, 0).AddComponent<LevelEditorManager>();
        string[] colours = BrickColours;
        var palette = new GameObject[colours.Length];
        for (int i = 0; i < colours.Length; i++)
        {
            // What the editor paints: the brick's picture only (no collider, so cells stay under the mouse).
            var b = LevelKit.Asset("Editor " + colours[i] + " Brick");
            b.AddComponent<SpriteRenderer>().sprite = BrickPrefab(colours[i]).GetComponent<SpriteRenderer>().sprite;
            palette[i] = b;
        }
        lem.Red = palette[0]; lem.Orange = palette[1]; lem.Yellow = palette[2]; lem.LightGreen = palette[3];
        lem.Green = palette[4]; lem.LightBlue = palette[5]; lem.Blue = palette[6]; lem.Purple = palette[7];
        lem.Pink = palette[8]; lem.Black = palette[9]; lem.White = palette[10]; lem.Silver = palette[11];
        lem.Gold = palette[12];
        lem.Selected = lem.Red;

        Transform c = MenuCanvas();   // its EventSystem stays at the root: the play test's canvas uses it too
        c.SetParent(e, true);

        // Palette and tools, below the grid.
        for (int i = 0; i < colours.Length; i++)
        {
            string colour = colours[i];
            float x = 90 + (i % 7) * 150, y = i < 7 ? 1000 : 870;
            LevelKit.MakeButton(colour, c, x, y, 130, 100, palette[i].GetComponent<SpriteRenderer>().sprite, () => lem.ChangeSelected(colour));
        }
        LevelKit.MakeButton("Eraser", c, 990, 870, 130, 100, art, lem.SelectEraser);
        var playTest = new GameObject("Play Test Level").AddComponent<PlayTestLevel>();
        LevelKit.MakeButton("Clean Grid Button", c, 150, 720, 250, 110, art, lem.CleanGrid);
        LevelKit.MakeButton("Save Button", c, 410, 720, 250, 110, art, lem.OpenSaveOptions);
        LevelKit.MakeButton("Load Button", c, 670, 720, 250, 110, art, lem.OLM);
        LevelKit.MakeButton("Play Button", c, 930, 720, 250, 110, art, playTest.Play);
        LevelKit.MakeButton("Showcase Button", c, 280, 560, 400, 110, art, lem.GoToShowcase);
        LevelKit.MakeButton("Play Test Scene Button", c, 800, 560, 400, 110, art, lem.PlayTest);

        // Save menu: the level's name, an error line, save and close. Built after the palette and tools: it lies over them.
        var save = LevelKit.Panel("Save Menu", c, panelArt, false);
        lem.saveMenu = save;
        var input = LevelKit.Picture("Level Name Input", save.transform, 540, 1200, 800, 120, art).gameObject.AddComponent<InputField>();
        lem.inputField = input;
        lem.savingErrorText = LevelKit.Label("Saving Error Text", save.transform, 540, 1050, 900, 80, "");
        lem.savingErrorText.gameObject.SetActive(false);
        LevelKit.MakeButton("Save Level Button", save.transform, 540, 850, 400, 130, art, lem.SaveL);
        LevelKit.MakeButton("Close Button", save.transform, 540, 650, 400, 130, art, lem.CloseSaveOptions);

        // Grid: 10 columns x 15 rows of 1 x 0.5 cells where the levels put bricks (x -4.5..4.5, y 2..9).
        var gridGo = LevelKit.Obj("Grid", e, 0, 0, 0);
        var grid = gridGo.AddComponent<Grid>();
        Sprite cellArt = LevelKit.Art(90, 45, new Color(1, 1, 1, 0.1f), 90);
        grid.Cell = MakeCell(LevelKit.Asset("Cell"), save, cellArt);
        for (int r = 0; r < 15; r++)
            for (int col = 0; col < 10; col++)
            {
                var cell = LevelKit.Obj("Cell", gridGo.transform, -4.5f + col, 9f - 0.5f * r, 0);
                MakeCell(cell, save, cellArt);
            }

        // Load list: a row a saved level (prefab: a button with the level's name); a click loads it into the grid.
        lem.loadMenu = LevelKit.Panel("Load Menu", c, panelArt, false);
        RowLayout(lem.loadMenu, 300, 100, 40);
        var row = LevelKit.MakeButton("Level Loader", null, 0, 0, 300, 100, art, null);
        row.gameObject.AddComponent<LevelNameHolder>();
        var rowName = LevelKit.Label("LevelName", row.transform, 0, 0, 280, 80, "");
        row.onClick.AddListener(() => lem.LoadLevelName(rowName));
        lem.levelLoader = EngineHost.Prefab(row.gameObject).GetComponent<Button>();

        var upload = LevelKit.Obj("Upload Image", e, 0, 0, 0).AddComponent<UploadImage>();
        upload.screenCamera = shot;
        upload.foto = LevelKit.Picture("Foto", save.transform, 540, 1500, 128, 128, null);
        upload.foto.raycastTarget = false;
        LevelKit.Obj("Admob", e, 0, 0, 0).AddComponent<AdmobLevelEditor>();

        playTest.RedBrick = BrickPrefab("Red"); playTest.OrangeBrick = BrickPrefab("Orange");
        playTest.YellowBrick = BrickPrefab("Yellow"); playTest.LightGreenBrick = BrickPrefab("LightGreen");
        playTest.GreenBrick = BrickPrefab("Green"); playTest.LightBlueBrick = BrickPrefab("LightBlue");
        playTest.BlueBrick = BrickPrefab("Blue"); playTest.PinkBrick = BrickPrefab("Pink");
        playTest.PurpleBrick = BrickPrefab("Purple"); playTest.WhiteBrick = BrickPrefab("White");
        playTest.BlackBrick = BrickPrefab("Black"); playTest.SilverBrick = BrickPrefab("Silver");
        playTest.GoldBrick = BrickPrefab("Gold");
        playTest.BricksContainer = bricks;
        playTest.Editor = editor;
        playTest.Level = level;
    }

    // A grid cell: a 1 x 0.5 box the mouse paints on (OnMouseOver) and the loader finds (OverlapPoint).
    static GameObject MakeCell(GameObject go, GameObject savePanel, Sprite art)
    {
        go.AddComponent<SpriteRenderer>().sprite = art;
        go.AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.5f);
        go.AddComponent<Cell>().savePanel = savePanel;
        return go;
    }

    /// "Showcase": ShowcaseManager lists the shared levels (rows from a prefab under the scroll list's content, with
    /// the level's picture), shows a level's details, plays it (CustomLevel), opens it in the editor, likes it.
    public static void BuildShowcase()
    {
        AddPersistentManagers();
        AddCustomLevelVar();
        MenuCamera();
        MenuAudio();
        Transform c = MenuCanvas();
        Sprite art = ButtonArt(), panelArt = LevelKit.Art(64, 64, new Color(0, 0, 0, 0.6f), 100);
        var sm = new GameObject("Showcase Manager").AddComponent<ShowcaseManager>();

        sm.recuadro = LevelKit.Picture("Recuadro", c, 540, 1100, 1020, 1340, panelArt).gameObject;
        var view = LevelKit.Picture("Scroll View", c, 540, 1100, 1000, 1300, panelArt);
        sm.scrollRect = view.gameObject.AddComponent<ScrollRect>();
        var content = LevelKit.Ui("Content", view.transform, 540, 1100, 1000, 0);
        sm.scrollRect.content = content;
        sm.scoreScrollList = content.gameObject;
        RowLayout(content.gameObject, 300, 220, 20);   // three to a row, 240 a row as GetLevels sizes the content

        // A row: the level's picture as the button's image, its name, author and likes; a click shows the details.
        var row = LevelKit.MakeButton("Level Loader", null, 540, 1600, 300, 220, art, null);
        LevelKit.Label("LevelName", row.transform, 540, 1680, 280, 40, "");
        LevelKit.Label("LevelAuthor", row.transform, 540, 1530, 280, 40, "");
        LevelKit.Label("LevelLikes", row.transform, 640, 1600, 80, 40, "");
        row.onClick.AddListener(() => sm.LoadLevelDetails(row));
        sm.levelLoader = EngineHost.Prefab(row.gameObject).GetComponent<Button>();

        var details = LevelKit.Panel("Level Details", c, panelArt, false);
        sm.levelDetails = details;
        Transform d = details.transform;
        var name = LevelKit.Label("LevelName", d, 540, 1500, 800, 80, "");
        LevelKit.Label("LevelAuthor", d, 540, 1400, 800, 60, "");
        LevelKit.Label("LevelLikes", d, 540, 1320, 400, 60, "");
        LevelKit.Picture("LevelImage", d, 540, 1000, 512, 512, null).raycastTarget = false;
        LevelKit.MakeButton("Play Button", d, 540, 600, 400, 130, art, () => sm.LoadCustomLevel(name));
        LevelKit.MakeButton("Edit Button", d, 540, 440, 400, 130, art, () => sm.EditCustomLevel(name));
        LevelKit.MakeButton("Like Button", d, 860, 1320, 160, 100, art, sm.LikeLevel);
        LevelKit.MakeButton("Close Button", d, 980, 1800, 120, 120, art, sm.CloseLevelDetails);

        LevelKit.MakeButton("Level Editor Button", c, 760, 250, 400, 130, art, sm.LoadLevelEditor);
        LevelKit.MakeButton("Back Button", c, 320, 250, 400, 130, art, sm.GoToStartMenu);
    }

    /// "FBDemo": the sign-in SDK's example menus (AccessTokenMenu, AppEvents, AppLinks: OnGUI buttons, one object
    /// each) and the score log (LogData) behind a button.
    public static void BuildFBDemo()
    {
        AddPersistentManagers();
        foreach (string menu in new[] { "AccessTokenMenu", "AppEvents", "AppLinks" })
        {
            Type type = typeof(LevelManager).Assembly.GetType("Facebook.Unity.Example." + menu, true);
            new GameObject(menu).AddComponent(type);
        }
        Transform c = MenuCanvas(false);
        var log = new GameObject("Log Data").AddComponent<LogData>();
        LevelKit.MakeButton("Log Score Button", c, 540, 300, 500, 150, ButtonArt(), log.DoSomething);
    }

    /// "Effects": a camera that shakes (ScreenShake), a sprite that bursts into particles when clicked
    /// (ClickToExplode with a SpriteExplode prefab), particles played at a point (PlayParticle, ParticleTest) and the
    /// particle stats panel (ShowParticleStats).
    public static void BuildEffects()
    {
        var cam = MenuCamera();
        var shake = cam.gameObject.AddComponent<ScreenShake>();
        shake.camTransform = cam.transform;
        shake.shakeDuration = 0.5f;

        var particle = LevelKit.Asset("Particle");
        particle.AddComponent<ParticleSystem>();
        particle.AddComponent<ParticleSystemRenderer>().sortingOrder = 5;
        var play = new GameObject("Play Particle").AddComponent<PlayParticle>();
        play.particlePrefab = particle;
        new GameObject("Particle Test").AddComponent<ParticleTest>();
        new GameObject("Particle Stats").AddComponent<ShowParticleStats>();

        var explode = LevelKit.Asset("Sprite Explode").AddComponent<SpriteExplode>();
        explode.gameObject.AddComponent<ParticleSystem>().playOnAwake = false;
        explode.gameObject.AddComponent<ParticleSystemRenderer>();
        var sprite = LevelKit.Obj("Exploding Sprite", null, 0, 2, 0);
        sprite.AddComponent<SpriteRenderer>().sprite = LevelKit.Art(128, 128, new Color(1, 0.5f, 0), 64);
        sprite.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        var click = sprite.AddComponent<ClickToExplode>();
        click.prefab = explode;
        click.ppu = 64;
    }

    // ---- helpers for the menu scenes ----

    // The custom level's name and state, carried between showcase, editor and custom level (first copy survives).
    static void AddCustomLevelVar() => new GameObject("PersistentCustomLevelVar").AddComponent<PersistentCustomLevelVar>();

    // The main camera (menus and levels): what AdjustCanvas reads (AdjustCamera) and what mouse messages go through.
    static Camera MenuCamera(Transform parent = null)
    {
        var go = LevelKit.Obj("Main Camera", parent, 0, 0, -10);
        go.tag = "MainCamera";
        var cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 32f / 3f;
        go.AddComponent<AdjustCamera>();
        return cam;
    }

    // The scene's sound player (AudioCentral): the menus play button clicks, and it plays the start sound.
    static void MenuAudio()
    {
        var go = new GameObject("Audio Central");
        go.AddComponent<AudioSource>().playOnAwake = false;
        var audio = go.AddComponent<AudioCentral>();
        audio.ButtonClick = new AudioClip("ButtonClick");
        audio.StartNewLevel = new AudioClip("StartNewLevel");
        audio.rainbowBar = new Image[0];
        audio.BrickDestroyed = new AudioClip[0];
    }

    // A 1080x1920 canvas (CanvasScaler fitted by AdjustCanvas) and the EventSystem; returns the canvas.
    static Transform MenuCanvas(bool adjust = true)
    {
        var go = new GameObject("Canvas", typeof(RectTransform));
        var rt = (RectTransform)go.transform;
        rt.position = new Vector3(540, 960, 0);
        rt.sizeDelta = new Vector2(1080, 1920);
        go.AddComponent<Canvas>();
        go.AddComponent<CanvasScaler>();
        if (adjust) go.AddComponent<AdjustCanvas>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        return go.transform;
    }

    // The layout group that places a list's rows (cells of w x h, space apart).
    static void RowLayout(GameObject list, float w, float h, float space)
    {
        var grid = list.AddComponent<GridLayoutGroup>();
        grid.cellSize = new Vector2(w, h);
        grid.spacing = new Vector2(space, space);
    }

    static Sprite ButtonArt() => LevelKit.Art(64, 32, Color.white, 100);
}
