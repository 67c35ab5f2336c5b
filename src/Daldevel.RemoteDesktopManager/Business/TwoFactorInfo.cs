/*
 * Holds the chosen two-factor type and the settings each type needs. IsConfigured looks only at
 * the chosen type: Google Authenticator needs a secret, YubiKey needs a public id, None never
 * counts, and any other type always does, for example Duo with every field empty.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class TwoFactorInfo
    {
        public TwoFactorAuthenticationType AuthenticationType { get; set; }
        public string GoogleAuthenticatorSecret { get; set; }
        public string YubikeyPublicId { get; set; }
        public string DuoUsername { get; set; }
        public string DuoApiHostname { get; set; }
        public string DuoIntegrationKey { get; set; }
        public string DuoSecretKey { get; set; }

        // A Duo info may take its settings from the data source, so it counts as configured.
        public bool IsConfigured => AuthenticationType switch
        {
            TwoFactorAuthenticationType.GoogleAuthenticator => !string.IsNullOrEmpty(GoogleAuthenticatorSecret),
            TwoFactorAuthenticationType.Yubikey => !string.IsNullOrEmpty(YubikeyPublicId),
            _ => AuthenticationType != TwoFactorAuthenticationType.None,
        };
    }
}
