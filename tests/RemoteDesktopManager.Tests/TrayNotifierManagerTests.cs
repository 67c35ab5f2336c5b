/*
 * Shows notifications through TrayNotifierManager and reads them back from the notification
 * server: tests close a notification by id, then search dunstctl's JSON history for it and read
 * its category, timeout or body. The constructor sets the descriptor and the SVG converter before
 * any notification is sent, and closes whatever is open so older notifications cannot match.
 * Option changes persist on the shared OptionManager.Options between tests.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Xunit;

namespace RemoteDesktopManager.Tests
{
    /// <summary>
    /// Against dunst, the notification server of the test run's D-Bus session. dunst's history
    /// holds the closed notifications; its own default timeouts (none for critical, 10 s for
    /// normal) tell the urgencies apart.
    /// </summary>
    public class TrayNotifierManagerTests
    {
        public TrayNotifierManagerTests()
        {
            ApplicationManager.Descriptor = new RemoteDesktopManagerDescriptor();
            ImageResources.SvgConverterService = new ImageManager.SvgConverterService();
            ProgramTests.Run("dunstctl", "close-all");
        }

        private static JsonElement InHistory(Func<JsonElement, bool> match)
        {
            var found = default(JsonElement);
            // The history JSON keeps its entries in the first element of "data". FirstOrDefault
            // yields a default element whose ValueKind is Undefined when nothing matches, so
            // polling continues for up to 10 seconds, and the lambda's assignment keeps the last
            // match.
            Assert.True(SpinWait.SpinUntil(() => (found = JsonDocument.Parse(ProgramTests.Run("dunstctl", "history")).RootElement
                .GetProperty("data")[0].EnumerateArray().FirstOrDefault(match)).ValueKind != JsonValueKind.Undefined, TimeSpan.FromSeconds(10)));
            return found;
        }

        private static JsonElement Closed(uint id)
        {
            // Closing moves the notification into the history, where it is looked up by its id.
            TrayNotifierManager.CloseNotification(id);
            return InHistory(notification => Field(notification, "id").GetUInt32() == id);
        }

        private static JsonElement Field(JsonElement notification, string name)
        {
            // Each history field is an object that wraps its value in "data".
            return notification.GetProperty(name).GetProperty("data");
        }

        private static long Timeout(uint id)
        {
            // The timeout is in microseconds: 10_000_000 is 10 seconds, 7_000_000 is 7 seconds,
            // and 0 means none.
            return Field(Closed(id), "timeout").GetInt64();
        }

        [Fact]
        public async Task StatusNotificationTakesCategoryUrgencyAndTimeoutFromItsCallAndTheOptions()
        {
            var options = OptionManager.Options;
            options.NotificationUrgency = NotificationUrgency.Critical;
            options.NotificationDelayUseSystemDefault = true;
            // The category enum is sent as the dotted category string of the desktop notifications
            // standard.
            var id = await TrayNotifierManager.ShowStatusToolTip(0, "Copy", "Done", "Duo", category: NotificationCategory.TransferError);
            Assert.Equal("transfer.error", Field(Closed(id), "category").GetString());
            // With Critical urgency from the options and the system default delay, the server's
            // critical default applies, which is no timeout.
            Assert.Equal(0, Timeout(await TrayNotifierManager.ShowStatusToolTip(0, "Copy", "Done", "Duo")));
            // urgencyOverride takes precedence over the option, so the server's 10 second default
            // for normal urgency applies.
            Assert.Equal(10_000_000, Timeout(await TrayNotifierManager.ShowStatusToolTip(0, "Copy", "Done", "Duo", urgencyOverride: NotificationUrgency.Normal)));

            options.NotificationDelayUseSystemDefault = false;
            options.NotificationDelay = 7;
            // With its own delay of 7 seconds, the timeout is 7_000_000 microseconds.
            Assert.Equal(7_000_000, Timeout(await TrayNotifierManager.ShowStatusToolTip(0, "Copy", "Done", "Duo", urgencyOverride: NotificationUrgency.Normal)));
            // persistent takes precedence over the delay and gives no timeout.
            Assert.Equal(0, Timeout(await TrayNotifierManager.ShowStatusToolTip(0, "Copy", "Done", "Duo", urgencyOverride: NotificationUrgency.Normal, persistent: true)));
        }

        [Fact]
        public async Task PickingTheDefaultActionRaisesOnNotificationAction()
        {
            var picked = new TaskCompletionSource<(uint, string)>();
            // TrySetResult lets a repeated event pass without throwing.
            TrayNotifierManager.NotificationActionHandler handler = (id, key) => picked.TrySetResult((id, key));
            TrayNotifierManager.OnNotificationAction += handler;
            var shown = await TrayNotifierManager.ShowStatusToolTip(0, "Connect", "Host ready", "Duo", persistent: true, actions: [("default", "Open")]);
            // The action can only be invoked once the notification is actually displayed.
            Assert.True(SpinWait.SpinUntil(() => ProgramTests.Run("dunstctl", "count displayed").Trim() != "0", TimeSpan.FromSeconds(10)));
            ProgramTests.Run("dunstctl", "action 0");
            // The event must carry the shown notification's id together with the key "default".
            Assert.Equal((shown, "default"), await picked.Task.WaitAsync(TimeSpan.FromSeconds(10)));
            // The event is static, so the handler is removed to keep other tests' notifications
            // away from it.
            TrayNotifierManager.OnNotificationAction -= handler;
        }

        [Fact]
        public void TrialNoticeLinksToTheBuySiteWithTheRemainingDays()
        {
            // Started 10 days ago, a 30 day trial leaves 20 days, the number the body must show.
            OptionManager.Options.TrialStartDate = DateTime.Today.AddDays(-10);
            ProgramTests.Run("dunstctl", "history-clear");
            TrayNotifierManager.NotifyTrial();
            Assert.True(SpinWait.SpinUntil(() => ProgramTests.Run("dunstctl", "count displayed").Trim() != "0", TimeSpan.FromSeconds(10)));
            // Closing moves the notice into the history, where InHistory reads it.
            ProgramTests.Run("dunstctl", "close-all");
            var notice = InHistory(notification => Field(notification, "body").GetString().Contains("utm_campaign"));
            Assert.Equal("<a href=\"https://daldevel.com/buy?utm_campaign=trial\">Your trial expires in 20 days. Buy now</a>", Field(notice, "body").GetString());

            // A start date set ahead does not lengthen the trial.
            OptionManager.Options.TrialStartDate = DateTime.Today.AddDays(5);
            // A start 5 days ahead would give 35 days, but the count stays at 30.
            Assert.Equal(30, RegistrationManager.TrialRemainingDays);
        }
    }
}
