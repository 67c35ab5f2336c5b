/*
 * Data for a connection source: its name and Duo settings, plus a context whose user settings
 * carry the two-factor info. Each level starts filled with a new object, so a fresh source has no
 * null along Context.UserSettings.TwoFactorInfo.
 */
namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    public class BaseConnectionDataSource
    {
        public string Name { get; set; }
        public string DuoUsername { get; set; }
        public string DuoApiHostname { get; set; }
        public string DuoIntegrationKey { get; set; }
        public string DuoSecretKey { get; set; }
        public DataSourceContext Context { get; } = new();
        public ConnectionEngine Engine { get; set; }
    }

    public class DataSourceContext
    {
        public UserSettings UserSettings { get; set; } = new();
    }

    public class UserSettings
    {
        public TwoFactorInfo TwoFactorInfo { get; set; } = new();
    }
}
