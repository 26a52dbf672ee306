// Stand-in for Unity's engine (UnityEngine): time, input, saved prefs, levels, the immediate-mode
// GUI, sound, physics parts and gizmos. Nothing is drawn or played: what the scripts draw, play
// and load is recorded on Engine for the host to read, and the host feeds the input there.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { M, N }

    public static class Input
    {
        /// <summary>True in the frame the host released the key.</summary>
        public static bool GetKeyUp(KeyCode key) => Engine.keys_up.Contains(key);
    }

    /// <summary>Saved values, kept in memory.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    /// <summary>Loading a level only records its name on Engine.levels.</summary>
    public static class Application
    {
        public static void LoadLevel(string name) => Engine.levels.Add(name);
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    [Serializable]
    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    [Serializable]
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>Records each text drawn; Button and TextField answer the host's input.</summary>
    public static class GUI
    {
        public static Color color = Color.white;

        public static void Label(Rect position, string text, GUIStyle style) => Engine.drawn.Add(text);

        public static string TextField(Rect position, string text, GUIStyle style)
        {
            if (Engine.typed != null) text = Engine.typed;
            Engine.typed = null;
            Engine.drawn.Add(text);
            return text;
        }

        public static bool Button(Rect position, string text)
        {
            Engine.drawn.Add(text);
            return Engine.clicks.Contains(text);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) => Engine.played.Add(clip);
    }

    public class Collider : Component
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    /// <summary>No physics is simulated: a ray hits nothing.</summary>
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            return false;
        }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawWireSphere(Vector3 center, float radius) => Engine.gizmos.Add($"sphere {center} {radius}");
        public static void DrawLine(Vector3 from, Vector3 to) => Engine.gizmos.Add($"line {from} {to}");
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
