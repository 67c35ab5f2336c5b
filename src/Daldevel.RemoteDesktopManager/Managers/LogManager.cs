using System;
using System.IO;
using UnhandledExceptionArgs = GLib.UnhandledExceptionArgs;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Appends to RemoteDesktopManager.log in the data folder. Nothing is written before
    /// Initialize or after Close. Each line is appended on its own, at the end of the file as it
    /// is then, because a second launch writes to the same log.
    /// </summary>
    public static class LogManager
    {
        private static readonly object gate = new();
        private static string fileName;

        public static void Initialize()
        {
            fileName = Path.Combine(ApplicationManager.DataFolder, "RemoteDesktopManager.log");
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
            fileName = null;
        }

        private static void Write(string level, object message)
        {
            lock (gate)
            {
                if (fileName != null)
                {
                    File.AppendAllText(fileName, $"{DateTime.Now:O} {level} {message}{Environment.NewLine}");
                }
            }
        }
    }
}
