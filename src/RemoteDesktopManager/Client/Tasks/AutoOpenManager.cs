using System.Collections.Generic;
using Client.Windows;

namespace Client.Tasks
{
    /// <summary>
    /// Hosts waiting to be opened once the main window is up.
    /// </summary>
    public static class AutoOpenManager
    {
        private static readonly Queue<string> hosts = new();

        public static void Enqueue(string host)
        {
            hosts.Enqueue(host);
        }

        public static void Process()
        {
            while (hosts.TryDequeue(out var host))
            {
                MainWindow.Current.OpenPage(host);
            }
        }
    }
}
