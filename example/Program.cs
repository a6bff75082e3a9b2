// The start: does the engine's part for the game. It loads the main menu, takes one input event a
// line from standard input, runs the frames and prints the screen after each line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Load calls this builder with the scene name, so it has to be set before the first Load.
        Engine.build = Scenes.Build;
        Engine.Load("MainMenu");
        string line;
        // Reading stops at the end of input, or once Application.Quit has set the quit flag during
        // a frame.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Step(line);
            Show();
        }
    }

    // Feeds one input event, then runs one frame, or the frames of a wait.
    public static void Step(string line)
    {
        var word = line.Split(' ');
        // The first word picks the event, and rest is everything after it, trimmed, so spaces
        // inside survive: "type ann lee" sets the field to "ann lee".
        var rest = line.Substring(word[0].Length).Trim();
        int frames = 1;
        switch (word[0])
        {
            // Invokes the public method named by rest on the first TransitionHandlerS in the
            // object list, so this only works while a scene holding one is loaded.
            case "button": typeof(TransitionHandlerS).GetMethod(rest).Invoke(Find<TransitionHandlerS>(), null); break;
            case "mouse": Input.mousePosition = new Vector3(Number(word[1]), Number(word[2]), 0); break;
            // Input clears down and up after every frame but keeps held, so a hold lasts until a
            // release, while a click presses and lets go within one frame.
            case "hold": Input.held[0] = Input.down[0] = true; break;
            case "release": Input.held[0] = false; Input.up[0] = true; break;
            case "click": Input.down[0] = Input.up[0] = true; break;
            case "rclick": Input.down[1] = true; break;
            case "axis": Input.axes["Horizontal"] = Number(word[1]); break;
            case "key": Input.keysDown.Add(Enum.Parse<KeyCode>(word[1])); break;
            case "type": Find<InputField>().text = rest; break;
            case "touch": Engine.Touch(Named(word[1]), Named(word[2])); break;
            case "leave": Engine.Part(Named(word[1]), Named(word[2])); break;
            case "move": Named(word[1]).transform.position = new Vector3(Number(word[2]), Number(word[3]), 0); break;
            // Seconds become frames of 0.02 s each: "wait 0.2" runs 10 frames and "wait 60" runs
            // 3000. Every other word, known or not, runs one frame.
            case "wait": frames = (int)Math.Round(Number(word[1]) / Time.deltaTime); break;
        }
        while (frames-- > 0) Engine.Frame();
    }

    /// <summary>
    /// Searches every object in load order, inactive ones too, and First throws when no object has
    /// the component.
    /// </summary>
    public static T Find<T>() => Engine.objects.Select(o => o.GetComponent<T>()).First(c => c != null);
    public static GameObject Named(string name) => Engine.objects.First(o => o.name == name);
    /// <summary>
    /// Invariant culture, so "0.5" parses the same whatever the machine's locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // The scene's name, then each active object that shows something.
    static void Show()
    {
        Console.WriteLine("== " + Engine.scene);
        foreach (var o in Engine.objects.Where(o => o.activeSelf))
        {
            var sprite = o.GetComponent<SpriteRenderer>()?.sprite;
            var body = o.GetComponent<Rigidbody2D>();
            var arrow = o.GetComponent<LineRenderer>();
            var texts = o.components.OfType<Text>().Select(t => t.text)
                .Concat(o.components.OfType<InputField>().Select(f => "[" + f.text + "]")).ToList();
            // A SpriteRenderer with no sprite counts as showing nothing.
            if (sprite == null && body == null && texts.Count == 0) continue;
            var shown = o.name + " " + Point(o.transform.position);
            if (sprite != null) shown += " " + sprite.name;
            if (o.transform.eulerAngles.z != 0) shown += " turned " + o.transform.eulerAngles.z;
            if (body != null) shown += " velocity " + Point(body.velocity);
            if (arrow != null && arrow.enabled) shown += " arrow " + Point(arrow.GetPosition(0)) + " to " + Point(arrow.GetPosition(1));
            // Newlines become " / " and tabs are dropped, so each object stays on a single output
            // line.
            foreach (var t in texts) shown += " \"" + t.Replace("\n", " / ").Replace("\t", "") + "\"";
            Console.WriteLine(shown);
        }
    }

    /// <summary>
    /// Up to two decimals with trailing zeros dropped, giving (-5, -1) or (1.5, 0.33).
    /// </summary>
    static string Point(Vector2 p) => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", p.x, p.y);
}
