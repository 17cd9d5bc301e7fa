// The example host: plays Unity's part for the game hub's scripts. It builds the scene, runs the frames
// and turns the commands read from standard input into taps, keys and keyboard text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    // virtual time run after each command
    public const float CommandSeconds = 0.5f;

    public static void Main(string[] args)
    {
        SceneBuilder.Build();
        // Builds the scene and runs frames once before the first command, so startup has run
        // before any input.
        EngineHost.RunFor(CommandSeconds);
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Blank lines and lines starting with '#' are skipped and not echoed.
            if (line.Trim() == "" || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            string output = Execute(line);
            if (output != "")
                Console.WriteLine(output);
        }
        EngineHost.Quit();
    }

    // runs one command, then frames for a moment of virtual time; returns what it prints
    public static string Execute(string line)
    {
        // Splitting into at most three parts keeps the rest of the line whole in the third part,
        // which Tap then splits into method arguments.
        string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string output = "";
        switch (parts[0])
        {
            // Types everything after "type " verbatim, spaces included; a bare "type" types an
            // empty string.
            case "type": EngineHost.TypeText(line.Trim().Length > 4 ? line.Trim().Substring(5) : ""); break;
            case "key": EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1])); break;
            case "wait": EngineHost.RunFor(float.Parse(parts[1], CultureInfo.InvariantCulture)); break;
            case "pause": EngineHost.Pause(true); break;
            case "resume": EngineHost.Pause(false); break;
            case "show": output = Show(); break;
            // Quit returns at once, without running more frames.
            case "quit": EngineHost.Quit(); return "";
            case "collide":
                GameObject obj = Find(parts[1]);
                Collision2D collision = new Collision2D(Find(parts[2]));
                // Calls OnCollisionEnter2D, public or not, on every behaviour of the first object,
                // passing a collision with the second object; behaviours without that method are
                // skipped.
                foreach (MonoBehaviour behaviour in obj.GetComponents<MonoBehaviour>())
                    behaviour.GetType().GetMethod("OnCollisionEnter2D", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, new object[] { collision });
                break;
            default: output = Tap(parts); break;
        }
        // Every command is followed by the same stretch of virtual time, so coroutines, waits and
        // animations it starts have advanced before the next command runs.
        EngineHost.RunFor(CommandSeconds);
        return output;
    }

    // `<object>[#n] <method> [args]`: calls that public method on a component of the active object, as a button's onClick would
    private static string Tap(string[] parts)
    {
        if (parts.Length < 2)
            return "usage: <object>[#n] <method> [args]";
        GameObject obj = Find(parts[0]);
        if (obj == null)
            return "no active object " + parts[0];
        Button button = obj.GetComponent<Button>();
        // "click" on a Button goes through onClick only while it is interactable, as a real tap
        // would.
        if (parts[1] == "click" && button != null)
        {
            if (button.interactable)
                button.onClick.Invoke();
            return button.interactable ? "" : parts[0] + " is not interactable";
        }
        string[] args = parts.Length > 2 ? parts[2].Split(' ') : new string[0];
        foreach (MonoBehaviour behaviour in obj.GetComponents<MonoBehaviour>())
        {
            // Takes the first public method, inherited ones included, with that name and argument
            // count; overloads are told apart only by count.
            MethodInfo method = behaviour.GetType().GetMethods().FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == args.Length);
            if (method == null)
                continue;
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[args.Length];
            // Each argument is converted to its parameter type: a GameObject by Find, an enum by
            // member name, anything else with invariant culture, so "0.5" reads as one half.
            for (int i = 0; i < args.Length; i++)
                values[i] = parameters[i].ParameterType == typeof(GameObject) ? Find(args[i])
                    : parameters[i].ParameterType.IsEnum ? Enum.Parse(parameters[i].ParameterType, args[i])
                    : Convert.ChangeType(args[i], parameters[i].ParameterType, CultureInfo.InvariantCulture);
            method.Invoke(behaviour, values);
            return "";
        }
        return "no method " + parts[1] + " on " + parts[0];
    }

    // the nth (#n, from 1) active object of that name, depth first
    public static GameObject Find(string name)
    {
        int n = 1;
        // Only a '#' after the first character starts a count, so "Box#2" is the second Box and
        // "#1" is a name; no suffix means the first match.
        int hash = name.LastIndexOf('#');
        if (hash > 0)
        {
            n = int.Parse(name.Substring(hash + 1));
            name = name.Substring(0, hash);
        }
        List<GameObject> found = new List<GameObject>();
        foreach (GameObject root in EngineHost.Roots)
            Collect(root.transform, name, found);
        return found.Count >= n ? found[n - 1] : null;
    }

    private static void Collect(Transform transform, string name, List<GameObject> found)
    {
        // An inactive object hides its whole subtree, so Find and Show see only what is on screen.
        if (!transform.gameObject.activeInHierarchy)
            return;
        if (transform.gameObject.name == name)
            found.Add(transform.gameObject);
        for (int i = 0; i < transform.childCount; i++)
            Collect(transform.GetChild(i), name, found);
    }

    // the screen: each active object with its texts, images and buttons' state
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject root in EngineHost.Roots)
            Show(root.transform, 0, screen);
        // TrimEnd drops the newline that AppendLine left after the last object.
        return screen.ToString().TrimEnd();
    }

    private static void Show(Transform transform, int depth, StringBuilder screen)
    {
        GameObject obj = transform.gameObject;
        if (!obj.activeInHierarchy)
            return;
        string line = new string(' ', depth * 2) + obj.name;
        Text text = obj.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text))
            line += " \"" + text.text.Replace("\n", "\\n") + "\"";
        Image image = obj.GetComponent<Image>();
        // An image is listed only where it differs from a plain, enabled, white, full image, which
        // keeps the screen short.
        if (image != null && (image.sprite != null || image.fillAmount < 1f || !image.enabled || !image.color.Equals(Color.white)))
            line += " [image" + (image.sprite != null ? " " + image.sprite.texture.width + "x" + image.sprite.texture.height : "") + (image.fillAmount < 1f ? " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "")
                + (image.color.Equals(Color.white) ? "" : " colour " + image.color.r.ToString("0.##", CultureInfo.InvariantCulture) + "," + image.color.g.ToString("0.##", CultureInfo.InvariantCulture) + "," + image.color.b.ToString("0.##", CultureInfo.InvariantCulture)) + (image.enabled ? "" : " off") + "]";
        Button button = obj.GetComponent<Button>();
        if (button != null && !button.interactable)
            line += " [button off]";
        Toggle toggle = obj.GetComponent<Toggle>();
        if (toggle != null)
            line += toggle.isOn ? " [x]" : " [ ]";
        Slider slider = obj.GetComponent<Slider>();
        if (slider != null)
            line += " [slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + "]";
        screen.AppendLine(line);
        for (int i = 0; i < transform.childCount; i++)
            Show(transform.GetChild(i), depth + 1, screen);
    }
}
