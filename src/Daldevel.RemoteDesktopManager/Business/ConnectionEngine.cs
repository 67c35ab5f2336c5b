/*
 * Ties an engine to one data source: the constructor links the two both ways, loads that source's
 * user settings from an XML file in the data folder, and makes the new engine the current one.
 * SaveUserSettings writes the settings back to the same file. The file name comes from the
 * source's Name, so Name must be set before construction.
 */
using System.IO;
using System.Xml.Serialization;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Works on one data source, whose user settings it reads from the data folder when made.
    /// </summary>
    public class ConnectionEngine
    {
        private static readonly XmlSerializer serializer = new(typeof(UserSettings));

        public ConnectionEngine(BaseConnectionDataSource dataSource)
        {
            // Must be assigned before the file name is built, since UserSettingsFileName reads
            // DataSource.
            DataSource = dataSource;
            dataSource.Engine = this;
            // Without a file, the context keeps the new, empty UserSettings it was created with.
            if (File.Exists(UserSettingsFileName))
            {
                using var stream = File.OpenRead(UserSettingsFileName);
                dataSource.Context.UserSettings = (UserSettings)serializer.Deserialize(stream);
            }

            EngineCurrencyManager.CurrentEngine = this;
        }

        public BaseConnectionDataSource DataSource { get; }

        private string UserSettingsFileName => Path.Combine(ApplicationManager.DataFolder, DataSource.Name + ".UserSettings.xml");

        public void SaveUserSettings()
        {
            // Created here because the folder may not exist yet; File.Create does not create
            // folders.
            Directory.CreateDirectory(ApplicationManager.DataFolder);
            using var stream = File.Create(UserSettingsFileName);
            serializer.Serialize(stream, DataSource.Context.UserSettings);
        }
    }
}
