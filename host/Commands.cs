/*
 * The player's hands: each typed line is one command (call, type, wait, key, scroll, drag, show,
 * quit). A command runs at least one frame, then the active Texts that are new or changed on
 * screen are returned as "path: text" lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    public const float FrameTime = 0.05f;
    public static bool Quitting;
    static Dictionary<Text, string> seen = new Dictionary<Text, string>();

    public static List<string> Run(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) { return new List<string>(); }
        try
        {
            switch (w[0])
            {
                case "call": Call(Find(w[1]), w[2], w.Skip(3).ToArray()); break;
                case "type":
                    FieldInfo f = Find(w[1]).GetType().GetField(w[2]);
                    if (f == null) { return Say("no field " + w[2] + " on " + w[1]); }
                    InputField input = (InputField)f.GetValue(Find(w[1]));
                    if (!input.interactable || !input.gameObject.activeInHierarchy) { return Say(w[2] + " can't be typed into now"); }
                    input.text = string.Join(" ", w.Skip(3));
                    break;
                case "wait": return Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
                case "scroll": Input.Scroll(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                case "drag": Drag(w.Skip(1).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray()); return Changes();
                case "show": return Show(w.Length > 1 ? Find(w[1]) : null);
                case "quit":
                    Quitting = Engine.Quit();
                    break;
                default: return Say("unknown command " + w[0] + " (call, type, wait, key, scroll, drag, show, quit)");
            }
        }
        catch (CommandException e) { return Say(e.Message); }
        catch (TargetInvocationException e) { Engine.Errors.Add(e.InnerException); Engine.Frame(FrameTime); return Say(e.InnerException.GetType().Name + ": " + e.InnerException.Message).Concat(Changes()).ToList(); }
        catch (Exception) { return Say("can't do that: " + line.Trim()); }
        Engine.Frame(FrameTime);
        return Changes();
    }

    /// <summary>The n-th live component of the named type ("Name" or "Name#n"), prefabs left out.</summary>
    public static Component Find(string spec)
    {
        string[] p = spec.Split('#');
        int n = p.Length > 1 ? int.Parse(p[1]) : 0;
        List<Component> all = Engine.Find<Component>().Where(c => c.GetType().Name == p[0] && !UnderPrefabs(c.transform)).ToList();
        if (n >= all.Count) { throw new CommandException("no " + spec + " in the scene"); }
        return all[n];
    }

    static void Call(Component c, string method, string[] args)
    {
        object target = c;
        MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
        if (m == null)
        {
            target = c.gameObject;
            m = typeof(GameObject).GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
        }
        if (m == null) { throw new CommandException("no method " + method + " with " + args.Length + " argument(s) on " + c.GetType().Name); }
        if (target == (object)c && !Pressable(c, method, string.Join(" ", args))) { throw new CommandException(c.GetType().Name + " " + method + " can't be pressed now"); }
        ParameterInfo[] ps = m.GetParameters();
        object[] values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            Type t = ps[i].ParameterType.IsByRef ? ps[i].ParameterType.GetElementType() : ps[i].ParameterType;
            values[i] = t.IsEnum ? Enum.Parse(t, args[i], true) : Convert.ChangeType(args[i], t, CultureInfo.InvariantCulture);
        }
        m.Invoke(target, values);
    }

    /// <summary>
    /// Lets game time run; a text that holds still for half a second on the way (a line of a
    /// speech bubble, a message) is printed then, so what passes is seen.
    /// </summary>
    static List<string> Wait(float seconds)
    {
        List<string> lines = new List<string>();
        Dictionary<Text, string> held = new Dictionary<Text, string>();
        float end = Time.time + seconds, next = Time.time, real = 0;
        while (Time.time < end && (Time.timeScale > 0 || real < seconds))
        {
            Engine.Frame(FrameTime);
            real += FrameTime;
            if (Time.time < next) { continue; }
            next = Time.time + 0.25f;
            foreach (Text t in Texts().ToList())
            {
                string old;
                if (seen.TryGetValue(t, out old) && old == t.text) { continue; }
                if (held.TryGetValue(t, out old) && old == t.text)
                {
                    lines.Add(Path(t.transform) + ": " + Flat(t.text));
                    seen[t] = t.text;
                }
                held[t] = t.text;
            }
        }
        return lines.Concat(Changes()).ToList();
    }

    /// <summary>
    /// A button on the component's own object, or the buttons wired to the method, must be shown
    /// and interactable.
    /// </summary>
    static bool Pressable(Component c, string method, string args)
    {
        Button own = c.GetComponent<Button>();
        if (own != null && !(c.gameObject.activeInHierarchy && own.interactable)) { return false; }
        List<OnClick> wired = Engine.Find<OnClick>().Where(o => o.target == c && o.method == method && o.args == args && !UnderPrefabs(o.transform)).ToList();
        return wired.Count == 0 || wired.Any(o => o.Pressable());
    }

    static void Drag(float[] p)
    {
        Input.SetMousePosition(new Vector3(p[0], p[1], 0));
        Engine.Frame(FrameTime);
        Input.SetMouseButton(0, true);
        for (int i = 0; i <= 5; i++)
        {
            Engine.Frame(FrameTime);
            Input.SetMousePosition(new Vector3(p[0] + (p[2] - p[0]) * i / 5, p[1] + (p[3] - p[1]) * i / 5, 0));
        }
        Engine.Frame(FrameTime);
        Input.SetMouseButton(0, false);
        Engine.Frame(FrameTime);
    }

    /// <summary>Every active Text, or those under the given component's object, as "path: text".</summary>
    public static List<string> Show(Component under)
    {
        List<string> lines = new List<string>();
        foreach (Text t in Texts())
        {
            if (under != null && !Below(t.transform, under.transform)) { continue; }
            seen[t] = t.text;
            lines.Add(Path(t.transform) + ": " + Flat(t.text));
        }
        return lines;
    }

    /// <summary>The active Texts that were not on screen, or read otherwise, at the last look.</summary>
    public static List<string> Changes()
    {
        List<string> lines = new List<string>();
        HashSet<Text> now = new HashSet<Text>(Texts());
        foreach (Text t in now)
        {
            string old;
            if (seen.TryGetValue(t, out old) && old == t.text) { continue; }
            lines.Add(Path(t.transform) + ": " + Flat(t.text));
        }
        seen = now.ToDictionary(t => t, t => t.text);
        return lines;
    }

    static IEnumerable<Text> Texts()
    {
        return Engine.Find<Text>().Where(t => t.gameObject.activeInHierarchy && t.enabled && !string.IsNullOrEmpty(t.text));
    }

    public static bool UnderPrefabs(Transform t)
    {
        while (t.parent != null) { t = t.parent; }
        return t.gameObject == Scene.Prefabs;
    }

    static bool Below(Transform t, Transform root)
    {
        for (; t != null; t = t.parent) { if (t == root) { return true; } }
        return false;
    }

    public static string Path(Transform t)
    {
        string path = t.name;
        for (t = t.parent; t != null; t = t.parent) { path = t.name + "/" + path; }
        return path;
    }

    static string Flat(string text)
    {
        return text.Replace("\r", "").Replace("\n", " | ");
    }

    static List<string> Say(string text)
    {
        return new List<string> { "! " + text };
    }

    class CommandException : Exception
    {
        public CommandException(string message) : base(message) { }
    }
}
