namespace Daldevel.RemoteDesktopManager.Services
{
    public static class Application
    {
        /// <summary>
        /// The deliberate exit: the client saves what it must and ends the process.
        /// </summary>
        public static void Shutdown()
        {
            LinuxClient.Instance.Dispose();
        }
    }
}
