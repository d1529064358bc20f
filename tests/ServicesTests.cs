// Persistent state, music and sound, rockets and the sign-in SDK's demo menus, through the example's scenes.
using System.IO;
using Facebook.Unity;
using GoogleMobileAds;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests
{
    // Level 1 with the pre-level screen closed and the ball launched by a drag above it.
    static RocketManager PlayLevel1()
    {
        World.Start("Level_1");
        World.Tap("Play Button");
        // Dragging from y 1300 to 1500 in screen pixels is the launch gesture; the paddle's
        // started flag confirms it took.
        World.Drag(540, 1300, 540, 1500);
        World.Run(0.3f);
        Assert.True(World.Find<Paddle>().started);
        return World.Find<RocketManager>();
    }

    /// <summary>
    /// True when World.Go finds an object by that name.
    /// </summary>
    static bool Showing(string name) => World.Go(name) != null;

    [Fact]
    public void J01_PersistentState()
    {
        World.Start("Start Menu");
        GameControl gc = GameControl.control;
        Music music = World.Find<Music>();
        // Both best scores, 840 for index 3 and 600 for index 4, feed the accumulated total
        // checked after the restart.
        gc.wonLevelsSaved = 5; gc.levelsExp[3] = 840; gc.levelsExp[4] = 600; gc.levelsStarsSaved[3] = 2; gc.Rockets = 4; gc.fbRockets = true;
        gc.Save();
        World.Tap("Play Button");
        Assert.Equal("LevelSelect", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // The same GameControl and Music instances survive the scene change, with no duplicate
        // copies created.
        Assert.Same(gc, Assert.Single(Object.FindObjectsOfType<GameControl>()));
        Assert.Same(music, Assert.Single(Object.FindObjectsOfType<Music>()));
        Assert.Single(Object.FindObjectsOfType<MusicPlayer>());
        World.NoErrors();

        // keepData restarts without wiping what Save wrote, so the values must come back from
        // storage.
        World.Start("Start Menu", keepData: true);
        gc = GameControl.control;
        Assert.Equal((5, 840, 2, 4, true), (gc.wonLevelsSaved, gc.levelsExp[3], gc.levelsStarsSaved[3], gc.Rockets, gc.fbRockets));
        // 840 + 600 = 1440.
        Assert.Equal(1440, gc.accumulatedExperience);   // the total of the saved best scores
        World.NoErrors();
    }

    [Fact]
    public void J03_MusicAndSound()
    {
        World.Start("Start Menu");
        Music music = World.Find<Music>();
        MusicButton icons = World.Find<MusicButton>();
        AudioSource effects = World.Go("Audio Central").GetComponent<AudioSource>();
        World.Tap("Music Icon");
        World.Tap("Sound Icon");
        // With music off, the music source's volume drops to 0.
        Assert.Equal((0f, false, false), (music.aSource.volume, music.MusicOn, music.SoundOn));
        Assert.Same(icons.musicOffSprite, icons.currentMusicSprite.sprite);
        Assert.Same(icons.soundOffSprite, icons.currentSoundSprite.sprite);
        int played = effects.Played.Count;
        World.Find<AudioCentral>().PlaySound("ButtonClick");
        // With sound off, PlaySound adds nothing to the effects source's played list.
        Assert.Equal(played, effects.Played.Count);

        World.Start("Start Menu", keepData: true);   // a new run reads the saved flags
        music = World.Find<Music>();
        icons = World.Find<MusicButton>();
        Assert.Equal((false, false, 0f), (GameControl.control.musicOn, GameControl.control.soundOn, music.aSource.volume));
        Assert.Same(icons.musicOffSprite, icons.currentMusicSprite.sprite);
        World.Tap("Music Icon");
        World.Tap("Sound Icon");
        // Turning music back on restores the volume to 0.2, the same value a first run starts
        // with.
        Assert.Equal((0.2f, true, true), (music.aSource.volume, GameControl.control.musicOn, GameControl.control.soundOn));
        Assert.Same(icons.soundOnSprite, icons.currentSoundSprite.sprite);
        // The restart built new objects, so the effects source is fetched again.
        effects = World.Go("Audio Central").GetComponent<AudioSource>();
        World.Find<AudioCentral>().PlaySound("ButtonClick");
        Assert.Equal("ButtonClick", effects.Played[effects.Played.Count - 1].name);
        World.NoErrors();
    }

    [Fact]
    public void J10_Rockets()
    {
        RocketManager rockets = PlayLevel1();
        GameControl.control.Rockets = 1;
        World.Tap("Rocket Button");
        Assert.NotNull(World.Find<Missile>());
        Assert.Equal(0, GameControl.control.Rockets);
        // At zero rockets the count text is hidden.
        Assert.False(rockets.RocketsText.enabled);

        World.Tap("Rocket Button");                   // none left: the add-rocket menu
        Assert.True(Showing("Add Rocket Menu"));
        World.Tap("Tweet Button");
        // The tweet grants one rocket and opens a Twitter intent URL.
        Assert.Equal(1, GameControl.control.Rockets);
        Assert.Contains(EngineHost.OpenedUrls, u => u.StartsWith("http://twitter.com/intent/tweet?text="));
        World.Tap("Share Button");
        World.Run(0.1f);
        Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*.png"));
        Assert.Contains(EngineHost.AndroidCalls, c => c.Contains("startActivity"));
        Assert.Contains(EngineHost.AndroidCalls, c => c.Contains("file://" + Application.persistentDataPath));
        Assert.True(Showing("Add Rocket Menu"));

        World.Tap("Watch Video Button");
        Assert.Contains("RewardedAd", MobileAdsHost.Shown);
        // The video reward adds three: 1 from the tweet + 3 = 4.
        Assert.Equal(4, GameControl.control.Rockets);
        Assert.Equal("4", rockets.RocketsText.text);
        Assert.True(Showing("Accept Reward Menu"));
        World.NoErrors();
    }

    [Fact]
    public void J20_SdkDemoMenus()
    {
        World.Start("FBDemo");
        EngineHost.ClickGUIButton("Refresh Access Token");   // not signed in yet: the error shows
        // One frame is stepped so the demo's OnGUI labels reflect the click.
        EngineHost.Step(World.Frame);
        Assert.Contains("No active access token to refresh", EngineHost.GUILabels);
        FacebookManager.Instance.FBLogin();
        // The app link is set before "Get App Link" so its label can be checked.
        FB.AppLinkUrl = "https://app.example/level/7";
        EngineHost.ClickGUIButton("Refresh Access Token");
        EngineHost.Step(World.Frame);
        Assert.Contains("Status: Success", EngineHost.GUILabels);
        Assert.Contains(EngineHost.GUILabels, l => l.Contains(FB.User.Id));

        EngineHost.ClickGUIButton("Log FB App Event");
        EngineHost.Step(World.Frame);
        Assert.Contains(AppEventName.UnlockedAchievement, FB.LoggedEvents);
        Assert.Contains("Status: Logged FB.AppEvent", EngineHost.GUILabels);

        EngineHost.ClickGUIButton("Get App Link");
        EngineHost.Step(World.Frame);
        Assert.Contains(EngineHost.GUILabels, l => l.Contains("https://app.example/level/7"));
        World.NoErrors();
    }

    // A first run: music and sound on, level 1 playable and level 2 not.
    [Fact]
    public void FirstRunDefaults()
    {
        World.Start("LevelSelect");
        Assert.Equal((true, true), (GameControl.control.musicOn, GameControl.control.soundOn));
        Assert.Equal(0.2f, World.Find<Music>().aSource.volume);
        Assert.True(World.Go("Level Button 1").GetComponent<Button>().interactable);
        Assert.False(World.Go("Level Button 2").GetComponent<Button>().interactable);
    }

    // No video ready (the reload after a watched one got no fill): with no rockets the rocket button is off, and the
    // first press only asks for a video (no reward); the next press plays it and rewards.
    [Fact]
    public void RewardedVideoNotReady()
    {
        RocketManager rockets = PlayLevel1();
        MobileAdsHost.NoFill = true;
        World.Tap("Rocket Button");
        World.Tap("Watch Video Button");
        World.Tap("Accept Button");
        GameControl.control.Rockets = 0;
        // With zero rockets, CheckRocketsButton must switch the rocket button off.
        rockets.CheckRocketsButton();
        Assert.False(World.Go("Rocket Button").GetComponent<Button>().interactable);
        MobileAdsHost.NoFill = false;
        World.Tap("Watch Video Button");
        // Rockets stay at 0, and exactly one rewarded ad has been shown over the whole test.
        Assert.Equal((0, 1), (GameControl.control.Rockets, MobileAdsHost.Shown.FindAll(s => s == "RewardedAd").Count));
        World.Tap("Watch Video Button");
        // The next press pays out: 0 + 3 = 3.
        Assert.Equal(3, GameControl.control.Rockets);
    }

    // The add-rocket menu: not before launch; when open the game is paused; Close resumes it.
    [Fact]
    public void AddRocketMenu()
    {
        World.Start("Level_1");
        World.Tap("Play Button");
        // HandleRockets is called after Play but before any launch, and it must open nothing.
        World.Find<RocketManager>().HandleRockets();
        Assert.False(Showing("Add Rocket Menu"));
        PlayLevel1();
        World.Tap("Rocket Button");
        // The open menu pauses the game with a time scale of 0.
        Assert.Equal(0f, Time.timeScale);
        World.Tap("Close Button");
        Assert.False(Showing("Add Rocket Menu"));
        Assert.Equal(1f, Time.timeScale);
    }
}
