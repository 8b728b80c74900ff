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
        static readonly Dictionary<string, int> s_Values = new Dictionary<string, int>();
        static string s_FilePath;

        // The file the prefs live in (lines "i<TAB>key<TAB>value"); null keeps them in memory only.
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
                    if (parts.Length == 3 && parts[0] == "i")
                        s_Values[Unescape(parts[1])] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                }
            }
        }

        internal static void ClearMemory()
        {
            s_Values.Clear();
        }

        public static void SetInt(string key, int value)
        {
            s_Values[key] = value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return s_Values.TryGetValue(key, out int i) ? i : defaultValue;
        }

        public static void Save()
        {
            if (s_FilePath == null)
                return;
            var sb = new StringBuilder();
            foreach (KeyValuePair<string, int> pair in s_Values)
            {
                sb.Append("i\t").Append(Escape(pair.Key)).Append('\t').Append(pair.Value.ToString(CultureInfo.InvariantCulture)).Append('\n');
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
