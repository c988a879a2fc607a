// Unity's part, which can't be had here: loads the game's scenes (Scenes.cs) on the stand-in engine and
// plays them from typed commands, one a line, standing in for keyboard, mouse, UI clicks and physics contacts.
// Prints what changes on screen after each frame; the scripts' log goes to the log writer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    /// <summary>
    /// Seconds per frame; "wait 1" runs Math.Round(1 / 0.02) = 50 frames, and "wait 0.1" runs 5.
    /// </summary>
    const float FrameTime = 0.02f;

    public static void Main() => Run(Console.In, Console.Out, Console.Error);

    /// <summary>Starts a fresh engine on scene 0 and carries out the commands until they end or the game quits.</summary>
    public static void Run(TextReader commands, TextWriter output, TextWriter log)
    {
        // Reset clears SceneManager.sceneLoaded and Application.quitting, so the handlers below
        // must be set after it or they would be wiped.
        Engine.Reset();
        Engine.log = log;
        // Holds the top-level objects that were active after the last printed frame and the last
        // text printed for each label, so each frame reports only changes.
        var shown = new List<GameObject>();
        var texts = new Dictionary<TextMeshProUGUI, string>();
        var quit = false;
        SceneManager.sceneLoaded = scene =>
        {
            output.WriteLine("scene " + scene.name);
            // The new scene's roots count as already shown, so a load prints no "+" lines;
            // clearing the texts makes every non-empty label print again.
            shown = Visible();
            texts.Clear();
        };
        Application.quitting = () => quit = true;
        Scenes.AddToBuild();
        // This only queues the load; the scene is built at the end of the zero-length frame below.
        SceneManager.LoadScene(0);

        void Frame()
        {
            Engine.Frame(FrameTime);
            var now = Visible();
            // Except compares by reference, so a root that is deactivated or destroyed prints as
            // "-", and a new or reactivated one prints as "+".
            foreach (var gone in shown.Except(now)) output.WriteLine("- " + gone.name);
            foreach (var come in now.Except(shown)) output.WriteLine("+ " + come.name);
            shown = now;
            // Labels are looked for only under visible roots, and an inactive label is skipped;
            // the assignment inside the print records the value, so each change prints once.
            foreach (var text in now.SelectMany(o => o.GetComponentsInChildren<TextMeshProUGUI>()))
                if (text.gameObject.activeInHierarchy && text.text != texts.GetValueOrDefault(text, ""))
                    output.WriteLine(text.name + ": " + (texts[text] = text.text));
            if (quit) output.WriteLine("quit");
        }

        // Builds scene 0 before any command is read; its Start and Update first run in the next
        // frame.
        Engine.Frame(0);
        for (var line = commands.ReadLine(); line != null && !quit; line = commands.ReadLine())
        {
            // Words are split on spaces, so a name containing a space can only be given to "axis",
            // which joins the middle words: "axis Mouse X 0.5" sets "Mouse X" to 0.5.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            if (words.Length == 0 || words[0].StartsWith('#')) continue;
            // A missing word, a bad number or an unknown name ends only this command and prints as
            // "? " followed by the message.
            try
            {
                switch (words[0])
                {
                    case "wait":
                        for (var frames = Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime); frames > 0 && !quit; frames--)
                            Frame();
                        break;
                    case "key":
                        // The key counts as down for this one frame only, and its name must match
                        // a KeyCode member exactly, such as Q or E.
                        Input.keysDown.Add(Enum.Parse<KeyCode>(words[1]));
                        Frame();
                        break;
                    case "mouse":
                        Input.mouseButtonsDown.Add(int.Parse(words[1]));
                        Frame();
                        break;
                    case "axis":
                        // No frame runs here; the value holds for every later frame until it is
                        // set again.
                        Input.axes[string.Join(' ', words[1..^1])] = float.Parse(words[^1], CultureInfo.InvariantCulture);
                        break;
                    case "call":
                        // The third word has the form Type.Method and names a public method on the
                        // first component of that type on the object or its children.
                        var (script, name) = Member(words[1], words[2]);
                        var method = script.GetType().GetMethod(name) ?? throw new ArgumentException("no method " + words[2]);
                        // Every parameter is given the fourth word converted to its type; a method
                        // that takes no parameters never reads that word.
                        method.Invoke(script, method.GetParameters()
                            .Select(p => Convert.ChangeType(words[3], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                        Frame();
                        break;
                    case "touch":
                        // The enter messages go out at once, with no frame; OnTriggerStay follows
                        // in each later frame until "leave" is given or either object goes
                        // inactive.
                        Engine.Touch(Collider(words[1]), Collider(words[2]));
                        break;
                    case "leave":
                        Engine.Leave(Collider(words[1]), Collider(words[2]));
                        break;
                    case "hit":
                        // The second object is passed as the message's argument.
                        Find(words[1]).SendMessage("OnParticleCollision", Find(words[2]));
                        Frame();
                        break;
                    case "show":
                        // Reads a value without running a frame.
                        output.WriteLine($"{words[1]} {words[2]} = {Show(words[1], words[2])}");
                        break;
                    default:
                        throw new ArgumentException("unknown command " + words[0]);
                }
            }
            catch (Exception e)
            {
                // Exceptions thrown inside an invoked method arrive wrapped, so the script's own
                // message is printed instead.
                output.WriteLine("? " + (e is TargetInvocationException ? e.InnerException : e).Message);
            }
        }
    }

    /// <summary>
    /// Takes only the top-level objects of the active scene, judged by their own active flag.
    /// </summary>
    static List<GameObject> Visible() => SceneManager.GetActiveScene().GetRootGameObjects().Where(o => o.activeSelf).ToList();

    /// <summary>
    /// Returns the first active object with that name, in hierarchy order.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    static Collider Collider(string name) => Find(name).GetComponent<Collider>() ?? throw new ArgumentException("no collider on " + name);

    /// <summary>The first component of that type on the object or its children, and the member named after the dot.</summary>
    static (Component, string) Member(string objectName, string typeAndMember)
    {
        var parts = typeAndMember.Split('.', 2);
        // Matches the bare class name and searches the object before its children.
        var script = Find(objectName).GetComponentsInChildren<Component>().FirstOrDefault(c => c.GetType().Name == parts[0]);
        // A word with no dot, such as "Spells", has only one part and fails here.
        if (script == null || parts.Length < 2) throw new ArgumentException("no " + parts[0] + " on " + objectName);
        return (script, parts[1]);
    }

    static string Show(string objectName, string typeAndMember)
    {
        var (script, name) = Member(objectName, typeAndMember);
        const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        // Looks at instance members, public or private; a field is taken before a property of the
        // same name.
        var field = script.GetType().GetField(name, any);
        var property = script.GetType().GetProperty(name, any);
        var value = field != null ? field.GetValue(script)
            : property != null ? property.GetValue(script) : throw new ArgumentException("no member " + typeAndMember);
        // Numbers print in invariant form, so 2.5f gives "2.5" on any machine culture; null prints
        // as "null".
        return value is IFormattable number ? number.ToString(null, CultureInfo.InvariantCulture) : value?.ToString() ?? "null";
    }
}
