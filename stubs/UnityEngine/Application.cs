// Stands in for Unity's Application, Screen, Debug (to Player.log, never stdout) and the old WWW file reader.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath { get; internal set; } = Directory.GetCurrentDirectory();
        public static string persistentDataPath { get; internal set; } = Directory.GetCurrentDirectory();

        public static void CancelQuit() { Engine.quitCancelled = true; }
        public static void Quit() { Engine.Quit(); }
        /// <summary>
        /// Only logs the address; Unity opens it in the default browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720; Unity reports the actual window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Debug
    {
        static readonly object gate = new object();
        static StreamWriter log;
        static string logPath;

        public static void Log(object message) { Write("", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }

        static void Write(string kind, object message)
        {
            string line = kind + (message == null ? "Null" : message.ToString());
            lock (gate)
            {
                try
                {
                    string path = Path.Combine(Application.persistentDataPath ?? ".", "Player.log");
                    if (log == null || path != logPath)
                    {
                        Close();
                        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                        log = new StreamWriter(path, true, new UTF8Encoding(false)) { AutoFlush = true };
                        logPath = path;
                    }
                    log.WriteLine(line);
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
            if (Environment.GetEnvironmentVariable("UNITY_LOG") == "stderr") Console.Error.WriteLine(line);
        }

        internal static void Close()
        {
            lock (gate)
            {
                log?.Dispose();
                log = null;
                logPath = null;
            }
        }
    }

    // Reads "jar:file://<dataPath>!/assets/<name>" from <dataPath>/assets/<name>, and plain file:// urls, at once.
    public sealed class WWW
    {
        public WWW(string url)
        {
            string path = url;
            if (path.StartsWith("jar:file://")) path = path.Substring("jar:file://".Length).Replace("!/assets/", "/assets/");
            else if (path.StartsWith("file://")) path = path.Substring("file://".Length);
            bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
        }

        /// <summary>
        /// The file is read in the constructor, so isDone is true at once; Unity's WWW loads over
        /// later frames.
        /// </summary>
        public bool isDone { get { return true; } }
        public byte[] bytes { get; }
        public int bytesDownloaded { get { return bytes.Length; } }
    }
}
