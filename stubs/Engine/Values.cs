// Stand-in for the Unity engine's value types and services (namespace UnityEngine): vectors, colours, maths,
// random numbers, time, input, logging, the application, PlayerPrefs (kept in a file) and WWW (over HttpClient).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color Lerp(Color x, Color y, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Abs(float f) => Math.Abs(f);
        public static float Sign(float f) => f >= 0 ? 1f : -1f;
        public static float Clamp01(float v) => Math.Clamp(v, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// NextDouble stays below 1, so this float range never returns max, unlike Unity, whose
        /// float Random.Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static float value => (float)random.NextDouble();
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// Every frame counts as exactly one sixtieth of a second in this stub, unlike Unity, where
        /// deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
    }

    public static class Input
    {
        static bool down, up, nextDown, nextUp;

        /// <summary>The host's touch: pressed or released on the next frame.</summary>
        public static void Press(bool pressed)
        {
            if (pressed) nextDown = true; else nextUp = true;
        }

        /// <summary>
        /// Only button 0 can report a press or release in this stub, while Unity also reports the
        /// right and middle buttons as 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        internal static void Next()
        {
            (down, up, nextDown, nextUp) = (nextDown, nextUp, false, false);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Print("log: " + message);
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static void LoadLevel(int index) => Host.Load(index);
        public static void LoadLevel(string name) => Host.Load(name);
        /// <summary>
        /// The address is only printed here, whereas Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Host.Print("open: " + url);
    }

    /// <summary>Kept in the file that the PLAYERPREFS variable names (default playerprefs.json), read at the first use.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.json";
        static Dictionary<string, string> Prefs => prefs ??= File.Exists(Path)
            ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path))
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value.ToString();
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static void Save() => File.WriteAllText(Path, System.Text.Json.JsonSerializer.Serialize(Prefs));
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    /// <summary>
    /// Posts the form with HttpClient, which goes through the http_proxy setting when one is set. Requests go
    /// out one after another, in the order they were made.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        static HttpClient client;
        static Task queue = Task.CompletedTask;
        readonly Task task;
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone => task.IsCompleted;
        public override bool keepWaiting => !isDone;

        public WWW(string url, WWWForm form)
        {
            client ??= new HttpClient();
            task = queue = Send(queue, url, form);
        }

        async Task Send(Task before, string url, WWWForm form)
        {
            await before.ConfigureAwait(false);
            try
            {
                HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
                text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }
}
