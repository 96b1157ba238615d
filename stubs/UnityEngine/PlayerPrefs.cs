// Stand-in for Unity's engine: PlayerPrefs, saved settings kept as key=value lines in the file the host names
// (Engine.PrefsFile), or in memory only when it names none.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue)
        {
            string Text;
            int Value;
            if (Values.TryGetValue(key, out Text) && int.TryParse(Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out Value))
            {
                return Value;
            }
            return defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
            Save();
        }

        private static void Save()
        {
            if (Engine.PrefsFile == null)
            {
                return;
            }
            List<string> Lines = new List<string>();
            foreach (KeyValuePair<string, string> Pair in Values)
            {
                Lines.Add(Pair.Key + "=" + Pair.Value);
            }
            File.WriteAllLines(Engine.PrefsFile, Lines);
        }

        /// <summary>Forgets the values in memory and reads the prefs file, if one is named and there.</summary>
        internal static void Load()
        {
            Values.Clear();
            if (Engine.PrefsFile == null || !File.Exists(Engine.PrefsFile))
            {
                return;
            }
            foreach (string Line in File.ReadAllLines(Engine.PrefsFile))
            {
                int Split = Line.IndexOf('=');
                if (Split > 0)
                {
                    Values[Line.Substring(0, Split)] = Line.Substring(Split + 1);
                }
            }
        }
    }
}
