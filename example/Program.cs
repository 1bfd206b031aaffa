/*
 * Runs the game without a window: Main makes parsing and printing culture-invariant, registers
 * Scenes.Build as the engine's scene builder, loads Menu, then feeds each standard-input line to
 * Run until input ends or Application.Quit sets Engine.quit. Run dispatches on the first word.
 * Say, key, stick and a successful hover, leave or click then advance one frame of Step seconds so
 * the engine sees the input, while the other commands return without one. Button imitates pointer
 * events on a named ButtonFx, and Look prints each active object's pose and visible state.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Windows.Speech;
using Object = UnityEngine.Object;

// Plays the engine's part: loads the menu, then runs one command a line from standard input.
public static class Program
{
    public const float Step = 1 / 50f;

    public static void Main()
    {
        // Keeps float.TryParse and the printed vectors and colours on a dot decimal separator
        // whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.builder = Scenes.Build;
        SceneManager.LoadScene("Menu");
        string line;
        while(!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
    }

    static void Run(string line)
    {
        // The padding guarantees that w[1] to w[3] exist: "stick left" becomes stick, left and
        // three empty strings, the float guard fails on "", and the line falls to the
        // unknown-command default.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Concat(new[] { "", "", "" }).ToArray();
        switch(w[0])
        {
            case "wait" when float.TryParse(w[1], out var seconds): Wait(seconds); return;
            case "say" when w[1] != "": KeywordRecognizer.Hear(w[1]); break;
            case "key" when Enum.TryParse(w[1], out KeyCode key): Engine.Press(key); break;
            case "stick" when (w[1] == "left" || w[1] == "right") && float.TryParse(w[2], out var x) && float.TryParse(w[3], out var y):
                Stick(w[1] == "left", new Vector2(x, y));
                break;
            case "hover" or "leave" or "click":
                if(!Button(w[0], w[1])) return;
                break;
            case "mic" when w[1] == "on": Object.FindObjectOfType<MiaoRecognition>()?.StartMiaocording(); return;
            case "mic" when w[1] == "off": Object.FindObjectOfType<MiaoRecognition>()?.StopMiaocording(); return;
            case "look": Look(); return;
            case "": return;
            default: Console.WriteLine("unknown command: " + line); return;
        }
        // A pressed key stays in Input.down only for this one frame, since Frame clears it at the
        // end.
        Engine.Frame(Step);
    }

    public static void Wait(float seconds)
    {
        // Frames are counted by rounding half to even: wait 1 gives 50 frames, while wait 0.01
        // gives 0.5, which rounds to 0, so no frame runs.
        for(int i = 0; i < MathF.Round(seconds / Step); i++) Engine.Frame(Step);
    }

    public static void Stick(bool left, Vector2 value)
    {
        Gamepad.current ??= new Gamepad();
        (left ? Gamepad.current.leftStick : Gamepad.current.rightStick).value = value;
    }

    // As the engine's UI calls the handlers when the pointer enters, leaves or clicks a button.
    public static bool Button(string action, string name)
    {
        var button = Object.FindObjectsOfType<ButtonFx>().FirstOrDefault(b => b.gameObject.name == name);
        if(button == null) {
            Console.WriteLine($"no button {name} in {Engine.scene}");
            return false;
        }
        var menu = Object.FindObjectOfType<MenuManager>();
        if(action == "hover") {
            button.ButtonSelect();
            menu?.OnHover();
        } else if(action == "leave") {
            button.ButtonDeselect();
        } else {
            button.ButtonClick();
            // Any other name, such as the Credits scene's Back, returns to the menu through
            // Credits.
            Action handler = name switch {
                "Start" => menu.OnStart,
                "Credits" => menu.OnCredits,
                "Quit" => menu.OnQuit,
                _ => Object.FindObjectOfType<Credits>().LoadMainMenu
            };
            handler();
        }
        return true;
    }

    static void Look()
    {
        Console.WriteLine("scene " + Engine.scene);
        foreach(var t in Object.FindObjectsOfType<Transform>())
        {
            var shown = $"{t.gameObject.name} at {t.position} scale {t.localScale}";
            var text = t.GetComponent<TextMeshPro>();
            if(text && text.enabled) shown += $" text \"{text.text}\" {text.color}";
            var sprite = t.GetComponent<SpriteRenderer>();
            if(sprite) shown += $" sprite {sprite.color}" + string.Concat(sprite.material.colors.Select(c => $" {c.Key} {c.Value}"));
            var light = t.GetComponent<Light>();
            if(light) shown += $" light {light.intensity:F2}";
            Console.WriteLine(shown);
        }
    }
}
