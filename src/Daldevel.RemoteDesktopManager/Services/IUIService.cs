using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Services
{
    public interface IUIService
    {
        bool MainFormReady { get; }

        TwoFactorConfigurationResult ShowTwoFactorConfiguration(TwoFactorAuthenticationType authenticationType);

        /// <summary>
        /// Asks the user for a one-time code; null when the prompt is cancelled.
        /// </summary>
        string PromptCode(string title);
    }

    public record TwoFactorConfigurationResult(TwoFactorInfo Info);
}
