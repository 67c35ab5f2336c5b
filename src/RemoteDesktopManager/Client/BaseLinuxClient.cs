using System;
using System.IO;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Managers;
using Services;
using Services.Managers;

namespace Client
{
    public abstract class BaseLinuxClient : IDisposable
    {
        public bool FirstLaunch { get; private set; }

        public abstract ApplicationDescriptor ApplicationDescriptor { get; }

        /// <summary>
        /// Returns false when the services are not ready or a step throws.
        /// </summary>
        public bool Initialize()
        {
            try
            {
                OnRegisterServices();
                if (!LibraryManager.ServicesReady)
                {
                    return false;
                }

                // Options are written only on exit, so there is no file yet on the first launch.
                FirstLaunch = !File.Exists(OptionManager.FileName);
                HttpBrowserLinkerManager.Start();
                return true;
            }
            catch (Exception e)
            {
                LogManager.LogDebug(e);
                return false;
            }
        }

        public abstract void Dispose();

        protected virtual void OnRegisterServices()
        {
            ApplicationManager.Descriptor = ApplicationDescriptor;
        }
    }
}
