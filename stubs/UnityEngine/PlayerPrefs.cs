// Stand-in for Unity's PlayerPrefs: ints, floats and strings with their defaults, kept in a file
// that Save (and Application.Quit) writes and the next run reads.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>The host's part: keeps the preferences in file, reading what it already holds.</summary>
        public static void Use(string file)
        {
            path = file;
            values = new Dictionary<string, object>();
            if (!File.Exists(file)) return;
            foreach (string[] p in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                values[p[0]] = p[1] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture)
                    : p[1] == "float" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
        }

        public static void Save()
        {
            // Without Use nothing is written, unlike Unity, which always keeps preferences in its
            // platform store.
            if (path == null) return;
            File.WriteAllLines(path, values.Select(v => v.Key + "\t" +
                (v.Value is int ? "int" : v.Value is float ? "float" : "string") + "\t" +
                System.Convert.ToString(v.Value, CultureInfo.InvariantCulture)));
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
    }
}
