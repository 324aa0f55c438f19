// Part of the engine stand-in (UnityEngine): Application (level loading), AsyncOperation, WWW, Security, Screen, Debug.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Application
    {
        // Set by the host: builds the objects of the scene with the given name.
        public static Action<string> SceneLoader;

        public static string loadedLevelName { get; internal set; } = "";
        public static bool isLoadingLevel => Engine.pendingLevel != null;
        public static bool isEditor => false;
        public static bool isWebPlayer => false;

        // The load happens at the start of the next Engine.Step.
        public static void LoadLevel(string name) => Engine.RequestLoad(name, null);
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            Engine.RequestLoad(name, op);
            return op;
        }

        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    // A real HTTP GET, started at construction. Reading isDone, text or error waits for the answer
    // (at most the timeout), so runs do not depend on network timing; offline, error is set and text is "".
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        string _text = "", _error;

        public WWW(string url)
        {
            task = Task.Run(async () =>
            {
                try
                {
                    using var r = await client.GetAsync(url).ConfigureAwait(false);
                    _text = await r.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e) { _error = e.GetBaseException().Message; }
            });
        }

        public bool isDone { get { task.Wait(); return true; } }
        public string text { get { task.Wait(); return _text; } }
        public string error { get { task.Wait(); return _error; } }

        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }

    public static class Security
    {
        public static bool PrefetchSocketPolicy(string ip, int atPort, int timeout) => true;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
    }
}
