using System;
using System.Net;
using System.Text;
using Daldevel.RemoteDesktopManager.Managers;

namespace Services.Managers
{
    /// <summary>
    /// Lets a browser page on this machine find the running application: a loopback HTTP port
    /// that answers with the application name.
    /// </summary>
    public static class HttpBrowserLinkerManager
    {
        private static HttpListener listener;

        public static void Start()
        {
            listener = new HttpListener();
            listener.Prefixes.Add($"http://localhost:{OptionManager.Options.BrowserLinkerPort}/");
            try
            {
                listener.Start();
            }
            catch (HttpListenerException e)
            {
                // Another instance may hold the port; the application runs on without the linker.
                LogManager.LogSilentError(e.Message);
                return;
            }

            Serve();
        }

        private static async void Serve()
        {
            try
            {
                while (true)
                {
                    var context = await listener.GetContextAsync();
                    context.Response.Close(Encoding.UTF8.GetBytes(ApplicationManager.Descriptor.ApplicationName), false);
                }
            }
            catch (Exception) when (!listener.IsListening)
            {
                // Stop closes the listener, which ends the pending wait.
            }
        }

        public static void Stop()
        {
            listener?.Close();
        }
    }
}
