// Runs the host's commands against the stand-in engine: loads scenes, steps frames, sends input,
// calls the handlers that the scenes' buttons are wired to, and shows what the game shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Holds no fields of its own. Every command works on static state in Host, Input, GUILayout
    /// and PlayerPrefs, so each new Session's Host.Reset clears Host for any earlier session too.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// Member searches these assemblies for a type by its simple name. The game's assembly
        /// comes first, so when both assemblies define a name, First picks the game's type.
        /// </summary>
        static readonly Assembly[] Assemblies = { typeof(TrainController).Assembly, typeof(GameObject).Assembly };

        // Starts from nothing: no scene, no saved preferences, no input.
        public Session(TextWriter output)
        {
            // Reset runs before the three hooks are assigned, so a session always starts with
            // output, loader and build list set, whatever Reset clears.
            Host.Reset();
            Host.Out = output;
            Host.Loader = Scenes.Build;
            Host.BuildScenes = Scenes.BuildIndex;
        }

        // Runs one command line; false once the session should end.
        public bool Run(string line)
        {
            // RemoveEmptyEntries drops repeated spaces, so "  frames   3 " gives ["frames", "3"].
            // A blank line gives no words and, like a line starting with '#', is skipped.
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                return true;
            try
            {
                // The trimmed line goes along with the words, because set and pref read the raw
                // text after the command and keep the spaces that the split removed.
                return Command(words[0], words.Skip(1).ToArray(), line.Trim());
            }
            catch (Exception e)
            {
                // Reflection wraps an exception thrown inside an invoked handler, so it is
                // unwrapped to print the handler's own message. Any error, including a missing
                // argument's IndexOutOfRangeException, is printed, and the session goes on.
                if (e is TargetInvocationException)
                    e = e.InnerException;
                Host.Print("Error: " + e.Message);
                return true;
            }
        }

        bool Command(string name, string[] args, string line)
        {
            switch (name)
            {
                case "load":
                    // Loaded as the engine loads it, and shown for one frame.
                    int index;
                    // A numeric argument is a build index, resolved to a scene through
                    // Host.SceneOf; any other text is a scene name. So "load 2" and "load Menu"
                    // both work.
                    Host.Load(int.TryParse(args[0], out index) ? Host.SceneOf(index) : args[0]);
                    Host.Frame();
                    break;
                case "frames":
                    // A count of zero or less runs no frames.
                    for (int i = int.Parse(args[0]); i > 0; i--)
                        Host.Frame();
                    break;
                case "wait":
                    // Seconds become whole frames by rounding. If FrameTime were 0.02, "wait 1.5"
                    // gives 75 frames, while 0.005 gives 0.25, which rounds to 0 frames.
                    for (int i = (int)Math.Round(Parse<float>(args[0]) / Host.FrameTime); i > 0; i--)
                        Host.Frame();
                    break;
                case "call":
                    Call(args);
                    break;
                case "key":
                    Input.PressKey(Parse<KeyCode>(args[0]));
                    break;
                case "hold":
                case "release":
                    // hold and release share one branch, and the command name decides whether the
                    // button is pressed.
                    Input.SetButton(args[0], name == "hold");
                    break;
                case "axis":
                    // Every word but the last forms the axis name, so it may contain spaces: "axis
                    // Mouse ScrollWheel 0.5" sets "Mouse ScrollWheel" to 0.5.
                    Input.SetAxis(string.Join(" ", args.Take(args.Length - 1)), Parse<float>(args[args.Length - 1]));
                    break;
                case "mouse":
                    Input.mousePosition = new Vector3(Parse<float>(args[0]), Parse<float>(args[1]), 0);
                    break;
                case "down":
                case "up":
                    Input.SetMouseButton(name == "down");
                    break;
                case "touch":
                    // Takes six words: finger id, phase name (any case), position x and y, then
                    // delta x and y.
                    Input.AddTouch(new Touch
                    {
                        fingerId = int.Parse(args[0]),
                        phase = Parse<TouchPhase>(args[1]),
                        position = new Vector2(Parse<float>(args[2]), Parse<float>(args[3])),
                        deltaPosition = new Vector2(Parse<float>(args[4]), Parse<float>(args[5]))
                    });
                    break;
                case "toolbar":
                    GUILayout.NextToolbarChoice = int.Parse(args[0]);
                    break;
                case "set":
                    // The value is the rest of the line after the first occurrence of the path, so
                    // it may contain spaces: "set Screen.width 800" writes "800".
                    Member(args[0], line.Substring(line.IndexOf(args[0]) + args[0].Length).Trim());
                    break;
                case "get":
                    // A null value makes Member only read.
                    Host.Print(args[0] + " = " + Format(Member(args[0], null)));
                    break;
                case "pref":
                    // The key is the whole rest of the line, so a key with spaces can be read.
                    string key = line.Substring(name.Length).Trim();
                    Host.Print(key + " = " + Format(PlayerPrefs.Stored(key)));
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    return false;
                default:
                    throw new ArgumentException("unknown command " + name);
            }
            return true;
        }

        // The scene's first active component of the named type.
        public static Component Find(string typeName)
        {
            // Objects are searched in Host.SceneObjects order, skipping any object that is
            // inactive in the hierarchy. A component matches if its own class or any base class
            // has the name, so "MonoBehaviour" returns the first active script.
            foreach (GameObject go in Host.SceneObjects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.GetComponents<Component>())
                        for (Type t = c.GetType(); t != null; t = t.BaseType)
                            if (t.Name == typeName)
                                return c;
            throw new ArgumentException("no active " + typeName + " in the scene");
        }

        static void Call(string[] args)
        {
            // "TrainController.Brake" gives type "TrainController" and method "Brake"; any further
            // dotted parts are ignored.
            string[] parts = args[0].Split('.');
            Component target = Find(parts[0]);
            string[] values = args.Skip(1).ToArray();
            // Only public methods are searched. The overload is chosen by name and argument count
            // alone, taking the first in GetMethods order, and First throws when none fits.
            MethodInfo method = target.GetType().GetMethods().First(m => m.Name == parts[1] && m.GetParameters().Length == values.Length);
            object[] arguments = method.GetParameters().Select((p, i) => Convert(values[i], p.ParameterType)).ToArray();
            method.Invoke(target, arguments);
        }

        // Reads, or with a value writes, a member of the scene's first TYPE component, or a static
        // member such as a stand-in's setting (Screen.width, SystemInfo.systemMemorySize).
        static object Member(string path, string value)
        {
            // Splitting at the last dot keeps any dots in the type part. A path with no dot makes
            // Substring throw, and Run prints the error.
            int dot = path.LastIndexOf('.');
            string typeName = path.Substring(0, dot), memberName = path.Substring(dot + 1);
            Type type = Assemblies.SelectMany(a => a.GetTypes()).First(t => t.Name == typeName);
            // FlattenHierarchy lets an inherited static member be found as well as declared ones.
            // NonPublic lets private fields be read and set.
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
            FieldInfo field = type.GetField(memberName, all);
            // A field wins over a property of the same name; properties are looked up only when no
            // field matches.
            PropertyInfo property = field == null ? type.GetProperty(memberName, all) : null;
            if (field == null && property == null)
                throw new ArgumentException("no member " + path);
            // GetGetMethod(true) also finds a non-public getter when deciding whether the property
            // is static.
            bool isStatic = field != null ? field.IsStatic : property.GetGetMethod(true).IsStatic;
            // Instance members are read on the first active component that Find returns for the
            // type name.
            object target = isStatic ? null : Find(typeName);
            Type memberType = field != null ? field.FieldType : property.PropertyType;
            if (value != null)
            {
                if (field != null)
                    field.SetValue(target, Convert(value, memberType));
                else
                    property.SetValue(target, Convert(value, memberType));
            }
            // After a write, the member is read back, so the result is what it holds afterwards.
            return field != null ? field.GetValue(target) : property.GetValue(target);
        }

        static void Show()
        {
            Host.Print("Scene: " + Application.loadedLevelName);
            foreach (GameObject go in Host.SceneObjects)
            {
                Text text = go.GetComponent<Text>();
                // The bool test on a UnityEngine.Object is false for a destroyed object. Only
                // active, enabled Text components are printed, in scene-object order.
                if (text && text.isActiveAndEnabled)
                    Host.Print(go.name + ": " + text.text);
            }
        }

        static T Parse<T>(string value) { return (T)Convert(value, typeof(T)); }

        static object Convert(string value, Type type)
        {
            // Enum names parse without regard to case, so "space" gives KeyCode.Space.
            if (type.IsEnum)
                return Enum.Parse(type, value, true);
            if (type == typeof(string))
                return value;
            // InvariantCulture makes "0.5" parse with a dot on any machine locale. Unparseable
            // text throws, and Run prints the error.
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        static string Format(object value)
        {
            // A destroyed engine object is not null yet tests false, so it prints "null" just as a
            // real null does.
            if (value == null || value is UnityEngine.Object && !(UnityEngine.Object)value)
                return "null";
            if (value is UnityEngine.Object)
                return ((UnityEngine.Object)value).name;
            if (value is IFormattable)
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            return value.ToString();
        }
    }
}
