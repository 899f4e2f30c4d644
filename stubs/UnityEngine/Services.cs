// Stand-in for the Unity engine (UnityEngine): time, input, log, player prefs, the on-screen keyboard,
// the device, web requests, gizmos, the Android bridge and scenes, with only the members that the
// game's scripts call, done plainly.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Engine.now; } }
        public static float timeScale = 1;
    }

    public static class Input
    {
        internal static bool held, wasHeld;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButton(int button) { return held; }
        public static bool GetMouseButtonDown(int button) { return held && !wasHeld; }
        public static bool GetMouseButtonUp(int button) { return !held && wasHeld; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out var v) ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out var v) ? (string)v : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
    }

    public enum TouchScreenKeyboardType { NamePhonePad }

    /// <summary>
    /// The host types into the keyboard that was opened last and finishes it.
    /// </summary>
    public class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard last;
        public string text;
        public bool done;
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection)
        {
            return last = new TouchScreenKeyboard { text = text };
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    /// <summary>
    /// A real GET in the background through .NET's HttpClient, which honours the http_proxy setting;
    /// a coroutine that yields it waits until it is answered or has failed.
    /// </summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        internal static readonly List<Task> inFlight = new List<Task>();
        internal volatile bool isDone;
        readonly Task<HttpResponseMessage> request;
        public WWW(string url)
        {
            request = client.GetAsync(url);
            lock (inFlight) inFlight.Add(request.ContinueWith(t => isDone = true));
        }
        public void Dispose() { if (request.IsCompletedSuccessfully) request.Result.Dispose(); }
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Drawing gizmos is the editor's: a no-op here.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class AndroidJavaObject { }

    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Engine.sceneName }; }
        // The scene ends at the end of this frame and the host loads the named one.
        public static void LoadScene(string sceneName) { Engine.nextScene = sceneName; }
    }
}

// The scripts import this namespace without using it.
namespace UnityEngine.UI { }
