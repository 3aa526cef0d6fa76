// The host's part, standing in for the Unity player: starts the game at the Splash scene on a
// 1080x1920 screen, and turns typed commands into frames of 1/60 s and the user's input.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds the console commands and how each one drives the scene; every command that changes the
/// game runs Player.Frame so the change takes effect before the next line is read.
/// </summary>
public static class Host
{
    /// <summary>
    /// The help text printed at start-up and after an unknown command.
    /// </summary>
    public const string Commands = "click NAME | press X Y | move X Y | release X Y | wait SECONDS | load SCENE | show [PREFIX]";

    public static void Start()
    {
        // Invariant culture makes float.TryParse and the 0.## formats in Show use a dot on every
        // machine, so "press 10.5 20" parses the same everywhere.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Player.Reset();
        Scenes.Register();
        Screen.SetResolution(1080, 1920, false);
        SceneManager.LoadScene("Splash");
        Player.Frame();
    }

    static void Wait(float seconds)
    {
        // One frame per 1/60 s, rounded: "wait 0.5" runs 30 frames, while zero, negative or
        // anything under 1/120 s runs none.
        for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Player.Frame();
    }

    // Runs one command; what it prints goes to the console.
    public static void Run(string line)
    {
        // Empty entries are dropped, so repeated spaces between words are harmless.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // A missing argument becomes "", which makes "show" list every active object, since every
        // name starts with "".
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click": Click(arg); break;
            case "press": case "move": case "release":
                // Exactly two numbers are required; "press 10" or "press 10 20 30" only print the
                // usage line.
                if (words.Length == 3 && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y))
                {
                    // The second argument is true for press and move and false only for release.
                    Input.SetMouse(new Vector3(x, y), words[0] != "release");
                    Player.Frame();
                }
                else Console.WriteLine(words[0] + " needs X Y");
                break;
            case "wait":
                if (float.TryParse(arg, out float seconds)) Wait(seconds);
                else Console.WriteLine("wait needs SECONDS");
                break;
            case "load":
                // Only names that Scenes.Register put into Player.Scenes can be loaded, matched
                // exactly, so "Game" is refused while "game" loads.
                if (Player.Scenes.ContainsKey(arg)) { SceneManager.LoadScene(arg); Player.Frame(); }
                else Console.WriteLine("no scene " + arg);
                break;
            case "show": Console.Write(Show(arg)); break;
            default: Console.WriteLine("unknown command " + words[0] + "; commands: " + Commands); break;
        }
    }

    // The event system's part for a button: OnSelect, OnPointerUp, then onClick if it is enabled.
    static void Click(string name)
    {
        GameObject go = GameObject.Find(name);
        if (!go)
        {
            Console.WriteLine("no object " + name);
            return;
        }
        try
        {
            // The order is select, pointer up, then onClick. A Button whose enabled is false still
            // gets the first two calls but not its listeners.
            go.GetComponent<ISelectHandler>()?.OnSelect(new BaseEventData());
            go.GetComponent<IPointerUpHandler>()?.OnPointerUp(new PointerEventData());
            Button button = go.GetComponent<Button>();
            if (button && button.enabled) button.onClick.Invoke();
        }
        catch (Exception e)
        {
            // An exception from the scripts is printed, and the frame below still runs.
            Console.WriteLine("Exception: " + e);
        }
        Player.Frame();
    }

    public static string Show(string prefix = "")
    {
        var text = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
        // Objects inactive in the hierarchy are left out even if their own flag is set.
        foreach (GameObject go in Player.SceneObjects.Where(g => g.activeInHierarchy && g.name.StartsWith(prefix)))
        {
            Vector3 p = go.transform.position, s = go.transform.localScale;
            // For example, a line reads "StartButton at 0,-300 scale 1,1", with at most two
            // decimals.
            text.Append($"{go.name} at {p.x:0.##},{p.y:0.##} scale {s.x:0.##},{s.y:0.##}");
            Text label = go.GetComponent<Text>();
            // Newlines in the label are escaped so each object stays on one output line. " hidden"
            // marks a disabled component.
            if (label) text.Append($" text \"{label.text.Replace("\n", "\\n")}\"" + (label.enabled ? "" : " hidden"));
            Image image = go.GetComponent<Image>();
            if (image) text.Append($" image {image.sprite?.name ?? "-"}" + (image.enabled ? "" : " hidden"));
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            if (sprite) text.Append($" sprite {sprite.sprite?.name ?? "-"}" + (sprite.enabled ? "" : " hidden"));
            text.Append('\n');
        }
        return text.ToString();
    }
}
