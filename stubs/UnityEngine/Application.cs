// Stand-in for Unity's engine: Application, Screen, SleepTimeout, SystemInfo, WWW.EscapeURL and Debug, the device
// and console pieces the scripts touch. Output goes to standard output, one line each.
using System;
using System.Net;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Nothing is opened here; the request is printed.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }

        /// <summary>Prints Quit and tells the host to end (Engine.QuitRequested).</summary>
        public static void Quit()
        {
            Console.WriteLine("Quit");
            Engine.QuitRequested = true;
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }
    }

    public enum SystemLanguage
    {
        English
    }

    /// <summary>A phone screen in landscape.</summary>
    public static class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }

        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        /// <summary>This device's identifier (one device here).</summary>
        public static string deviceUniqueIdentifier
        {
            get { return "host-device-0001"; }
        }
    }

    public class WWW
    {
        /// <summary>UTF-8 percent-encoding with a space as +.</summary>
        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message, Object context)
        {
            Console.WriteLine(message);
        }
    }
}
