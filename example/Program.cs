// The start: registers the build list, loads the scene named by the first argument (default "Level_1") and runs the
// player loop in game time with touches read from standard input, one a line: "down X Y", "move X Y", "up",
// "wait SECONDS" (screen pixels; down/move/up also move the mouse and its button, as a phone's engine does, and a
// press released over the same UI button clicks it), "type TEXT" (the keyboard: into the input field last pressed),
// "gui LABEL" (presses the GUI button with that label). After each line and at the end it prints what the scene shows;
// once the game asks to quit, it ends after that frame, as the player closes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    const float Frame = 1f / 60f;
    static Vector2 touchAt;
    static bool held;
    static Button pressed;
    static InputField focused;

    static int Main(string[] args)
    {
        EngineHost.Reset();
        Scenes.RegisterAll();
        try { EngineHost.LoadScene(args.Length > 0 ? args[0] : "Level_1"); }
        catch (ArgumentException e) { Console.Error.WriteLine(e.Message); return 1; }
        EngineHost.Step(Frame);
        Print("start");

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] p = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0 || p[0].StartsWith("#")) continue;
            string rest = line.Trim().Substring(p[0].Length).Trim();
            try
            {
                switch (p[0])
                {
                    case "down": Down(Pos(p)); break;
                    case "move": Move(Pos(p)); break;
                    case "up": Up(); break;
                    case "wait": Wait(float.Parse(p[1], CultureInfo.InvariantCulture)); break;
                    case "type": TypeText(rest); break;
                    case "gui": EngineHost.ClickGUIButton(rest); EngineHost.Step(Frame); break;
                    default: Console.WriteLine("? down X Y | move X Y | up | wait SECONDS | type TEXT | gui LABEL"); continue;
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException)
            {
                Console.WriteLine("? " + line.Trim());
                continue;
            }
            Print(line.Trim());
            if (EngineHost.QuitRequested) return 0;
        }
        Wait(10f);
        Print(EngineHost.QuitRequested ? "quit" : "end");
        return 0;
    }

    static Vector2 Pos(string[] p) =>
        new Vector2(float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[2], CultureInfo.InvariantCulture));

    // A touch (finger 0) and the mouse at the same point; one frame runs with the new phase.
    static void Touch(TouchPhase phase, Vector2 at)
    {
        EngineHost.SetTouches(new Touch { fingerId = 0, position = at, deltaPosition = at - touchAt, phase = phase });
        EngineHost.MousePosition = new Vector3(at.x, at.y, 0);
        touchAt = at;
    }

    static void Down(Vector2 at)
    {
        if (held) Up();
        Touch(TouchPhase.Began, at);
        EngineHost.SetMouseButton(0, true);
        held = true;
        GameObject hit = UiAt(at);
        pressed = hit?.GetComponentInParent<Button>();
        InputField field = hit?.GetComponentInParent<InputField>();
        if (field != null) focused = field;
        EngineHost.Step(Frame);
        Hold();
    }

    static void Move(Vector2 at)
    {
        if (held) Touch(TouchPhase.Moved, at);
        else EngineHost.MousePosition = new Vector3(at.x, at.y, 0);   // no finger down: only the mouse moves
        EngineHost.Step(Frame);
        if (held) Hold();
    }

    static void Up()
    {
        if (!held) return;
        Touch(TouchPhase.Ended, touchAt);
        EngineHost.SetMouseButton(0, false);
        held = false;
        // The event system clicks a button released over the one it was pressed on.
        Button over = UiAt(touchAt)?.GetComponentInParent<Button>();
        if (pressed != null && pressed == over && pressed.interactable && pressed.isActiveAndEnabled)
        {
            try { pressed.onClick.Invoke(); }
            catch (Exception e) { EngineHost.Errors.Add(e); Console.Error.WriteLine(e); }   // logged, as the engine does
        }
        pressed = null;
        EngineHost.Step(Frame);
        EngineHost.SetTouches();
    }

    // A touch that stays down reads as stationary on the next frames.
    static void Hold() => EngineHost.SetTouches(new Touch { fingerId = 0, position = touchAt, phase = TouchPhase.Stationary });

    static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Frame); i > 0 && !EngineHost.QuitRequested; i--) EngineHost.Step(Frame);
    }

    // The keyboard types into the input field last pressed; one frame runs.
    static void TypeText(string text)
    {
        if (focused == null) Console.WriteLine("? no input field pressed");
        else focused.text = text;
        EngineHost.Step(Frame);
    }

    // The topmost UI object at a screen point, or null.
    static GameObject UiAt(Vector2 at)
    {
        EventSystem es = EventSystem.current;
        if (es == null) return null;
        var hits = new List<RaycastResult>();
        es.RaycastAll(new PointerEventData(es) { position = at }, hits);
        return hits.Count == 0 ? null : hits[0].gameObject;
    }

    // A level: score, lives, bricks left and the screen that is up. Other scenes: active panels and visible texts.
    static void Print(string what)
    {
        string scene = SceneManager.GetActiveScene().name;
        var lm = UnityEngine.Object.FindObjectOfType<LevelManager>();
        var lose = UnityEngine.Object.FindObjectOfType<LoseCollider>();
        if (lm != null && lose != null)
        {
            string screen = Shown(lm.winScreen) ? "win" : Shown(lm.loseScreen) ? "lose" : Shown(lm.optionsPanel) ? "options"
                : Shown(lm.menuPanel) ? "menu" : Shown(lm.levelSelect) ? "level select" : Shown(lm.pauseMenu) ? "pause"
                : Shown(lm.preLevelScreen) ? "pre-level" : "play";
            Console.WriteLine($"[{scene}] {what}: score {lm.levelExp}, lives {lose.lives}, bricks {lm.brickNumber}, screen {screen}" + Errors());
            return;
        }
        var panels = new List<string>();
        foreach (var canvas in UnityEngine.Object.FindObjectsOfType<Canvas>())
            foreach (Transform child in canvas.transform)
                if (child.gameObject.activeInHierarchy && child.GetComponent<Button>() == null) panels.Add(child.name);
        var texts = UnityEngine.Object.FindObjectsOfType<Text>()
            .Where(t => t.isActiveAndEnabled && t.text != "" && OnScreen(t.transform)).Select(t => t.text).ToList();
        string line = $"[{scene}] {what}: panels {(panels.Count == 0 ? "-" : string.Join(", ", panels))}";
        if (texts.Count > 0) line += " | texts " + string.Join(", ", texts);
        if (EngineHost.GUILabels.Count > 0) line += " | gui " + string.Join(", ", EngineHost.GUILabels);
        Console.WriteLine(line + Errors());
    }

    // Script exceptions so far (the engine logs each to standard error).
    static string Errors() => EngineHost.Errors.Count == 0 ? "" : $" ({EngineHost.Errors.Count} script errors)";

    static bool Shown(GameObject panel) => panel != null && panel.activeInHierarchy;

    static bool OnScreen(Transform t)
    {
        Vector3 p = t.position;
        return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
    }
}
