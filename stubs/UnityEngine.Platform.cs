// Stand-in for the Unity engine's device and service side (UnityEngine, UnityEngine.UI,
// UnityEngine.SocialPlatforms): input set by the host, PlayerPrefs in a file, sound, light and UI as
// plain values, and Social going through whatever platform is activated. Not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape
    }

    /// <summary>Set by whoever runs the frames; a pressed key lasts one frame.</summary>
    public static class Input
    {
        public static bool touch;
        public static KeyCode? pressed;

        public static bool GetMouseButton(int button) => button == 0 && touch;
        public static bool GetKeyDown(KeyCode key) => pressed == key;
    }

    /// <summary>Kept as key=value lines in the file that the PLAYERPREFS setting names.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Preferences are stored as key=value lines in a file rather than in Unity's per-platform
        /// storage. Each GetInt and SetInt rereads the whole file. A missing key gives 0, as in
        /// Unity.
        /// </summary>
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";

        static Dictionary<string, int> Load() => File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();

        public static int GetInt(string key) => Load().TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Load();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public enum SystemLanguage
    {
        English,
        Italian
    }

    public static class Application
    {
        public static bool quitRequested;

        /// <summary>
        /// In this stub, Quit only sets quitRequested and logs, whereas Unity's Application.Quit
        /// closes the player. Engine.Reset clears the flag, and the host's loops stop on it.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void CaptureScreenshot(string file) => Debug.Log("CaptureScreenshot " + file);

        /// <summary>From the machine's language setting (LC_ALL, LC_MESSAGES, LANG).</summary>
        public static SystemLanguage systemLanguage => (new[] { "LC_ALL", "LC_MESSAGES", "LANG" }.Select(Environment.GetEnvironmentVariable).FirstOrDefault(v => !string.IsNullOrEmpty(v)) ?? "").StartsWith("it") ? SystemLanguage.Italian : SystemLanguage.English;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Social
    {
        public static ISocialPlatform Active;

        public static ILocalUser localUser => Active == null ? SignedOut.user : Active.localUser;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (Active == null)
            {
                callback(false);
            }
            else
            {
                Active.ReportProgress(achievementID, progress, callback);
            }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (Active == null)
            {
                callback(false);
            }
            else
            {
                Active.ReportScore(score, board, callback);
            }
        }

        public static void ShowAchievementsUI() => Active?.ShowAchievementsUI();

        /// <summary>The user before any platform is activated: never signed in.</summary>
        class SignedOut : ILocalUser
        {
            internal static readonly SignedOut user = new SignedOut();
            public bool authenticated => false;
            public void Authenticate(Action<bool> callback) => callback(false);
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public enum LightShadows
    {
        None,
        Hard
    }

    public class Light : Component
    {
        public LightShadows shadows;
    }

    /// <summary>A blank placeholder: only its name.</summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
    }
}
