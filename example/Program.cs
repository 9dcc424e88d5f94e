// The start: plays the engine's part on the stand-in in stubs/. It loads the main menu and reads typed
// lines until input ends or the game quits:
//   N [KEY ...] [mouse=DX,DY] [scroll=S]   runs N frames holding those keys, the mouse moving DX, DY a frame
//   call OBJECT METHOD [ARG]               calls a script's public handler, as a wired button or slider would
//   show OBJECT                            prints the object, its place and its components' fields
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

bool quit = false;
// Quitting only flips this flag, and the loop checks it before reading each line, so a frame or
// call that quits still finishes first.
Application.quitting += () => quit = true;
Scenes.Register();
SceneManager.LoadScene(0);
PlayerLoop.RunFrame(new KeyCode[0], default, 0f);
Console.WriteLine("Main menu loaded; records are saved in " + Application.persistentDataPath);
string line;
// The loop ends when the game quits or input runs out, which is when ReadLine gives null.
while (!quit && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Blank lines are skipped without a message, and any line Run can't carry out is echoed back.
    if (words.Length > 0 && !Run(words))
    {
        Console.WriteLine("Can't read: " + line);
    }
}

// Tries each command form in turn. It returns false only when the words fit none of them or an
// argument can't be converted.
static bool Run(string[] words)
{
    var keys = new List<KeyCode>();
    Vector2 mouse = default;
    float scroll = 0f;
    // A leading whole number makes a frame command. For example, "30 mouse=2,0" runs 30 frames
    // with the mouse moving 2 along x in each. A count of zero or less runs no frames but still
    // counts as read.
    if (int.TryParse(words[0], out int frames))
    {
        foreach (string word in words.Skip(1))
        {
            string[] xy = word.StartsWith("mouse=") ? word.Substring(6).Split(',') : null;
            // Numbers are parsed with the invariant culture, so the decimal mark is '.' whatever
            // the system locale.
            if (xy?.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out mouse.x)
                && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out mouse.y))
            {
                continue;
            }
            if (!(word.StartsWith("scroll=") && float.TryParse(word.Substring(7), NumberStyles.Float, CultureInfo.InvariantCulture, out scroll)))
            {
                // Enum.TryParse also accepts digit strings as raw enum values, so a bare number is
                // refused here. Key names are matched case-sensitively.
                if (!Enum.TryParse(word, out KeyCode key) || int.TryParse(word, out _))
                {
                    return false;
                }
                keys.Add(key);
            }
        }
        for (int i = 0; i < frames; i++)
        {
            PlayerLoop.RunFrame(keys, mouse, scroll);
        }
        return true;
    }
    // Find gives null when no object has that name, and a null target fails both checks below, so
    // the line ends at false.
    GameObject target = words.Length > 1 ? Scenes.Find(words[1]) : null;
    if (words[0] == "show" && words.Length == 2 && target)
    {
        Transform t = target.transform;
        Console.WriteLine($"{target.name}: {(target.activeInHierarchy ? "active" : "inactive")}, parent {Format(t.parent)}, position {t.position}, rotation {t.rotation}");
        foreach (Component c in target.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            Console.WriteLine($"  {c.GetType().Name}: {Fields(c)}");
        }
        Console.WriteLine($"  time scale {Time.timeScale}, cursor {Cursor.lockState} visible {Cursor.visible}, screen {Screen.currentResolution} fullscreen {Screen.fullScreen}, quality {QualitySettings.GetQualityLevel()}, vSync {QualitySettings.vSyncCount}");
        return true;
    }
    // Three words call a handler with no parameter, and four call one that takes a single
    // argument.
    if (words[0] == "call" && (words.Length == 3 || words.Length == 4) && target)
    {
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            // Only public methods are found. The first script on the object with a method of that
            // name and a matching parameter count is the one called.
            MethodInfo method = script.GetType().GetMethod(words[2]);
            if (method != null && method.GetParameters().Length == words.Length - 3)
            {
                try
                {
                    // With no parameters the Select yields an empty array, so words[3] is read
                    // only when it exists. For a float parameter, "0.5" becomes 0.5f.
                    method.Invoke(script, method.GetParameters().Select(p => Convert.ChangeType(words[3], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                }
                catch (FormatException)
                {
                    return false;
                }
                catch (TargetInvocationException e)
                {
                    // A handler that throws is reported, but the line still counts as read.
                    Console.WriteLine(e.InnerException.GetType().Name + " in " + words[2] + ": " + e.InnerException.Message);
                }
                return true;
            }
        }
    }
    return false;
}

static string Fields(object target)
{
    var parts = new List<string>();
    // Walks from the object's own type up to, but not including, Component or Object, so fields a
    // script inherits are shown too.
    for (Type type = target.GetType(); type != typeof(Component) && type != typeof(UnityEngine.Object); type = type.BaseType)
    {
        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            // Engine types show only their public fields, while scripts show all of theirs.
            // Delegate fields and auto-property backing fields, whose names hold '<', are left
            // out.
            if ((field.IsPublic || type.Assembly != typeof(Component).Assembly) && !typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.Name.Contains('<'))
            {
                parts.Add(field.Name + "=" + Format(field.GetValue(target)));
            }
        }
    }
    return string.Join(", ", parts);
}

// Destroyed objects print as null because they test false. ScriptableObjects and mixers are
// expanded with their own fields, and other engine objects are shown by name. Strings are matched
// before IEnumerable, which they also fit, and collections are formatted item by item.
static string Format(object value) => value switch
{
    null => "null",
    UnityEngine.Object o when !o => "null",
    ScriptableObject or AudioMixer => ((UnityEngine.Object)value).name + " {" + Fields(value) + "}",
    UnityEngine.Object o => o.name,
    string s => s,
    System.Collections.IEnumerable items => "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]",
    _ => value.ToString()
};
