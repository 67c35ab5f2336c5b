/*
 * Enumerations for notification categories and urgency, for the two-factor types a data source
 * check supports, and for the wider set of modes for password manager access, which adds Microsoft
 * Authenticator and email.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public enum NotificationCategory
    {
        None,
        Transfer,
        TransferCompleted,
        TransferError,
    }

    /// <summary>
    /// The freedesktop notification urgency byte.
    /// </summary>
    public enum NotificationUrgency : byte
    {
        Low = 0,
        Normal = 1,
        Critical = 2,
    }

    public enum TwoFactorAuthenticationType
    {
        None,
        GoogleAuthenticator,
        Yubikey,
        Duo,
    }

    public enum PasswordManagerAccessTwoFactorMode
    {
        None,
        GoogleAuthenticator,
        Yubikey,
        MicrosoftAuthenticator,
        Duo,
        Email,
    }
}
