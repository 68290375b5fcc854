// A stand-in for the Unity engine: saved preferences, kept in a plain text file.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// One key=value a line, in the invariant culture, written on each change.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Unity keeps prefs in a platform store, not a chosen path, and has GetString, SetString
        /// and DeleteKey, which this stub lacks.
        /// </summary>
        private static string _filePath = "playerprefs.txt";
        private static Dictionary<string, string> _values;

        /// <summary>
        /// Setting it loads that file.
        /// </summary>
        public static string FilePath
        {
            get => _filePath;
            set
            {
                _filePath = value;
                Load();
            }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    Load();
                }
                return _values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out var text) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

        public static void SetFloat(string key, float value)
        {
            // Unity writes set values to disk only on Save or quit; this stub rewrites the whole
            // file on every set.
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
            Save();
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var pair in Values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(_filePath, lines);
        }

        private static void Load()
        {
            _values = new Dictionary<string, string>();
            if (!File.Exists(_filePath))
            {
                return;
            }
            foreach (var line in File.ReadAllLines(_filePath))
            {
                int split = line.IndexOf('=');
                if (split > 0)
                {
                    _values[line.Substring(0, split)] = line.Substring(split + 1);
                }
            }
        }
    }
}
