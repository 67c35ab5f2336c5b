/*
 * User-facing strings for messages, labels and fixed names, exposed as static read-only
 * properties. TrialExpireInXDaysTrayNotifier is a composite format string whose {0} takes the
 * number of days remaining.
 */
namespace Daldevel.RemoteDesktopManager.Properties
{
    public static class MsgResources
    {
        public static string TrialExpireInXDaysTrayNotifier => "Your trial expires in {0} days. Buy now";
        public static string WelcomeFirstLaunch => "Welcome! Connect to a host by starting the program with its name.";
        public static string ApplicationPasswordEmpty => "Enter the application password.";
        public static string ApplicationPasswordWrong => "The password is incorrect.";
    }

    public static class UIResources
    {
        public static string lblAuthenticatorTOTP => "Authenticator (TOTP)";
        public static string lblMicrosoftAuthenticator => "Microsoft Authenticator";
        public static string lblEmail => "Email";
        public static string lblApplicationPassword => "Application password";
        public static string lblCode => "Code";
    }

    public static class StaticResources
    {
        /// <summary>
        /// Used as the YubiKey and Duo descriptor names, and so as the titles of their code
        /// prompts.
        /// </summary>
        public static string YubiKey => "YubiKey";
        public static string Duo => "Duo";
    }
}
