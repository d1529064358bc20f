// Test helpers: a fresh game world (engine, services, servers, saved data) with the example's build list, and the
// player's touches and taps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Facebook.Unity;
using GoogleMobileAds;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class World
{
    public const float Frame = 1f / 60f;

    // A new run of the game: engine, sign-in, ads and servers reset; saved data in a new folder unless keepData; the
    // invariant culture unless the test sets a player's own after this.
    public static void Start(string scene, bool keepData = false)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (!keepData)
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
        EngineHost.Reset();
        FB.Reset();
        MobileAdsHost.Reset();
        Brick.breakableCount = TestBricks.breakableCount = MultipleColourBricks.breakableCount = 0;
        OptionsMenu.tilt = false;
        Scenes.RegisterAll();
        EngineHost.LoadScene(scene);
        EngineHost.Step(Frame);
    }

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public static GameObject Go(string name) => GameObject.Find(name);

    public static void Run(float seconds) => EngineHost.Run(seconds);

    public static bool RunUntil(Func<bool> done, float seconds = 10f) => EngineHost.RunUntil(done, seconds);

    // One finger (and the mouse, as a phone's engine reports it) through a phase; one frame runs.
    public static void Touch(TouchPhase phase, float x, float y)
    {
        EngineHost.SetTouches(new Touch { fingerId = 0, position = new Vector2(x, y), phase = phase });
        EngineHost.MousePosition = new Vector3(x, y, 0);
        if (phase == TouchPhase.Began) EngineHost.SetMouseButton(0, true);
        if (phase == TouchPhase.Ended) EngineHost.SetMouseButton(0, false);
        EngineHost.Step(Frame);
        EngineHost.SetTouches(phase == TouchPhase.Ended ? new Touch[0]
            : new[] { new Touch { fingerId = 0, position = new Vector2(x, y), phase = TouchPhase.Stationary } });
    }

    // A drag from one screen point to another, released at the end.
    public static void Drag(float x0, float y0, float x1, float y1)
    {
        Touch(TouchPhase.Began, x0, y0);
        Touch(TouchPhase.Moved, (x0 + x1) / 2, (y0 + y1) / 2);
        Touch(TouchPhase.Moved, x1, y1);
        Touch(TouchPhase.Ended, x1, y1);
    }

    // The player taps a button (by its object's name): it must be showing, interactable and on top at its centre.
    public static void Tap(string name) => Tap(Go(name)?.GetComponent<Button>(), name);

    public static void Tap(Button b, string name)
    {
        Assert.True(b != null, name + " is not showing");
        Assert.True(b.interactable, name + " is not interactable");
        Assert.True(UiAt(b.transform.position.x, b.transform.position.y)?.GetComponentInParent<Button>() == b, name + " is covered");
        b.onClick.Invoke();
        EngineHost.Step(Frame);
    }

    // The topmost UI object at a screen point, as the event system sees it.
    public static GameObject UiAt(float x, float y)
    {
        var hits = new List<RaycastResult>();
        EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = new Vector2(x, y) }, hits);
        return hits.Count == 0 ? null : hits[0].gameObject;
    }

    public static void NoErrors() => Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
}
