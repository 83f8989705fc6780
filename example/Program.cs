using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: makes the assets, registers the scenes, loads the main menu and runs typed commands
/// from standard input until quit or end of input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Commands.Start();
        Console.WriteLine("Belderix. Commands: " + Commands.Usage);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length == 0)
                continue;
            Console.WriteLine("> " + line.Trim());
            Console.WriteLine(Commands.Run(line));
        }
    }
}

/// <summary>
/// The typed commands; Run returns what the command prints. The game's own log lines are kept
/// off the output (errors still go to standard error).
/// </summary>
public static class Commands
{
    public const float Frame = 1f / 30f;
    public const string Usage = "show | click NAME | wait SECONDS | move NAME X Y Z | anim NAME PARAM VALUE | call NAME COMPONENT METHOD [ARGS] | prefs | quit";

    /// <summary>
    /// Makes the assets, registers both scenes and loads "MainMenu" (its first frame included).
    /// </summary>
    public static void Start()
    {
        GameAssets.Create();
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Quiet(() => { Engine.Step(Frame); Engine.Step(Frame); });
    }

    /// <summary>
    /// Runs one command line. Every command but show and prefs then steps its frames (one, or the
    /// given seconds for wait) and reports what changed.
    /// </summary>
    public static string Run(string line)
    {
        string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0)
            return "";
        int need = a[0] switch { "click" or "wait" => 2, "move" => 5, "anim" or "call" => 4, "show" or "prefs" => 1, _ => 0 };
        if (need == 0 || a.Length < need)
            return "usage: " + Usage;
        List<string> before = State();
        string note = null;
        try
        {
            switch (a[0])
            {
                case "show":
                    return string.Join("\n", Show());
                case "prefs":
                    return string.Join("\n", PlayerPrefs.All.Select(p => p.Key + " = " + p.Value));
                case "click":
                    Button b = Walk().Select(g => g.GetComponent<Button>()).FirstOrDefault(x => x && x.name == a[1] && x.interactable);
                    if (!b)
                        return "no active button named " + a[1];
                    Quiet(() => b.onClick.Invoke());
                    break;
                case "wait":
                    break;
                case "move":
                    Find(a[1]).transform.position = new Vector3(Num(a[2]), Num(a[3]), Num(a[4]));
                    note = a[1] + " moved to " + a[2] + " " + a[3] + " " + a[4];
                    break;
                case "anim":
                    (Find(a[1]).GetComponent<Animator>() ?? throw new ArgumentException(a[1] + " has no Animator")).SetFloat(a[2], Num(a[3]));
                    note = a[1] + " " + a[2] + " = " + a[3];
                    break;
                case "call":
                    note = Call(Find(a[1]), a[2], a[3], a.Skip(4).ToArray());
                    break;
            }
            int frames = a[0] == "wait" ? Math.Max(1, (int)Math.Round(Num(a[1]) / Frame)) : 1;
            Quiet(() =>
            {
                for (int i = 0; i < frames; i++)
                    Engine.Step(Frame);
            });
        }
        catch (Exception e)
        {
            e = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
            note = (note == null ? "" : note + "\n") + "error: " + e.GetType().Name + ": " + e.Message;
        }
        List<string> after = State();
        List<string> gone = Minus(before, after), added = Minus(after, before);
        IEnumerable<string> diff = gone.Select(s => "- " + s).Concat(added.Select(s => "+ " + s));
        string changes = gone.Count + added.Count == 0 ? "(no change)" : string.Join("\n", diff);
        return note == null ? changes : note + "\n" + changes;
    }

    static void Quiet(Action action)
    {
        TextWriter output = Console.Out;
        Console.SetOut(TextWriter.Null);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(output);
        }
    }

    static float Num(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static List<string> Minus(List<string> a, List<string> b)
    {
        List<string> rest = new List<string>(b);
        return a.Where(s => !rest.Remove(s)).ToList();
    }

    /// <summary>
    /// Every object in hierarchy order; with all, inactive ones too.
    /// </summary>
    public static IEnumerable<GameObject> Walk(bool all = false)
    {
        Stack<Transform> stack = new Stack<Transform>(Engine.Roots.Reverse().Select(g => g.transform));
        while (stack.Count > 0)
        {
            Transform t = stack.Pop();
            if (!all && !t.gameObject.activeInHierarchy)
                continue;
            yield return t.gameObject;
            for (int i = t.childCount - 1; i >= 0; i--)
                stack.Push(t.GetChild(i));
        }
    }

    public static GameObject Find(string name)
    {
        return Walk(true).FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("no object named " + name);
    }

    /// <summary>
    /// Active Texts as "name: text" and active interactable Buttons as "[name]", in hierarchy order.
    /// </summary>
    public static List<string> Show()
    {
        List<string> lines = new List<string>();
        foreach (GameObject g in Walk())
        {
            Text t = g.GetComponent<Text>();
            Button b = g.GetComponent<Button>();
            if (t)
                lines.Add(g.name + ": " + t.text);
            if (b && b.interactable)
                lines.Add("[" + g.name + "]");
        }
        return lines;
    }

    /// <summary>
    /// What a command's report compares: the screen, the health of what can be hit, and time scale.
    /// </summary>
    static List<string> State()
    {
        List<string> lines = Show();
        foreach (GameObject g in Walk())
        {
            foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>())
            {
                object health = Kit.Get(m, "health");
                if (health is float h)
                    lines.Add(g.name + " health: " + h.ToString(CultureInfo.InvariantCulture));
            }
        }
        lines.Add("time scale: " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
        return lines;
    }

    /// <summary>
    /// Calls a method (public or not) of the named component type, arguments parsed by parameter
    /// types; a method returning IEnumerator runs as a coroutine.
    /// </summary>
    static string Call(GameObject g, string component, string method, string[] args)
    {
        Component target = g.GetComponents<Component>().FirstOrDefault(m => m.GetType().Name == component)
            ?? throw new ArgumentException(g.name + " has no " + component);
        MethodInfo mi = null;
        for (Type t = target.GetType(); mi == null && t != null; t = t.BaseType)
            mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
        if (mi == null)
            throw new ArgumentException(component + " has no " + method + " taking " + args.Length + " arguments");
        object[] values = mi.GetParameters().Select((p, i) => Parse(p.ParameterType, args[i])).ToArray();
        object result = null;
        Quiet(() => result = mi.Invoke(target, values));
        if (result is IEnumerator routine && target is MonoBehaviour b)
            Quiet(() => b.StartCoroutine(routine));
        return "called " + component + "." + method + (result == null || result is IEnumerator ? "" : " = " + result);
    }

    static object Parse(Type t, string s)
    {
        if (t == typeof(string))
            return s;
        if (t.IsEnum)
            return Enum.Parse(t, s, true);
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }
}
