using System;
using System.IO;
using UnhandledExceptionArgs = GLib.UnhandledExceptionArgs;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Appends to RemoteDesktopManager.log in the data folder. Nothing is written before
    /// Initialize or after Close.
    /// </summary>
    public static class LogManager
    {
        private static TextWriter writer;

        public static void Initialize()
        {
            writer = TextWriter.Synchronized(new StreamWriter(Path.Combine(ApplicationManager.DataFolder, "RemoteDesktopManager.log"), true) { AutoFlush = true });
            Write("INFO", $"Starting {Environment.ProcessPath}");
        }

        public static void OnUnhandledException(UnhandledExceptionArgs args)
        {
            Write("ERROR", args.ExceptionObject);
        }

        public static void LogDebug(object message)
        {
            Write("DEBUG", message);
        }

        public static void LogSilentError(string message)
        {
            Write("ERROR", message);
        }

        public static void Close()
        {
            writer?.Dispose();
            writer = null;
        }

        private static void Write(string level, object message)
        {
            writer?.WriteLine($"{DateTime.Now:O} {level} {message}");
        }
    }
}
