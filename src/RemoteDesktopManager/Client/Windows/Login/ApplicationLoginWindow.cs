/*
 * A modal password dialog that keeps asking until the lock service accepts the password or the
 * user leaves another way. It then hides itself and returns the GTK response.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Properties;
using Gtk;

namespace Client.Windows.Login
{
    public class ApplicationLoginWindow : Dialog
    {
        /// <summary>
        /// Typed text is hidden, and Enter triggers the default response, Ok.
        /// </summary>
        private readonly Entry password = new() { Visibility = false, ActivatesDefault = true };
        private readonly Label message = new();

        public ApplicationLoginWindow() : base(UIResources.lblApplicationPassword, null, DialogFlags.Modal,
            "_Cancel", ResponseType.Cancel, "_OK", ResponseType.Ok)
        {
            ContentArea.PackStart(password, false, false, 6);
            ContentArea.PackStart(message, false, false, 6);
            DefaultResponse = ResponseType.Ok;
            ShowAll();
        }

        /// <summary>
        /// Answers Ok only for the right password; an empty or wrong one is refused with a message
        /// and the dialog stays.
        /// </summary>
        public new int Run()
        {
            int response;
            // Each Ok re-tests the current text, and Unlock marks the service unlocked on success,
            // so Ok ends the loop only with a right password. Cancel or closing the dialog ends it
            // without unlocking.
            while ((response = base.Run()) == (int)ResponseType.Ok && !Kernel.LockService.Unlock(password.Text))
            {
                message.Text = password.Text.Length == 0 ? MsgResources.ApplicationPasswordEmpty : MsgResources.ApplicationPasswordWrong;
            }

            Hide();
            return response;
        }
    }
}
