// Stand-in for Unity's device and service classes (UnityEngine): input set by the host, PlayerPrefs in a file, the console log, Social and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 acceleration { get; set; }

        public static Gyroscope gyro { get; internal set; } = new Gyroscope();
    }

    public class Gyroscope
    {
        public bool enabled;
        public Quaternion attitude = Quaternion.identity;
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope { get; set; }
    }

    public static class Handheld
    {
        /// <summary>
        /// Only prints a line, while Unity makes the device vibrate.
        /// </summary>
        public static void Vibrate()
        {
            Console.WriteLine("[vibrate]");
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("[log] " + message);
        }
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ogre-game");

        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(dataPath).FullName; }
            set { dataPath = value; }
        }

        /// <summary>
        /// Only prints and sets Engine.Quitting for the host; Unity closes the player.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("[quit]");
            Engine.Quitting = true;
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.txt under Application.persistentDataPath, one "kind+key TAB value" line each.
    /// </summary>
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (file != path)
                {
                    path = file;
                    values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        internal static void Reload()
        {
            path = null;
        }

        public static int GetInt(string key)
        {
            return Values.TryGetValue("i" + key, out var v) ? int.Parse(v) : 0;
        }

        public static float GetFloat(string key)
        {
            return Values.TryGetValue("f" + key, out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : 0;
        }

        public static void SetInt(string key, int value)
        {
            Set("i" + key, value.ToString());
        }

        public static void SetFloat(string key, float value)
        {
            Set("f" + key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes the whole file on each changed value, while Unity keeps changes in memory until
        /// PlayerPrefs.Save or quitting.
        /// </summary>
        static void Set(string key, string value)
        {
            if (Values.TryGetValue(key, out var old) && old == value) return;
            values[key] = value;
            File.WriteAllLines(path, values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    /// <summary>
    /// The local user signs in at once; achievements reported at full progress are kept in unlocked for this run.
    /// </summary>
    public static class Social
    {
        public static readonly List<string> unlocked = new List<string>();

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (progress >= 100 && !unlocked.Contains(achievementID)) unlocked.Add(achievementID);
            callback(true);
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("[achievements] " + (unlocked.Count == 0 ? "none yet" : string.Join(", ", unlocked)));
        }

        class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                callback(true);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped, while Unity's RangeAttribute keeps them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}
