using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the host's part that Unity plays for these scripts: loads the scene, runs its frames and
/// routes the player's taps, typed one a line, to the scripts' methods. After each line it prints
/// the texts, the pictures and the objects shown or hidden that changed.
///   Target.Method args   Target: an object's name (its components, then the object itself), or a
///                        component's type (the first one), or a type with that static method.
///                        A method with one parameter of another type takes the rest of the
///                        line as JSON. "" is an empty string.
///   wait SECONDS         plays frames of 1/30 s.
/// </summary>
public static class Program
{
    private const float FRAME = 1f / 30f;

    public static void Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.WriteLine("Usage: dotnet run --project example -- ACCOUNT.json");
            return;
        }

        Scene.Build(args[0]);
        Engine.Frame(FRAME);
        Dictionary<string, string> shown = Snapshot();
        Console.WriteLine("Scene ready. Type Target.Method args, or wait SECONDS.");

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;

            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }

            Dictionary<string, string> now = Snapshot();
            foreach (KeyValuePair<string, string> entry in now)
            {
                if (!shown.TryGetValue(entry.Key, out string before) || before != entry.Value)
                    Console.WriteLine(entry.Key.Split('|')[0] + ": " + entry.Value);
            }
            foreach (string gone in shown.Keys.Where(k => !now.ContainsKey(k) && k.EndsWith("|on")))
            {
                Console.WriteLine(gone.Split('|')[0] + ": gone");
            }
            shown = now;
        }
    }

    private static void Run(string line)
    {
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : string.Empty;

        if (words[0] == "wait")
        {
            float seconds = float.Parse(rest, CultureInfo.InvariantCulture);
            for (float played = 0; played < seconds - FRAME / 2; played += FRAME)
            {
                Engine.Frame(FRAME);
            }
            return;
        }

        int dot = words[0].LastIndexOf('.');
        if (dot < 0)
        {
            Console.WriteLine("Type Target.Method args, or wait SECONDS.");
            return;
        }
        string target = words[0].Substring(0, dot);
        string methodName = words[0].Substring(dot + 1);

        // An object of the scene by name (its components, then the object: the scene's buttons
        // call SetActive too), else the first component of that type, else the type.
        List<object> candidates = new List<object>();
        GameObject gameObject = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == target);
        Type type = FindType(target);
        if (gameObject != null)
        {
            candidates.AddRange(Object.FindObjectsOfType<Component>().Where(c => c.gameObject == gameObject));
            candidates.Add(gameObject);
        }
        else if (type != null && typeof(Component).IsAssignableFrom(type))
            candidates.AddRange(Object.FindObjectsOfType<Component>().Where(c => type.IsInstanceOfType(c)).Take(1));

        if (gameObject == null && type == null)
        {
            Console.WriteLine("Nothing is named " + target + ".");
            return;
        }

        foreach (object instance in candidates.Append(null))
        {
            Type owner = instance != null ? instance.GetType() : type;
            if (owner == null)
                continue;

            BindingFlags flags = BindingFlags.Public | (instance != null ? BindingFlags.Instance : BindingFlags.Static);
            foreach (MethodInfo method in owner.GetMethods(flags).Where(m => m.Name == methodName))
            {
                object[] arguments = Arguments(method.GetParameters(), rest);
                if (arguments == null)
                    continue;

                object result = method.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, arguments, CultureInfo.InvariantCulture);
                if (method.ReturnType != typeof(void))
                    Console.WriteLine("= " + result);
                return;
            }
        }
        Console.WriteLine(target + " has no method " + methodName + " taking those arguments.");
    }

    private static Type FindType(string name)
    {
        foreach (Assembly assembly in new[] { typeof(PlayerData).Assembly, typeof(GameObject).Assembly })
        {
            Type type = assembly.GetTypes().FirstOrDefault(t => t.Name == name);
            if (type != null)
                return type;
        }
        return null;
    }

    /// <summary>
    /// The typed words as the method's arguments, or null when they don't fit it.
    /// </summary>
    private static object[] Arguments(ParameterInfo[] parameters, string rest)
    {
        if (parameters.Length == 1 && !IsPlain(parameters[0].ParameterType) && rest.Length > 0)
            return new[] { JsonUtility.FromJson(rest, parameters[0].ParameterType) };

        string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length != parameters.Length)
            return null;

        object[] arguments = new object[words.Length];
        for (int i = 0; i < words.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            string word = words[i] == "\"\"" ? string.Empty : words[i];
            if (!IsPlain(type))
                return null;
            if (type.IsEnum)
                arguments[i] = Enum.Parse(type, word, true);
            else
                arguments[i] = Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
        }
        return arguments;
    }

    private static bool IsPlain(Type type)
    {
        return type.IsEnum || type == typeof(string) || type == typeof(int) || type == typeof(float) || type == typeof(bool);
    }

    /// <summary>
    /// Each object's shown state and each text, by path.
    /// </summary>
    private static Dictionary<string, string> Snapshot()
    {
        Dictionary<string, string> shown = new Dictionary<string, string>();
        foreach (GameObject root in Engine.Roots)
        {
            Add(shown, root, root.name);
        }
        return shown;
    }

    private static void Add(Dictionary<string, string> shown, GameObject gameObject, string path)
    {
        shown[path + "|on"] = gameObject.activeSelf ? "on" : "off";

        string text = gameObject.GetComponent<UnityEngine.UI.Text>()?.text ?? gameObject.GetComponent<TMPro.TextMeshProUGUI>()?.text ?? gameObject.GetComponent<TextMesh>()?.text;
        if (text != null)
            shown[path + "|text"] = "\"" + text + "\"";

        Sprite sprite = gameObject.GetComponent<UnityEngine.UI.Image>()?.sprite;
        if (sprite)
            shown[path + "|sprite"] = "sprite " + sprite.name;

        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            GameObject child = gameObject.transform.GetChild(i).gameObject;
            Add(shown, child, path + "/" + child.name);
        }
    }
}
