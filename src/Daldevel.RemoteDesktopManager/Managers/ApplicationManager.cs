/*
 * Static application state: the registered descriptor, the closing and migrating flags, and the
 * per-user data folder. StartingApplication must run before the options are used, and Dispose
 * stops further logging.
 */
using System;
using System.IO;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class ApplicationManager
    {
        public static ApplicationDescriptor Descriptor { get; set; }

        public static bool IsClosing { get; set; }

        /// <summary>
        /// $XDG_CONFIG_HOME, or ~/.config, then Daldevel/RemoteDesktopManager.
        /// </summary>
        public static string DataFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Daldevel", "RemoteDesktopManager");

        public static void StartingApplication()
        {
            // Created first because SaveAllOptions does not create the folder before writing
            // Options.xml.
            Directory.CreateDirectory(DataFolder);
            // Replaces the default Options object that callers saw before this point.
            OptionManager.Load();
        }

        public static void Dispose()
        {
            LogManager.Close();
        }
    }

    public static class EditionMigrationManager
    {
        public static bool Migrating { get; set; }
    }

    public static class SystemManager
    {
        public static string AssemblyExecutingLocation => System.Reflection.Assembly.GetExecutingAssembly().Location;
    }
}
