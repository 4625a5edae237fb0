using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using ControlFreak2;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unity's part: the build's scene list, loading, frames of 1/60 s and the player's input, taken as
/// typed commands (press, hold, release, axis, key, wait, show, quit).
/// </summary>
public static class host
{
    public const float frame = 1f / 60f;

    public static void start(string prefs_file)
    {
        PlayerPrefs.Use(prefs_file);
        if (SceneManager.scenes.Count == 0)
        {
            SceneManager.Add("menu", menu_scene.build);
            for (int i = 1; i <= 4; i++) SceneManager.Add("scene " + i, level_scene.build);
        }
        Engine.Load(0);
        Engine.Step(frame);
    }

    public static void wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / frame); i++) Engine.Step(frame);
    }

    /// <summary>Runs one command; each but wait, show and quit takes one frame.</summary>
    public static void run(string line)
    {
        string[] word = line.Split(' ', 2);
        string rest = word.Length > 1 ? word[1] : "";
        switch (word[0])
        {
            case "press": press(rest); break;
            case "hold": CF2Input.held.Add(rest); break;
            case "release": CF2Input.held.Remove(rest); break;
            case "axis":
                int cut = rest.LastIndexOf(' ');
                CF2Input.axes[rest.Substring(0, cut)] = float.Parse(rest.Substring(cut + 1), CultureInfo.InvariantCulture);
                break;
            case "key": Input.Press(Enum.Parse<KeyCode>(rest, true)); break;
            case "wait": wait(float.Parse(rest, CultureInfo.InvariantCulture)); return;
            case "show": Console.Write(show()); return;
            case "quit": Application.Quit(); return;
            default: Console.WriteLine("unknown command: " + word[0]); return;
        }
        GameObject first = Engine.objects.FirstOrDefault();
        Engine.Step(frame);
        // A scene that came in at the end of the frame starts in the next one, as a device shows it.
        if (Engine.objects.FirstOrDefault() != first) Engine.Step(frame);
    }

    /// <summary>A UI button: calls TYPE.METHOD on the active TYPE component, with a number or true/false.</summary>
    static void press(string command)
    {
        string[] part = command.Split(' ');
        string[] name = part[0].Split('.');
        Type type = typeof(menu_ui).Assembly.GetType(name[0]);
        var target = type == null ? null : (Component)UnityEngine.Object.FindObjectOfType(type);
        MethodInfo method = type?.GetMethod(name[1], BindingFlags.Public | BindingFlags.Instance);
        if (target == null || method == null)
        {
            Console.WriteLine("no active " + part[0]);
            return;
        }
        ParameterInfo[] p = method.GetParameters();
        object arg = p.Length == 0 ? null : Convert.ChangeType(part[1], p[0].ParameterType, CultureInfo.InvariantCulture);
        Engine.Call(target, name[1], arg);
    }

    /// <summary>The scene's name, each active UI element, then each tagged object of the world.</summary>
    public static string show()
    {
        var s = new StringBuilder();
        s.AppendLine(string.Format(CultureInfo.InvariantCulture, "scene: {0}  time: {1:F2}  time scale: {2}  quality: {3}",
            SceneManager.scenes[Application.loadedLevel], Time.time, Time.timeScale, QualitySettings.GetQualityLevel()));
        foreach (var (texture, color) in GUI.drawn)
            s.AppendLine(string.Format(CultureInfo.InvariantCulture, "  overlay {0} alpha {1:F2}", texture.name, color.a));
        foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy && o.transform is RectTransform))
        {
            var line = new StringBuilder("  " + o.name + ":");
            foreach (Component c in o.GetComponents<Component>())
            {
                if (c is Text t) line.Append(" \"" + t.text + "\"");
                else if (c is Image i) line.Append(string.Format(CultureInfo.InvariantCulture, " fill {0:F2} alpha {1:F2}", i.fillAmount, i.alpha));
                else if (c is RawImage r) line.Append((r.enabled ? " shown at " : " hidden at ") + o.transform.position);
                else if (c is Button b) line.Append(b.interactable ? " interactable" : " not interactable");
            }
            s.AppendLine(line.ToString().EndsWith(":") ? line + " panel" : line.ToString());
        }
        foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy && !(o.transform is RectTransform) && o.tag != "Untagged"))
            s.AppendLine("  [" + o.tag + "] " + o.name + " " + o.transform.position);
        return s.ToString();
    }
}
