// Jobs on the game's servers (J14 level editor, J16 showcase, J17 sign-in and leaderboards, J21 score log) and their rules.
using System.Globalization;
using System.Linq;
using Facebook.Unity;
using GoogleMobileAds;
using Servers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ServerJobsTests
{
    /// <summary>
    /// Base URLs of the level server and the score server; each post appends a script name such as
    /// "SaveLevel.php". The thumbnail upload in ShareLevel uses its own URL, outside the leveldb
    /// path.
    /// </summary>
    const string Levels = "http://levels.example/leveldb/", Scores = "http://scores-host.example/gamedb/";

    static Cell[] Grid() => Object.FindObjectsOfType<Cell>();
    /// <summary>
    /// A cell counts as painted when its objectIndex isn't 0. Index 7 is what a Blue brick leaves,
    /// as the J14 and J16 checks show.
    /// </summary>
    static Cell[] Painted() => Grid().Where(c => c.objectIndex != 0).ToArray();

    // The mouse held down across the first n cells of the top row, one frame each, then released.
    static void Paint(int n, int from = 0)
    {
        // Cell i's centre is at x = -4.5 + i, y = 9. So from = 0 with n = 10 covers x = -4.5 to
        // 4.5, the whole top row, and Paint(1, 9) touches only the cell at x = 4.5.
        for (int i = from; i < from + n; i++)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(-4.5f + i, 9f, 0));
            // Only the first touch is Began and the rest are Moved, so the cells are crossed in
            // one held stroke rather than as separate taps.
            World.Touch(i == from ? TouchPhase.Began : TouchPhase.Moved, p.x, p.y);
        }
        // The release ends the stroke, so the next Paint call starts fresh with a Began touch.
        World.Touch(TouchPhase.Ended, 0, 0);
    }

    static string Post(string url, WWWForm form, params object[] fields)
    {
        // The fields alternate name and value, so fields[i] must be a string and the count must be
        // even. An odd count would index past the end. Values go through ToString, which turns
        // ints such as 1 into "1".
        for (int i = 0; i < fields.Length; i += 2) form.AddField((string)fields[i], fields[i + 1].ToString());
        // Returns the reply text, but every caller in this file ignores it.
        return new WWW(url, form).text;
    }

    // A level another player shared: n blue bricks in rows of ten from the top left, and a thumbnail.
    static void ShareLevel(string name, string author, string id, int n)
    {
        // Each brick is written as "7,x,y,0/" with x = -4.5 + i % 10 and y = 9 - 0.5 * (i / 10).
        // For n = 12, bricks 0 to 9 fill y = 9 and bricks 10 and 11 sit at (-4.5, 8.5) and (-3.5,
        // 8.5). Invariant formatting keeps '.' decimals even after a test sets the culture to
        // de-DE.
        string bricks = string.Concat(Enumerable.Range(0, n).Select(i => System.FormattableString.Invariant($"7,{-4.5f + i % 10},{9 - 0.5f * (i / 10)},0/")));
        Post(Levels + "SaveLevel.php", new WWWForm(), "LevelName", name, "AuthorName", author, "UserID", id, "LevelString", bricks);
        var png = new WWWForm();
        // The 128 x 128 PNG is what J16 later finds as the row sprite's texture width.
        png.AddBinaryData("form_file", new Texture2D(128, 128).EncodeToPNG(), name + ".png", "image/png");
        Post("http://levels.example/UploadImage.php", png);
    }

    static void SaveAs(string name)
    {
        World.Tap("Save Button");
        Find<LevelEditorManager>().inputField.text = name;
        World.Tap("Save Level Button");
        // The 0.2 s run gives the save request time to be answered before the caller asserts on
        // the server or the menu.
        World.Run(0.2f);
    }

    static T Find<T>() where T : Object => World.Find<T>();

    // The list row (a button) that shows a level's name.
    static Button Row(Transform list, string name) =>
        list.Cast<Transform>().Single(t => t.Find("LevelName")?.GetComponent<Text>().text == name).GetComponent<Button>();

    static Text Label(Transform row, string name) => row.Find(name).GetComponent<Text>();

    [Fact]
    public void J14_LevelEditor()
    {
        World.Start("LevelEditor");
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");   // a phone that writes decimals with a comma
        Assert.True(MobileAdsHost.BannerVisible);
        // The save is expected to record only "Ann", the first word of this name, as the author.
        FB.User = ("42", "Ann Lee");
        FacebookManager.Instance.FBLogin();
        World.Tap("Blue");
        Paint(10);
        World.Tap("Eraser");
        Paint(1, 9);
        Paint(1, 9);   // now an empty cell: nothing to erase
        // After erasing cell 9, nine painted cells remain, each still holding exactly one child
        // brick object.
        Assert.Equal(9, Painted().Count(c => c.objectIndex == 7 && c.transform.childCount == 1));
        World.Tap("Blue");
        // Repainting cell 9 brings the row back to ten bricks before the save.
        Paint(1, 9);
        SaveAs("Blue Row");
        Level level = GameServers.FindLevel("Blue Row");
        Assert.True(level != null && level.Author == "Ann" && level.AuthorId == "42" && level.Bricks.Count == 10);
        Assert.Equal("-4.5,9", level.Bricks[0].X + "," + level.Bricks[0].Y);   // '.' decimals on the server
        var thumb = new Texture2D(1, 1);
        // LoadImage replaces the 1 x 1 texture's size with the decoded thumbnail's size, so 128 x
        // 128 proves the upload decoded.
        Assert.True(thumb.LoadImage(level.Thumbnail) && thumb.width == 128 && thumb.height == 128);
        // A successful save closes the save menu. The refusal tests below expect it to stay open.
        Assert.False(Find<LevelEditorManager>().saveMenu.activeSelf);

        World.Tap("Clean Grid Button");
        // Cleaning must clear both the cell indexes and the brick objects under the cells.
        Assert.True(Painted().Length == 0 && Grid().All(c => c.transform.childCount == 0));
        World.Tap("Red");
        Paint(10);
        SaveAs("Red Row");
        // The grid is cleaned after saving "Red Row", so everything counted after the load comes
        // from "Blue Row" alone.
        World.Tap("Clean Grid Button");
        World.Tap("Load Button");
        World.Run(0.1f);
        Transform list = Find<LevelEditorManager>().loadMenu.transform;
        World.Tap(Row(list, "Blue Row"), "the first row");   // the rows lie apart: the first isn't under the second
        World.Run(0.1f);
        Assert.Equal(10, Painted().Count(c => c.objectIndex == 7 && c.transform.childCount == 1));
        // Ten painted cells in total means no red brick is left over alongside the ten blue ones.
        Assert.Equal(10, Painted().Length);
        World.Tap("Showcase Button");
        Assert.Equal("Showcase", SceneManager.GetActiveScene().name);
        World.NoErrors();
    }

    [Fact]
    public void J16_Showcase()
    {
        World.Start("Start Menu");
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");   // a phone that writes decimals with a comma
        // Twelve bricks fill one row of ten at y = 9 and two more at y = 8.5.
        ShareLevel("Red Wall", "Cy", "202", 12);
        ShareLevel("Old Wall", "Bob", "201", 10);
        World.Tap("Login Button");
        World.Run(8.1f);   // the loading menu after a login
        World.Tap("Showcase Button");
        World.Run(0.1f);
        var sm = Find<ShowcaseManager>();
        Transform list = sm.scoreScrollList.transform, row = Row(list, "Red Wall").transform;
        // Exactly the two levels shared above are listed.
        Assert.Equal(2, list.childCount);
        Assert.True(Label(row, "LevelAuthor").text == "Cy" && Label(row, "LevelLikes").text == "0" && row.GetComponent<Image>().sprite.texture.width == 128);
        World.Tap(row.GetComponent<Button>(), "the first row");   // the rows lie apart: the first isn't under the second
        // The details panel shows the name in lower case: "Red Wall" appears as "red wall".
        Assert.True(sm.levelDetails.activeSelf && Label(sm.levelDetails.transform, "LevelName").text == "red wall");
        World.Tap("Like Button");
        // A second like from the same user, "42" by default, must not count again.
        World.Tap("Like Button");
        FB.User = ("203", "Di");
        FacebookManager.Instance.FBLogin();
        World.Tap("Like Button");
        // Two likes: one from the default user and one from "203", since the repeated tap added
        // nothing.
        Assert.Equal(2, GameServers.FindLevel("Red Wall").Likes);
        World.Tap("Edit Button");
        World.Run(0.1f);
        Assert.Equal(12, Painted().Count(c => c.objectIndex == 7));
        World.Tap("Showcase Button");
        World.Run(0.1f);
        World.Tap(Row(Find<ShowcaseManager>().scoreScrollList.transform, "Red Wall"), "Red Wall");
        World.Tap("Play Button");
        World.Run(0.1f);
        Transform bricks = GameObject.Find("Bricks").transform;
        Assert.True(SceneManager.GetActiveScene().name == "CustomLevel" && bricks.childCount == 12 && Find<LevelManager>().isLevelLoaded);
        // The first child sits at (-4.5, 9, 0), brick i = 0 of ShareLevel, read correctly under
        // the de-DE culture.
        Assert.Equal(new Vector3(-4.5f, 9f, 0), bricks.GetChild(0).position);
        PersistentCustomLevelVar.PersistentCLV.levelName = "Gone";   // no such level on the server: an empty reply
        SceneManager.LoadScene("CustomLevel");
        World.Run(0.1f);
        Assert.True(GameObject.Find("Bricks").transform.childCount == 0 && !Find<LevelManager>().isLevelLoaded);
        World.NoErrors();
    }

    [Fact]
    public void J17_SignInAndLeaderboards()
    {
        World.Start("Level_1");
        FB.User = ("100", "Ann Lee");
        FB.Friends = new[] { ("201", "Bob"), ("202", "Cy"), ("203", "Di"), ("204", "Ed"), ("205", "Fay") }.ToList();
        int[] scores = { 1000, 950, 700, 600 };
        // Friends 0 to 3 post level 1 scores of 1000, 950, 700 and 600. Fay (i = 4) posts 800 for
        // level 2, so she must be absent from the level 1 board.
        for (int i = 0; i < 5; i++)
            Post(Scores + "SaveAfterWin.php", new WWWForm(), "UserID", FB.Friends[i].Id, "Name", FB.Friends[i].Name,
                "LevelNumber", i < 4 ? 1 : 2, "LevelsExp", i < 4 ? scores[i] : 800, "LevelsWon", 3);
        // Ann's server record carries 9 won levels, which sign-in is expected to copy into local
        // state.
        Post(Scores + "SavePlayerData.php", new WWWForm(), "UserID", "100", "Name", "Ann", "LevelsWon", 9);
        // Local index 0 is level 1 on the server, as the LevelScores[1] check below shows.
        GameControl.control.levelsExp[0] = 900;
        var pre = Find<PreLevelScreenManager>();
        World.Tap("Login Button");
        World.Run(0.2f);
        Assert.True(FacebookManager.Instance.FBName == "Ann" && pre.FBLogged.activeSelf && !pre.FBNotLogged.activeSelf);
        // After sign-in the local best of 900 has reached the server, and the server's 9 won
        // levels have reached GameControl.
        Assert.True(GameServers.Players["100"].LevelScores[1] == 900 && GameControl.control.wonLevelsSaved == 9);

        var db = Find<dbControl>();
        db.SaveAfterWin();
        World.Run(0.2f);
        var rows = db.scoreScrollList.transform.Cast<Transform>().ToList();
        // Rows run from highest score down, with names in lower case. Ann's 900 ranks third,
        // between 950 and 700.
        Assert.Equal("1 bob 1000,2 cy 950,3 ann 900,4 di 700,5 ed 600", string.Join(",", rows.Select(r =>
            Label(r, "PlayerPosition").text + " " + Label(r, "FriendName").text + " " + Label(r, "FriendScore").text)));
        Assert.All(rows, r => Assert.NotNull(r.Find("FriendAvatar").GetComponent<Image>().sprite));
        Find<LevelManager>().ShowWinScreen();
        World.Run(0.1f);
        Assert.Equal(0.5f, db.scrollRect.horizontalNormalizedPosition);
        World.NoErrors();
    }

    [Fact]
    public void J21_ScoreLog()
    {
        World.Start("FBDemo");
        Assert.NotNull(World.Go("Log Data").GetComponent<LogData>());
        World.Tap("Log Score Button");
        World.Run(0.1f);
        // Assert.Single fails unless exactly one score was logged.
        LoggedScore logged = Assert.Single(GameServers.LoggedScores);
        Assert.True(logged.UserId == "47" && logged.Score == "100");
        World.NoErrors();
    }

    [Theory]
    [InlineData("Wal", 10, "level name is too short")]
    [InlineData("Wall", 9, "not enough bricks to save!")]
    [InlineData("Taken", 10, "level name in use")]
    public void SaveL_RefusesWithItsMessage(string name, int bricks, string message)
    {
        World.Start("LevelEditor");
        ShareLevel("Taken", "Bob", "201", 10);
        FacebookManager.Instance.FBLogin();
        World.Tap("Red");
        Paint(bricks);
        SaveAs(name);
        var lem = Find<LevelEditorManager>();
        Assert.True(lem.saveMenu.activeSelf && lem.savingErrorText.gameObject.activeSelf);
        Assert.Equal(message, lem.savingErrorText.text);
        // The only stored level is the one shared by the setup, so none of the refusals saved
        // anything.
        Assert.Single(GameServers.Levels);
    }

    [Fact]
    public void SaveL_NotSignedIn_SavesNothing()
    {
        World.Start("LevelEditor");
        World.Tap("Red");
        Paint(10);
        World.Tap("Save Button");
        Find<LevelEditorManager>().inputField.text = "Wall";
        // SaveL reads the sign-in token first and throws without one (src/LevelEditorManager.cs:104): no message.
        Record.Exception(() => World.Tap("Save Level Button"));
        World.Run(0.2f);
        Assert.Empty(GameServers.Levels);
        // With nothing saved, the save menu stays open.
        Assert.True(Find<LevelEditorManager>().saveMenu.activeSelf);
    }

    [Fact]
    public void StartMenuLogin_ShowsLoadingUntilThePlayerIsSavedAndRead()
    {
        World.Start("Start Menu");
        var loading = Find<dbControl>().loadingMenu;
        World.Tap("Login Button");
        // The loading menu shows at once on the tap, before any reply has arrived.
        Assert.True(loading.activeSelf);
        World.Run(0.2f);
        Assert.False(loading.activeSelf);
        // The default user was stored under the name "Player".
        Assert.Equal("Player", GameServers.Players[FB.User.Id].Name);
        World.NoErrors();
    }

    [Fact]
    public void StartMenuLogin_ScoresServerDown_StillHidesTheLoadingMenu()
    {
        World.Start("Start Menu");
        EngineHost.Serve(GameServers.ScoresHost, r => null);   // every request fails
        World.Tap("Login Button");
        World.Run(0.2f);
        // Even when every request fails, the loading menu must not stay up.
        Assert.False(Find<dbControl>().loadingMenu.activeSelf);
        World.NoErrors();
    }

    [Theory]
    [InlineData(900, 3, 500, 2)]
    [InlineData(500, 2, 900, 3)]
    public void SignIn_MergesBestScoreAndStarsBothWays(int localScore, int localStars, int serverScore, int serverStars)
    {
        World.Start("Level_1");
        Post(Scores + "SaveAfterWin.php", new WWWForm(), "UserID", FB.User.Id, "Name", "Player", "LevelNumber", 1,
            "LevelsExp", serverScore, "LevelsStars", serverStars);
        GameControl.control.levelsExp[0] = localScore;
        GameControl.control.levelsStarsSaved[0] = localStars;
        World.Tap("Login Button");
        World.Run(0.2f);
        Player p = GameServers.Players[FB.User.Id];
        // In both cases the higher value wins on each side. Score 900 beats 500 and three stars
        // beat two, whichever side held them.
        Assert.Equal((900, 3), (GameControl.control.levelsExp[0], GameControl.control.levelsStarsSaved[0]));
        Assert.Equal((900, 3), (p.LevelScores[1], p.LevelStars[1]));
    }
}
