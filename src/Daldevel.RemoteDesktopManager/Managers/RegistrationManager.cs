using System;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class RegistrationManager
    {
        private const int TrialDays = 30;

        // No licence can be validated in this build, so it always runs as a trial.
        public static bool IsTrial => true;

        public static int TrialRemainingDays => Math.Clamp(TrialDays - (DateTime.Today - OptionManager.Options.TrialStartDate.Date).Days, 0, TrialDays);
    }

    public static class TrackingManager
    {
        public const string CampaignTrial = "trial";

        public static string CreateUrl(string url, string campaign)
        {
            return $"{url}{(url.Contains('?') ? '&' : '?')}utm_campaign={Uri.EscapeDataString(campaign)}";
        }
    }
}
