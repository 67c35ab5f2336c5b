/*
 * Gathers typed input for two-factor setup and code prompts through modal GTK dialogs.
 * ShowTwoFactorConfiguration picks which TwoFactorInfo properties to ask for by check kind, Ask
 * shows one labelled entry per property, and the answers are written back into those properties by
 * reflection in the same order. PromptCode uses the same dialog with a single field.
 */
using System;
using System.Linq;
using Client.Windows;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Properties;
using Gtk;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class GtkUIService : IUIService
    {
        /// <summary>
        /// Ask also uses MainWindow.Current as the parent of its dialogs.
        /// </summary>
        public bool MainFormReady => MainWindow.Current != null;

        /// <summary>
        /// Asks for the settings of one kind of check. Cancelled, the info holds the kind alone.
        /// </summary>
        public TwoFactorConfigurationResult ShowTwoFactorConfiguration(TwoFactorAuthenticationType authenticationType)
        {
            var info = new TwoFactorInfo { AuthenticationType = authenticationType };
            // The property names serve twice, as the labels the user sees and as the reflection
            // keys below. A kind outside the three cases gets no fields, so the dialog has no
            // entries.
            var fields = authenticationType switch
            {
                TwoFactorAuthenticationType.GoogleAuthenticator => new[] { nameof(info.GoogleAuthenticatorSecret) },
                TwoFactorAuthenticationType.Yubikey => new[] { nameof(info.YubikeyPublicId) },
                TwoFactorAuthenticationType.Duo => new[] { nameof(info.DuoUsername), nameof(info.DuoApiHostname), nameof(info.DuoIntegrationKey), nameof(info.DuoSecretKey) },
                _ => Array.Empty<string>(),
            };
            var values = Ask(authenticationType.ToString(), fields);
            // Ask returns the entry texts in label order, so values[i] belongs to fields[i].
            for (var i = 0; values != null && i < fields.Length; i++)
            {
                typeof(TwoFactorInfo).GetProperty(fields[i]).SetValue(info, values[i]);
            }

            return new TwoFactorConfigurationResult(info);
        }

        public string PromptCode(string title)
        {
            // On cancel the null result passes through; otherwise the one entry's text is
            // returned.
            return Ask(title, UIResources.lblCode)?[0];
        }

        /// <summary>
        /// One field a label; null when the dialog is not answered with Ok.
        /// </summary>
        private static string[] Ask(string title, params string[] labels)
        {
            var dialog = new Dialog(title, MainWindow.Current, DialogFlags.Modal, "_Cancel", ResponseType.Cancel, "_OK", ResponseType.Ok);
            var entries = new Entry[labels.Length];
            for (var i = 0; i < labels.Length; i++)
            {
                // Together with DefaultResponse Ok, pressing Enter in any entry answers Ok.
                entries[i] = new Entry { ActivatesDefault = true };
                dialog.ContentArea.PackStart(new Label(labels[i]), false, false, 3);
                dialog.ContentArea.PackStart(entries[i], false, false, 3);
            }

            dialog.DefaultResponse = ResponseType.Ok;
            dialog.ShowAll();
            // Run blocks until the dialog is answered, and any response other than Ok counts as a
            // cancel.
            var ok = dialog.Run() == (int)ResponseType.Ok;
            // The texts are read before Destroy, which also takes the entries down.
            var values = entries.Select(entry => entry.Text).ToArray();
            dialog.Destroy();
            return ok ? values : null;
        }
    }
}
