// Stand-in for Unity's UnityEngine.PlayerPrefs: saved values kept in a file, so that they are
// there after a restart. FilePath may be pointed elsewhere, as the tests do.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, float> values;
        private static string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity-stand-in", "PlayerPrefs.txt");

        public static string FilePath
        {
            get => filePath;
            set
            {
                filePath = value;
                values = null;
            }
        }

        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetFloat(string key, float value) => Values[key] = value;

        /// <summary>
        /// Values reach the file only when Save is called, while Unity also writes them when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            File.WriteAllLines(filePath, Values.Select(pair => pair.Key + "\t" + pair.Value.ToString("R", CultureInfo.InvariantCulture)));
        }

        private static Dictionary<string, float> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(filePath)
                        ? File.ReadAllLines(filePath).Select(line => line.Split('\t')).ToDictionary(parts => parts[0], parts => float.Parse(parts[1], CultureInfo.InvariantCulture))
                        : new Dictionary<string, float>();
                }

                return values;
            }
        }
    }
}
