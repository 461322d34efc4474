/*
 * Loads the scene into a data folder and then reads standard input one line at a time until input
 * ends or Engine.quit is set. wait and key are handed to the engine. get, set and call first find
 * a scene object by name, or else a type by name for static members. They then walk a dotted path
 * of fields, properties and list indexes, and read, write or invoke the last step through
 * reflection. A failing line prints its error and the loop goes on.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The engine's part: loads the game's scene and takes typed commands, one a line, on standard input:
/// call OBJECT PATH [ARG], set OBJECT PATH VALUE, get OBJECT PATH, wait SECONDS, key NAME.
/// </summary>
public static class Program
{
    /// <summary>
    /// Only public members can be reached. FlattenHierarchy adds static members inherited from base
    /// classes.
    /// </summary>
    private const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

    public static void Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "shooting-game");
        Directory.CreateDirectory(folder);
        GameScene.Load(folder);
        string line;
        // quit is checked before each read, so a command that sets it ends the loop without
        // waiting for another line.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Execute(line.Trim());
            }
            catch (Exception e)
            {
                // Methods invoked through reflection wrap their exceptions in
                // TargetInvocationException, so the inner message is printed instead.
                Console.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
            }
        }
    }

    public static void Execute(string line)
    {
        // The line is split into at most four words, so the last word keeps any spaces. For
        // example, "set A b hello world" assigns "hello world".
        string[] words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            // A command with the wrong word count falls through to "unknown command".
            case "wait" when words.Length == 2:
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "key" when words.Length == 2:
                Engine.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                return;
            case "get" when words.Length == 3:
            case "set" when words.Length == 4:
            case "call" when words.Length >= 3:
                Member(words);
                return;
        }
        Console.WriteLine("unknown command: " + line);
    }

    private static void Member(string[] words)
    {
        string[] path = words[2].Split('.');
        object target = null;
        Type type = null;
        // A scene object is tried first. A type is the fallback, looked up by simple name in the
        // assemblies of MrGameController and TJApp, and then target stays null so only static
        // members work.
        GameObject go = Engine.Find(words[1]);
        if (go == null)
        {
            type = typeof(MrGameController).Assembly.GetTypes().Concat(typeof(TJApp).Assembly.GetTypes()).FirstOrDefault(t => t.Name == words[1]);
            if (type == null) throw new ArgumentException("no object or type named " + words[1]);
        }
        else
        {
            // The first component that has the path's first member is picked. The GameObject
            // itself is checked last, so a component's member wins over a GameObject member with
            // the same name.
            target = ComponentsOf(go).FirstOrDefault(o => o.GetType().GetMember(path[0], Members).Length > 0);
            if (target == null) throw new ArgumentException(words[1] + " has no member " + path[0]);
            type = target.GetType();
        }
        // Every segment but the last is resolved. In "LevelObjs.3.name", LevelObjs gives the
        // array, 3 gives the fourth level root, and name is left for get, set or call.
        for (int i = 0; i < path.Length - 1; i++)
        {
            target = Value(target, type, path[i]);
            if (target == null) throw new ArgumentException(path[i] + " is null");
            type = target.GetType();
        }
        string last = path[path.Length - 1];
        if (words[0] == "get")
        {
            object value = Value(target, type, last);
            Console.WriteLine(value == null ? "null" : value.ToString());
        }
        else if (words[0] == "set")
        {
            // A field is preferred over a property with the same name.
            FieldInfo field = type.GetField(last, Members);
            PropertyInfo property = type.GetProperty(last, Members);
            if (field != null) field.SetValue(target, Convert(words[3], field.FieldType));
            else if (property != null) property.SetValue(target, Convert(words[3], property.PropertyType));
            else throw new ArgumentException(type.Name + " has no field or property " + last);
        }
        else
        {
            // Because of the four-word limit, given is always 0 or 1.
            int given = words.Length - 3;
            // The first overload found by name whose parameter counts can take the given argument
            // count is used.
            MethodInfo method = type.GetMethods(Members).FirstOrDefault(m => m.Name == last
                && m.GetParameters().Length >= given && m.GetParameters().Count(p => !p.IsOptional) <= given);
            if (method == null) throw new ArgumentException(type.Name + " has no method " + last + " taking " + given + " argument(s)");
            // Only the first parameter can receive the typed argument; every later parameter gets
            // its default value.
            object[] args = method.GetParameters().Select((p, i) => i < given ? Convert(words[3], p.ParameterType) : p.DefaultValue).ToArray();
            object result = method.Invoke(target, args);
            if (method.ReturnType != typeof(void)) Console.WriteLine(result == null ? "null" : result.ToString());
        }
    }

    private static object[] ComponentsOf(GameObject go)
    {
        // Only components on the object itself are kept, and the GameObject is added at the end.
        return go.transform.GetComponentsInChildren<Component>().Where(c => c.gameObject == go).Cast<object>().Append(go).ToArray();
    }

    /// <summary>A field, a property or an index (for arrays and lists).</summary>
    private static object Value(object target, Type type, string name)
    {
        // A numeric segment indexes a list or an array. On anything else it is looked up as a
        // member name.
        if (int.TryParse(name, out int index) && target is IList list) return list[index];
        FieldInfo field = type.GetField(name, Members);
        if (field != null) return field.GetValue(target);
        PropertyInfo property = type.GetProperty(name, Members);
        if (property != null) return property.GetValue(target);
        throw new ArgumentException(type.Name + " has no field or property " + name);
    }

    private static object Convert(string text, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, text);
        // InvariantCulture means decimals must use a point, as in 0.5. Any target type that
        // ChangeType cannot produce fails here and is reported as an error.
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }
}
