/*
 * Process-wide slots for the lock and UI services, an abstract description of the application's
 * name, purchase page and large icon, and a theme read from the options.
 */
using Daldevel.Drawing;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The services that the initializers register for the whole process.
    /// </summary>
    public static class Kernel
    {
        public static ILockService LockService { get; set; }
        public static IUIService UIService { get; set; }
    }

    public abstract class ApplicationDescriptor
    {
        public abstract string ApplicationName { get; }
        public abstract string WebSiteBuy { get; }
        public abstract Image ApplicationLarge { get; }
    }

    public enum Theme
    {
        Light,
        Dark,
    }

    public static class UIManager
    {
        /// <summary>
        /// Read on every access, so it follows the Options object that OptionManager.Load replaces.
        /// </summary>
        public static Theme Theme => OptionManager.Options.Theme;
    }
}
