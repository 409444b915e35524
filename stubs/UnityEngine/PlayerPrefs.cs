// Stands in for UnityEngine.PlayerPrefs: ints and strings in memory; when the driver names a file
// (Engine.PrefsFile) they are loaded from it and written back on every change, one
// "type<TAB>key<TAB>value" line each (tabs, newlines and backslashes escaped).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal static string file;

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            // Each change here rewrites the whole file at once, while Unity keeps changes in
            // memory until PlayerPrefs.Save is called or the application quits.
            Write();
        }

        public static void SetString(string key, string value)
        {
            values[key] = value ?? "";
            Write();
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
            Write();
        }

        /// <summary>Names the backing file (null: memory only) and loads it when it exists.</summary>
        internal static void Open(string path)
        {
            file = path;
            if (path == null || !File.Exists(path))
            {
                return;
            }
            values.Clear();
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 3)
                {
                    string key = Unescape(parts[1]);
                    string value = Unescape(parts[2]);
                    values[key] = parts[0] == "i" ? int.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : (object)value;
                }
            }
        }

        static void Write()
        {
            if (file == null)
            {
                return;
            }
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string value = pair.Value is int i ? i.ToString(System.Globalization.CultureInfo.InvariantCulture) : (string)pair.Value;
                text.Append(pair.Value is int ? "i" : "s").Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(file, text.ToString());
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    c = n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n;
                }
                result.Append(c);
            }
            return result.ToString();
        }
    }
}
