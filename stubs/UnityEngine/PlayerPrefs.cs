// Stand-in for Unity's PlayerPrefs (kept in memory; with FilePath set, the stand-in's own, read from
// and written to that file at every change) and Resources (prefabs built by Engine.PrefabLoader).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        static string s_FilePath;

        // The file the prefs live in (lines "i|f|s<TAB>key<TAB>value"); null keeps them in memory only.
        public static string FilePath
        {
            get { return s_FilePath; }
            set
            {
                s_FilePath = value;
                if (value == null || !File.Exists(value))
                    return;
                s_Values.Clear();
                foreach (string line in File.ReadAllLines(value))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3)
                        continue;
                    string key = Unescape(parts[1]), text = Unescape(parts[2]);
                    if (parts[0] == "i")
                        s_Values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                    else if (parts[0] == "f")
                        s_Values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                    else
                        s_Values[key] = text;
                }
            }
        }

        internal static void ClearMemory()
        {
            s_Values.Clear();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return s_Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return s_Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            s_Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            s_Values.Clear();
            Save();
        }

        static void Set(string key, object value)
        {
            s_Values[key] = value;
            Save();
        }

        public static void Save()
        {
            if (s_FilePath == null)
                return;
            var sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in s_Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string text = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(s_FilePath, sb.ToString());
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length)
                {
                    sb.Append(s[i]);
                    continue;
                }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }

    public static class Resources
    {
        // A prefab, built by Engine.PrefabLoader as an asset: outside the scene and without messages;
        // Instantiate makes the live copy. Null when there is no such prefab.
        public static T Load<T>(string path) where T : Object
        {
            GameObject prefab;
            Engine.s_AssetDepth++;
            try
            {
                prefab = Engine.PrefabLoader != null ? Engine.PrefabLoader(path) : null;
            }
            finally
            {
                Engine.s_AssetDepth--;
            }
            return prefab as T;
        }
    }
}
