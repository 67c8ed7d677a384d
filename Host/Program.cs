/*
 * The start: a console host that does Unity's part. It registers the scenes, loads UserHome, then
 * reads one command a line from standard input and runs one frame after each:
 *   show | click PATH | type PATH TEXT | key NAME | call Type.Method [ARG...]
 * Lines starting with # and blank lines are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while (!Application.quitting && (line = Console.ReadLine()) != null)
            Execute(line);
    }

    /// <summary>Clears whatever a previous start left, then loads UserHome.</summary>
    public static void Start()
    {
        foreach (GameObject root in Engine.roots.ToList())
            Engine.DestroyNow(root);
        Engine.destroyQueue.Clear();
        Engine.keys.Clear();
        Application.quitting = false;
        Scenes.Register();
        SceneManager.LoadScene("UserHome");
        Engine.Frame();
    }

    public static void Execute(string line)
    {
        line = line.Trim();
        if (line == "" || line.StartsWith("#"))
            return;
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                case "show": Show(); break;
                case "click": Click(Find(words[1])); break;
                case "type": Find(words[1]).GetComponent<InputField>().Type(words.Length > 2 ? words[2] : ""); break;
                case "key": Engine.keys.Add(Enum.Parse<KeyCode>(words[1])); break;
                case "call": Call(words[1], line.Split(' ', 3).Skip(2).FirstOrDefault()); break;
                default: Console.WriteLine("Unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Exception: " + (e is TargetInvocationException ? e.InnerException : e));
        }
        Engine.Frame();
    }

    static void Click(GameObject target)
    {
        if (!target.activeInHierarchy)
        {
            Console.WriteLine("Not active: " + PathOf(target));
            return;
        }
        // A click elsewhere than on the selected input field ends its selection.
        EventSystem.current?.SetSelectedGameObject(null);
        foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
            handler.OnPointerClick(new PointerEventData());
    }

    static void Call(string target, string args)
    {
        string[] parts = target.Split('.');
        Type type = typeof(VarioController).Assembly.GetType(parts[0]) ?? throw new ArgumentException("No type " + parts[0]);
        Component component = Engine.SceneObjects().Where(g => g.activeInHierarchy).Concat(Engine.SceneObjects())
            .SelectMany(g => g.components).FirstOrDefault(c => c.GetType() == type && !c.destroyed);
        string[] words = string.IsNullOrEmpty(args) ? new string[0] : args.Split(' ');
        MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .Where(m => m.Name == parts[1] && (m.IsStatic || component != null))
            .FirstOrDefault(m => m.GetParameters().Length == words.Length || m.GetParameters().Length == 1 && words.Length > 1)
            ?? throw new ArgumentException("No method " + target + " for these arguments");
        ParameterInfo[] parameters = method.GetParameters();
        if (parameters.Length == 1 && words.Length > 1)
            words = new[] { args };
        object[] values = parameters.Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, words[i]) : Convert.ChangeType(words[i], p.ParameterType)).ToArray();
        method.Invoke(method.IsStatic ? null : component, values);
    }

    static GameObject Find(string path)
    {
        GameObject found = null;
        List<GameObject> candidates = Engine.roots.Where(r => !r.asset).ToList();
        foreach (string step in path.Split('/'))
        {
            found = candidates.FirstOrDefault(g => Name(g, candidates) == step) ?? throw new ArgumentException("No object " + path);
            candidates = found.transform.Cast<Transform>().Select(t => t.gameObject).ToList();
        }
        return found;
    }

    /// <summary>An object's name, with #n after it where several siblings share the name.</summary>
    static string Name(GameObject go, List<GameObject> siblings)
    {
        List<GameObject> same = siblings.Where(s => s.name == go.name).ToList();
        return same.Count > 1 ? go.name + "#" + same.IndexOf(go) : go.name;
    }

    static string PathOf(GameObject go)
    {
        Transform parent = go.transform.parent;
        List<GameObject> siblings = parent == null ? Engine.roots.Where(r => !r.asset).ToList() : parent.Cast<Transform>().Select(t => t.gameObject).ToList();
        return (parent == null ? "" : PathOf(parent.gameObject) + "/") + Name(go, siblings);
    }

    /// <summary>Prints the active objects that show something: texts, inputs, toggles, buttons, grids and overlays.</summary>
    static void Show()
    {
        Console.WriteLine("Scene " + SceneManager.active);
        foreach (GameObject root in Engine.roots.Where(r => !r.asset).ToList())
            Show(root);
    }

    static void Show(GameObject go)
    {
        if (!go.activeInHierarchy)
            return;
        List<string> parts = new List<string>();
        // A button's or toggle's label shows on its line.
        Transform label = go.GetComponent<Selectable>() || go.GetComponent<CustomToggle>() ? go.transform.Cast<Transform>().FirstOrDefault(t => t.name == "Text") : null;
        foreach (Component c in go.components.Concat(label ? label.gameObject.components : new List<Component>()))
        {
            if (c is Text text && text.text != "")
                parts.Add(Quote(text.text));
            else if (c is TMPro.TMP_Text tmp && tmp.text != "")
                parts.Add(Quote(tmp.text));
            else if (c is InputField input)
                parts.Add("input " + Quote(input.text));
            else if (c is CustomToggle toggle)
                parts.Add(toggle.IsOn ? "[x]" : "[ ]");
            else if (c is Button button && !go.GetComponent<VarioField>())
                parts.Add(button.enabled && button.interactable ? "button" : "button (disabled)");
            else if (c is Overlay)
                parts.Add("overlay");
            else if (c is VarioGrid grid)
                parts.Add("grid " + grid.GetValues() + States(grid.varioFields));
            else if (c is VarioPaletteController palette)
                parts.Add("palette of " + palette.varioFields.Count(f => f.IsVisible()) + " icons");
        }
        if (parts.Count > 0)
            Console.WriteLine(PathOf(go) + ": " + string.Join("; ", parts));
        foreach (Transform child in go.transform)
            if (child != label)
                Show(child.gameObject);
    }

    static string States(VarioField[] fields)
    {
        IEnumerable<string> states = fields.Select((f, i) => (i, f.GetComponent<Animator>().trigger))
            .Where(s => s.trigger != null && s.trigger != "Normal").Select(s => s.i + "=" + s.trigger);
        return states.Any() ? " (" + string.Join(" ", states) + ")" : "";
    }

    static string Quote(string text)
    {
        return "\"" + text.Replace("\n", "\\n") + "\"";
    }
}
