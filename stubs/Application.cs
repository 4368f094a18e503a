// Stand-in for the Unity engine's Application, Debug (the console) and Social (the platform sign-in:
// the local user signs in on the next frame; the platform screens show nothing).
using System;
using System.Globalization;

namespace UnityEngine
{
    public enum ThreadPriority { Low = 0, BelowNormal = 1 }

    public enum SystemLanguage { English = 10, Japanese = 22, Korean = 23 }

    public static class Application
    {
        public static bool QuitRequested;
        public static int targetFrameRate = -1;
        public static ThreadPriority backgroundLoadingPriority = ThreadPriority.BelowNormal;
        // The device language: the machine's UI language (LANG/LC_ALL), Korean or Japanese, else English.
        public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
        {
            "ko" => SystemLanguage.Korean,
            "ja" => SystemLanguage.Japanese,
            _ => SystemLanguage.English,
        };
        /// <summary>
        /// This stub only sets a flag, while Unity's Quit closes the running player.
        /// </summary>
        public static void Quit() { QuitRequested = true; }
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        internal static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        internal static void LogError(object message) { Console.WriteLine("Error: " + message); }
        internal static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    namespace SocialPlatforms
    {
        public interface ILocalUser
        {
            bool authenticated { get; }
            void Authenticate(Action<bool> callback);
        }
    }

    public static class Social
    {
        sealed class LocalUser : SocialPlatforms.ILocalUser
        {
            public bool authenticated { get; set; }
            /// <summary>
            /// Sign-in here always succeeds, whereas on a real platform the callback can receive
            /// false.
            /// </summary>
            public void Authenticate(Action<bool> callback) { FrameLoop.Later(() => { authenticated = true; if (callback != null) callback(true); }); }
        }
        static LocalUser user = new LocalUser();
        public static SocialPlatforms.ILocalUser localUser { get { return user; } }
        public static void ShowAchievementsUI() { Debug.Log("Social: achievements screen"); }
        public static void ShowLeaderboardUI() { Debug.Log("Social: leaderboard screen"); }
        internal static void Reset() { user = new LocalUser(); }
    }
}
