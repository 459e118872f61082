// Stand-in for the Unity engine: PlayerPrefs, kept in the file playerprefs.txt in the folder that the
// environment setting PLAYERPREFS_DIR names (default: "prefs" beside the program). Save writes the file,
// as does the end of the program; Reload (the stand-in's own call) reads it again.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's PlayerPrefs also stores floats with GetFloat and SetFloat; this stub keeps only ints
    /// and strings.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values;

        static PlayerPrefs()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, args) => Save();
        }

        private static string FilePath
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
                if (string.IsNullOrEmpty(folder)) folder = Path.Combine(AppContext.BaseDirectory, "prefs");
                return Path.Combine(folder, "playerprefs.txt");
            }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null) Reload();
                return _values;
            }
        }

        public static void Reload()
        {
            _values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            // Each line is a type mark, a key and a value, separated by tabs and URI-escaped; "i"
            // values are parsed as ints, others kept as strings, and lines without exactly three
            // fields are skipped.
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Uri.UnescapeDataString(parts[1]);
                string value = Uri.UnescapeDataString(parts[2]);
                if (parts[0] == "i") _values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                else _values[key] = value;
            }
        }

        public static void Save()
        {
            if (_values == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, _values.Select(pair =>
                (pair.Value is int ? "i" : "s") + "\t" +
                Uri.EscapeDataString(pair.Key) + "\t" +
                Uri.EscapeDataString(Convert.ToString(pair.Value, CultureInfo.InvariantCulture))));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }
    }
}
