// Stand-in for the Unity engine, which does not run here: only the members that src/, the example
// and the tests call, each doing the plain real thing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine;

/// <summary>An engine object; true where it exists, as `if (_text)` expects.</summary>
public class Object {
    private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public string name { get; set; }

    public static implicit operator bool(Object exists) => exists is not null;

    /// <summary>Destroys a GameObject: each of its components gets OnDestroy.</summary>
    public static void Destroy(Object obj) {
        (obj as GameObject)?.SendMessage("OnDestroy");
    }

    /// <summary>Stands in for the scene loader, which sets serialized fields, private ones too.</summary>
    public void SetSerializedField(string field, object value) {
        GetType().GetField(field, Members).SetValue(this, value);
    }

    /// <summary>Calls the method of that name, public or private, if there is one.</summary>
    internal void Call(string methodName) {
        GetType().GetMethod(methodName, Members, Type.EmptyTypes)?.Invoke(this, null);
    }
}

/// <summary>Holds components; AddComponent runs the new component's Awake, as Unity does.</summary>
public class GameObject : Object {
    private readonly List<Component> _components = new List<Component>();

    public T AddComponent<T>() where T : Component, new() {
        var component = new T { gameObject = this };
        _components.Add(component);
        component.Call("Awake");
        return component;
    }

    public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

    public void SendMessage(string methodName) => _components.ForEach(component => component.Call(methodName));
}

/// <summary>A part of a GameObject.</summary>
public class Component : Object {
    public GameObject gameObject { get; internal set; }

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

/// <summary>A script component.</summary>
public class MonoBehaviour : Component {
}

/// <summary>A script asset.</summary>
public class ScriptableObject : Object {
}

/// <summary>Marks a private field that a scene sets.</summary>
public class SerializeField : Attribute {
}

/// <summary>A menu entry of the editor, which isn't here.</summary>
public class AddComponentMenu : Attribute {
    public AddComponentMenu(string menuName, int order) {
    }
}

/// <summary>A component that the editor, which isn't here, adds beside this one.</summary>
public class RequireComponent : Attribute {
    public RequireComponent(Type requiredComponent) {
    }
}

/// <summary>A 2D vector.</summary>
public struct Vector2 {
    public float x, y;

    public Vector2(float x, float y) {
        this.x = x;
        this.y = y;
    }

    public override string ToString() => FormattableString.Invariant($"({x}, {y})");
}

/// <summary>A colour.</summary>
public struct Color {
    public float r, g, b, a;

    public static Color black => new Color { a = 1 };
}

/// <summary>One vertex of a UI mesh.</summary>
public struct UIVertex {
    public Vector2 position, uv1;
}

/// <summary>A blank placeholder for a sprite's art: a name and a pixel size.</summary>
public class Sprite : Object {
    public Sprite(string name, float width, float height) {
        this.name = name;
        size = new Vector2(width, height);
    }

    public Vector2 size { get; }
}

/// <summary>A text file among the resources.</summary>
public class TextAsset : Object {
    public TextAsset(string text) {
        this.text = text;
    }

    public string text { get; }
}

/// <summary>Writes each message and its level to the console.</summary>
public static class Debug {
    public static void LogWarning(object message, Object context = null) => Console.WriteLine("Warning: " + message);

    public static void LogError(object message) => Console.WriteLine("Error: " + message);

    public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
}

/// <summary>Values kept in PlayerPrefs.txt in the current folder, read at first use, written by Save.</summary>
public static class PlayerPrefs {
    private const string FilePath = "PlayerPrefs.txt";
    private static Dictionary<string, string> _values;

    private static Dictionary<string, string> Values => _values ??= File.Exists(FilePath)
        ? File.ReadAllLines(FilePath).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
        : new Dictionary<string, string>();

    public static bool HasKey(string key) => Values.ContainsKey(key);

    public static string GetString(string key) => Values.GetValueOrDefault(key, "");

    public static void SetString(string key, string value) => Values[key] = value;

    public static void DeleteKey(string key) => Values.Remove(key);

    public static void Save() => File.WriteAllLines(FilePath, Values.Select(pair => pair.Key + "=" + pair.Value));
}

/// <summary>Loads Resources/&lt;path&gt;.txt from the program's own folder, or null where there is none.</summary>
public static class Resources {
    public static T Load<T>(string path) where T : Object {
        var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
        return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) as T : null;
    }
}

/// <summary>The languages that Localizer lists; any other is Unknown.</summary>
public enum SystemLanguage {
    Unknown, English, Spanish, Italian, Portuguese, Turkish, Russian, Korean, Japanese,
    ChineseSimplified, ChineseTraditional, Polish, Arabic
}

/// <summary>The platforms a player runs on.</summary>
public enum RuntimePlatform {
    WindowsPlayer, OSXPlayer, LinuxPlayer, IPhonePlayer
}

/// <summary>The machine's UI language and platform.</summary>
public static class Application {
    public static SystemLanguage systemLanguage {
        get {
            var culture = CultureInfo.CurrentUICulture;
            if (culture.TwoLetterISOLanguageName == "zh") {
                return culture.Name.Contains("Hant") || culture.Name is "zh-TW" or "zh-HK" or "zh-MO"
                    ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
            }
            return Enum.TryParse(culture.EnglishName.Split(" (")[0], out SystemLanguage language) ? language : SystemLanguage.Unknown;
        }
    }

    public static RuntimePlatform platform => OperatingSystem.IsIOS() ? RuntimePlatform.IPhonePlayer
        : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
        : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
}

/// <summary>A real HTTP GET, started at once; text waits for its body.</summary>
public class WWW : IDisposable {
    private static readonly HttpClient Client = new HttpClient();
    private readonly Task<string> _body;

    public WWW(string url) {
        _body = Client.GetStringAsync(url);
    }

    public string text => _body.Result;

    public void Dispose() => _body.Dispose();

    public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s);
}

/// <summary>Asks a coroutine's runner to wait.</summary>
public class WaitForSeconds {
    public WaitForSeconds(float seconds) {
    }
}

/// <summary>The device's movie player: it writes what it is asked to play to the console.</summary>
public static class Handheld {
    public static void PlayFullScreenMovie(string path, Color bgColor) => Console.WriteLine("Playing full screen: " + path);
}
