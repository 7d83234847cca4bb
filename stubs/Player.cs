// Stand-in for Unity's input, camera, saved preferences, JSON and web request: what the scripts call.
using System.Net;
using System.Text.Json;

namespace UnityEngine
{
    // Set by the start from a player's lines.
    public static class Input
    {
        public static Dictionary<string, float> axes = new();
        public static bool down, up;
        public static Vector3 mousePosition;

        /// <summary>
        /// An axis never set gives 0 here; Unity throws for an axis name not defined in its input
        /// settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        /// <summary>
        /// The button number is ignored, so every button reads the same state, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;
    }

    // An orthographic camera looking along +z at an 800 x 600 screen, 100 pixels a unit.
    public class Camera : Component
    {
        static readonly Vector3 center = new Vector3(400, 300);

        /// <summary>
        /// The first active Camera of any tag counts here; Unity's Camera.main returns the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
        public Ray ScreenPointToRay(Vector3 p) => new Ray((p - center) * .01f + transform.position, Vector3.forward);
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / 800, p.y / 600);
        public Vector3 WorldToScreenPoint(Vector3 p) => (p - transform.position) * 100 + center;
    }

    // Kept in a JSON file in the working directory.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.json";

        static Dictionary<string, string> Load() => File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new();

        static void Save(Dictionary<string, string> d) => File.WriteAllText(file, JsonSerializer.Serialize(d));

        public static string GetString(string key) => Load().GetValueOrDefault(key, "");
        public static int GetInt(string key) => int.TryParse(GetString(key), out int i) ? i : 0;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static bool HasKey(string key) => Load().ContainsKey(key);

        public static void SetString(string key, string value)
        {
            var d = Load();
            d[key] = value;
            Save(d);
        }

        public static void DeleteKey(string key)
        {
            var d = Load();
            d.Remove(key);
            Save(d);
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new() { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    // A GET that is done when the constructor returns.
    public class WWW
    {
        static readonly HttpClient client = new();
        public string text, error;

        public WWW(string url)
        {
            try
            {
                text = client.GetStringAsync(url).Result;
            }
            catch (Exception e)
            {
                error = e.InnerException?.Message ?? e.Message;
            }
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}
