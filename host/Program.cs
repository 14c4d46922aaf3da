/*
 * Drives the game from text commands: Main loads the scene and then runs one command per input
 * line until "quit" or end of input. Run dispatches on the first word, and any exception is
 * printed as "error: " plus its message without stopping the loop. Call reaches fields, properties
 * and methods by reflection, Value turns words into typed arguments, and Show prints an object
 * tree. PlayerPrefs are saved once the loop ends normally.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: loads the scene, then reads commands, one a line, until "quit" or the end of input.
/// PlayerPrefs are saved when it ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameScene.Load();
        string line;
        // Lines are trimmed only for the quit check, so " quit " also ends the loop; blank lines
        // are skipped below.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        // Only reached when the loop ends, whether by quit or by the end of input.
        PlayerPrefs.Save();
    }

    static GameObject Find(string path) => EngineHost.Find(path) ?? throw new ArgumentException("no object " + path);

    /// <summary>
    /// The invariant culture makes "0.5" mean one half on any machine locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "frame":
                // "frame" runs one frame of 0.1; "frame 10 0.5" runs ten frames of 0.5 each, five
                // seconds in all.
                int count = words.Length > 1 ? int.Parse(words[1]) : 1;
                float seconds = words.Length > 2 ? Number(words[2]) : 0.1f;
                for (int i = 0; i < count; i++)
                    EngineHost.Frame(seconds);
                break;
            case "key":
                // The key name must match a KeyCode name, such as H.
                EngineHost.Press(Enum.Parse<KeyCode>(words[1]));
                break;
            case "click":
                Button button = Find(words[1]).GetComponent<Button>();
                // A button under a hidden parent is refused, so DailyQuestsPanel/CloseButton
                // cannot be clicked while the panel is hidden.
                if (!button.gameObject.activeInHierarchy)
                    throw new InvalidOperationException(words[1] + " is not shown");
                button.onClick.Invoke();
                break;
            case "move":
                Find(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
                break;
            case "call":
                Call(Find(words[1]), words[2], words.Skip(3).ToArray());
                break;
            case "show":
                Show(Find(words[1]).transform, "");
                break;
            default:
                throw new ArgumentException("commands: frame [N] [SECONDS], key K, click PATH, move PATH X Y Z, call PATH Component.member [VALUE], show PATH, quit");
        }
    }

    /// <summary>Sets a public field or property, reads it, or calls a public method picked by the values.</summary>
    static void Call(GameObject go, string target, string[] values)
    {
        string[] parts = target.Split('.');
        // A static class of the game, such as PoliceLevelCtl, is reached through any path; the static
        // members of a component are not (Platform.IsAdFreeAndroid stays as nothing here bought it).
        object obj = parts[0] == "GameObject" ? go : go.GetComponent(parts[0]);
        // When the object has no component of that name, the name is looked up as a type in the
        // game's assembly.
        Type type = obj?.GetType() ?? typeof(PlayerEXP).Assembly.GetType(parts[0]);
        // A missing component passes only for a static class, which is abstract and sealed, so
        // "call Game PoliceLevelCtl.level 1" works from any path.
        if (type == null || obj == null && !(type.IsAbstract && type.IsSealed))
            throw new ArgumentException("no " + parts[0] + " on " + go.name);
        BindingFlags flags = BindingFlags.Public | (obj == null ? BindingFlags.Static : BindingFlags.Instance);
        // A field wins over a property of the same name.
        MemberInfo member = (MemberInfo)type.GetField(parts[1], flags) ?? type.GetProperty(parts[1], flags);
        if (member is FieldInfo field)
        {
            // One value sets the field; no value only reads it; with either, the value afterwards
            // is printed.
            if (values.Length == 1)
                field.SetValue(obj, Value(values[0], field.FieldType));
            Console.WriteLine(target + " = " + field.GetValue(obj));
            return;
        }
        if (member is PropertyInfo property)
        {
            if (values.Length == 1)
                property.SetValue(obj, Value(values[0], property.PropertyType));
            Console.WriteLine(target + " = " + property.GetValue(obj));
            return;
        }
        // Methods are matched by name and argument count, and overloads are tried in turn.
        foreach (MethodInfo method in type.GetMethods(flags).Where(m => m.Name == parts[1] && m.GetParameters().Length == values.Length))
        {
            object[] args;
            try
            {
                args = method.GetParameters().Select((p, i) => Value(values[i], p.ParameterType)).ToArray();
            }
            catch (Exception)
            {
                // When a word does not convert for this overload, the next one is tried; a digit
                // given for an enum parameter thus falls through to an int overload.
                continue;
            }
            object result = method.Invoke(obj, args);
            if (method.ReturnType != typeof(void))
                Console.WriteLine(target + " -> " + result);
            return;
        }
        throw new ArgumentException("no member " + target + " that takes " + string.Join(" ", values));
    }

    static object Value(string word, Type type)
    {
        if (type.IsEnum)
            return char.IsDigit(word[0]) ? throw new FormatException(word) : Enum.Parse(type, word);
        if (type == typeof(GameObject))
            return Find(word);
        if (typeof(Component).IsAssignableFrom(type))
            return word == "null" ? null : Find(word).GetComponent(type.Name) ?? throw new ArgumentException("no " + type.Name + " on " + word);
        // Other types convert in the invariant culture, so "1.5" becomes a float and "true" a
        // bool.
        return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }

    static void Show(Transform t, string indent)
    {
        string line = indent + t.name;
        // The position is printed only when it is away from the origin, and the yaw only when it
        // is non-zero, with one decimal place at most.
        if (t.position.sqrMagnitude > 0)
            line += " pos=" + t.position;
        if (t.eulerAngles.y != 0)
            line += " yaw=" + t.eulerAngles.y.ToString("0.#", CultureInfo.InvariantCulture);
        // Only the top object is marked hidden; hidden children are skipped below with their whole
        // subtree.
        if (indent == "" && !t.gameObject.activeInHierarchy)
            line += " (hidden)";
        if (t.GetComponent<Text>() is Text text)
            line += " text=\"" + text.text + "\"";
        if (t.GetComponent<Image>()?.sprite is Sprite sprite)
            line += " sprite=" + sprite.name;
        if (t.GetComponent<Animator>()?.state is string state)
            line += " anim=" + state;
        Console.WriteLine(line);
        // A child is shown only if its own active flag is set, so children that are switched off
        // and everything under them are left out.
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf)
                Show(t.GetChild(i), indent + "  ");
    }
}
