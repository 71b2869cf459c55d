// Stand-in for the Unity engine (not Unity itself): application, saving (PlayerPrefs, JsonUtility),
// console, keyboard input and the inspector attributes the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        private static string dataPath;

        /// <summary>The save folder; the host may point it elsewhere (stand-in only setter).</summary>
        public static string persistentDataPath
        {
            // With no folder set, this creates and uses a unity-standin-data folder under the
            // system temp path, where Unity would give its own per-application folder.
            get { return dataPath ?? (persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data")); }
            set
            {
                Directory.CreateDirectory(value);
                dataPath = value;
            }
        }

        /// <summary>There is no browser here: the link is written out.</summary>
        public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }

        /// <summary>Ends the run: OnApplicationQuit is sent, prefs are saved and every object is cleared.</summary>
        public static void Quit()
        {
            PlayerLoop.Quit();
            PlayerPrefs.Save();
            PlayerPrefs.Unload();
        }
    }

    /// <summary>Integer prefs kept in a file in the save folder, so they survive a restart.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values;
        private static string loadedFrom;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out int value) ? value : defaultValue; }

        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void DeleteAll() { Values.Clear(); }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }

        internal static void Unload() { values = null; }
    }

    /// <summary>
    /// Unity's JSON rules: public (or [SerializeField]) fields only, never properties; enums as
    /// numbers; malformed text throws ArgumentException. System.Text.Json reads and writes the text.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream))
                    Write(writer, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    if (document.RootElement.ValueKind != JsonValueKind.Object)
                        throw new ArgumentException("JSON must represent an object type.");
                    return (T)Read(document.RootElement, typeof(T));
                }
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is FormatException)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)));
        }

        private static void Write(Utf8JsonWriter writer, object value)
        {
            switch (value)
            {
                case null: writer.WriteNullValue(); return;
                case string s: writer.WriteStringValue(s); return;
                case bool b: writer.WriteBooleanValue(b); return;
                case Enum e: writer.WriteNumberValue(Convert.ToInt64(e)); return;
                case float f: writer.WriteNumberValue(f); return;
                case double d: writer.WriteNumberValue(d); return;
                case IConvertible n when value.GetType().IsPrimitive: writer.WriteNumberValue(n.ToInt64(null)); return;
                // Any IEnumerable, including an array or list passed straight to ToJson, is
                // written as a JSON array here, unlike Unity, which gives "{}" for an array passed
                // in directly.
                case IEnumerable list:
                    writer.WriteStartArray();
                    foreach (object item in list)
                        Write(writer, item);
                    writer.WriteEndArray();
                    return;
            }
            // Objects are written field by field whether or not their class is marked
            // [Serializable], unlike Unity, which leaves out fields whose class type lacks that
            // mark.
            writer.WriteStartObject();
            foreach (FieldInfo field in Fields(value.GetType()))
            {
                writer.WritePropertyName(field.Name);
                Write(writer, field.GetValue(value));
            }
            writer.WriteEndObject();
        }

        private static object Read(JsonElement element, Type type)
        {
            if (element.ValueKind == JsonValueKind.Null)
                return null;
            if (type == typeof(string))
                return element.GetString();
            if (type == typeof(bool))
                return element.GetBoolean();
            if (type.IsEnum)
                return Enum.ToObject(type, element.GetInt64());
            if (type.IsPrimitive)
                return Convert.ChangeType(element.GetDouble(), type);
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type itemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = element.EnumerateArray().Select(item => Read(item, itemType)).ToArray();
                var array = Array.CreateInstance(itemType, items.Length);
                Array.Copy(items, array, items.Length);
                return type.IsArray ? array : Activator.CreateInstance(type, array);
            }
            object obj = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
            foreach (FieldInfo field in Fields(type))
            {
                if (element.TryGetProperty(field.Name, out JsonElement property))
                    field.SetValue(obj, Read(property, field.FieldType));
            }
            return obj;
        }
    }

    /// <summary>
    /// All three levels write to standard output, and the level shows only as a text prefix.
    /// </summary>
    public static class Debug
    {
        /// <summary>False unless the host sets it.</summary>
        public static bool isDebugBuild { get; set; }

        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public enum KeyCode
    {
        None = 0,
        M = 109,
    }

    public static class Input
    {
        private static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>Stand-in only: the host presses a key; GetKeyDown sees it in the next frame.</summary>
        public static void PressKey(KeyCode key) { pressed.Add(key); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped here, while Unity shows it as the field's inspector tooltip.
        /// </summary>
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
