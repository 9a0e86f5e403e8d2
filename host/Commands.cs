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
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    public const float FrameTime = 0.05f;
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
                    // The edit ends as Enter ends it: what the field's end of edit is wired to runs.
                    foreach (OnClick o in OnClick.On(input.gameObject)) { o.Invoke(); }
                    break;
                case "wait": return Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
                case "scroll":
                    Dictionary<Component, Vector3> lists = Lists();
                    Input.Scroll(float.Parse(w[1], CultureInfo.InvariantCulture));
                    Engine.Frame(FrameTime);
                    return Scrolled(lists).Concat(Changes()).ToList();
                case "drag":
                    lists = Lists();
                    Drag(w.Skip(1).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray());
                    return Scrolled(lists).Concat(Changes()).ToList();
                case "show": return Show(w.Length > 1 ? Find(w[1]) : null);
                case "quit": Engine.Quit(); break;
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

    /// <summary>
    /// Calls the method of the component, or else of its object; a component's method goes through
    /// as a press of its button, and the other calls that button holds (its sound) run with it.
    /// </summary>
    static void Call(Component c, string method, string[] args)
    {
        if (Method(c, method, args.Length) == null)
        {
            if (Method(c.gameObject, method, args.Length) == null) { throw new CommandException("no method " + method + " with " + args.Length + " argument(s) on " + c.GetType().Name); }
            Invoke(c.gameObject, method, args);
            return;
        }
        Selectable button;
        if (!Pressable(c, method, string.Join(" ", args), out button)) { throw new CommandException(c.GetType().Name + " " + method + " can't be pressed now"); }
        Invoke(c, method, args);
        if (button == null) { return; }
        foreach (OnClick o in OnClick.On(button.gameObject).Where(o => o.target != c || o.method != method)) { o.Invoke(); }
    }

    static MethodInfo Method(object target, string method, int count)
    {
        return target.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == count);
    }

    /// <summary>Calls that public method of target, the arguments parsed to its parameter types.</summary>
    public static void Invoke(object target, string method, string[] args)
    {
        MethodInfo m = Method(target, method, args.Length);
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
    /// A button on the component's own object, or else one of the buttons wired to the method with
    /// these arguments, must be shown and interactable; that button is the one pressed. A method
    /// that no button is wired to goes through as the scene's own calls do.
    /// </summary>
    static bool Pressable(Component c, string method, string args, out Selectable button)
    {
        button = c.GetComponent<Button>();
        if (button != null) { return c.gameObject.activeInHierarchy && button.interactable; }
        List<OnClick> wired = Engine.Find<OnClick>().Where(o => o.target == c && o.method == method && !UnderPrefabs(o.transform)).ToList();
        OnClick pressed = wired.FirstOrDefault(o => o.args == args && o.Pressable());
        button = pressed == null ? null : pressed.GetComponent<Selectable>();
        return wired.Count == 0 || pressed != null;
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

    /// <summary>The lists on screen that can scroll (a drag handler whose Scrollbar is shown), and where each stands.</summary>
    static Dictionary<Component, Vector3> Lists()
    {
        Dictionary<Component, Vector3> lists = new Dictionary<Component, Vector3>();
        foreach (MonoBehaviour b in Engine.Find<MonoBehaviour>())
        {
            if (b is IDragHandler && b.gameObject.activeInHierarchy && Bar(b).gameObject.activeInHierarchy) { lists[b] = b.transform.position; }
        }
        return lists;
    }

    static Scrollbar Bar(Component list)
    {
        return ((GameObject)list.GetType().GetField("Scrollbar").GetValue(list)).GetComponent<Scrollbar>();
    }

    /// <summary>Whether each list moved, and where it now stands: 0% at its top, 100% at its end.</summary>
    static List<string> Scrolled(Dictionary<Component, Vector3> lists)
    {
        List<string> lines = new List<string>();
        foreach (KeyValuePair<Component, Vector3> list in lists)
        {
            float v = Bar(list.Key).value;
            string at = (int)Math.Round(v * 100) + "%" + (v <= 0 ? " (the top)" : v >= 1 ? " (the end)" : "");
            lines.Add(Path(list.Key.transform) + ": " + (list.Key.transform.position != list.Value ? "scrolled to " : "stays at ") + at);
        }
        return lines;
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
