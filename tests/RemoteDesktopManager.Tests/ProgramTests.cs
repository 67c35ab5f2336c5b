/*
 * Launches the built program with its own XDG_CONFIG_HOME and a seeded Options.xml, then checks
 * its behaviour through the window list, the notification history, a local HTTP port, exit codes
 * and the files it leaves behind. The helpers shell out to command-line tools and poll until a
 * state appears or a timeout passes. Tests run one at a time because they share one display and
 * one notification server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RemoteDesktopManager.Tests
{
    /// <summary>
    /// The built program under the test run's display, D-Bus session and window manager, driven
    /// as a user would: wmctrl closes windows, xdotool types.
    /// </summary>
    public class ProgramTests
    {
        private const string MainTitle = "Remote Desktop Manager";
        /// <summary>
        /// xUnit builds a new instance for each test case, so each run gets a fresh folder and no
        /// options or log carry over.
        /// </summary>
        private readonly string config = Directory.CreateTempSubdirectory().FullName;

        private string DataFolder => Path.Combine(config, "Daldevel", "RemoteDesktopManager");

        private Process Start(params string[] args)
        {
            var info = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "RemoteDesktopManager"), args);
            info.Environment["XDG_CONFIG_HOME"] = config;
            return Process.Start(info);
        }

        private void WriteOptions(string options)
        {
            Directory.CreateDirectory(DataFolder);
            // Each seeded file fixes BrowserLinkerPort at 41999, the port the first test queries,
            // and places the extra options inside the root element.
            File.WriteAllText(Path.Combine(DataFolder, "Options.xml"), $"<Options><BrowserLinkerPort>41999</BrowserLinkerPort>{options}</Options>");
        }

        internal static string Run(string file, string args)
        {
            // Only standard output is redirected, and it is read to the end before WaitForExit so
            // a full pipe cannot stall the child.
            using var process = Process.Start(new ProcessStartInfo(file, args) { RedirectStandardOutput = true });
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }

        private static bool WaitForWindow(string title, bool shown = true)
        {
            // Polls wmctrl -l for up to 30 seconds until a substring match on the title equals
            // shown, so false waits for the window to disappear. A timeout returns false for the
            // caller to assert.
            return SpinWait.SpinUntil(() => Run("wmctrl", "-l").Contains(title) == shown, TimeSpan.FromSeconds(30));
        }

        private static void Type(string text)
        {
            // ctrl+a selects what the entry already holds, so the typed text replaces it. The text
            // sits inside double quotes in the argument string, so it must not contain a quote.
            Run("xdotool", $"key ctrl+a type --delay 50 \"{text}\"");
            // Return answers the dialog's default response. The pause gives the program time to
            // react before the next step.
            Run("xdotool", "key Return");
            Thread.Sleep(1000);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SecondLaunchHandsItsHostsOnAndClosingSavesTheOptions(bool clearQuickConnectOnExit)
        {
            // bool.ToString gives "True" or "False", lowercased here to the XML boolean form.
            WriteOptions($"<ClearQuickConnectOnExit>{clearQuickConnectOnExit.ToString().ToLowerInvariant()}</ClearQuickConnectOnExit><QuickConnect><string>old</string></QuickConnect>");
            // Clearing the history means only this run's trial notice can satisfy the check below.
            Run("dunstctl", "history-clear");
            using var program = Start();
            Assert.True(WaitForWindow(MainTitle));
            // The main window sends the trial notice once it is shown.
            Assert.True(SpinWait.SpinUntil(() =>
            {
                Run("dunstctl", "close-all");
                return Run("dunstctl", "history").Contains("utm_campaign=trial");
            }, TimeSpan.FromSeconds(10)));
            // The port answers with the main window's title.
            Assert.Equal(MainTitle, new HttpClient().GetStringAsync("http://localhost:41999/").Result);

            // While the first instance runs, a second launch with hosts exits 0. Its "beta" must
            // then show up in the options the first instance saves.
            using var second = Start("alpha", "beta");
            Assert.True(second.WaitForExit(30000));
            Assert.Equal(0, second.ExitCode);
            using var bogus = Start("--bogus");
            Assert.True(bogus.WaitForExit(30000));
            Assert.Equal(1, bogus.ExitCode);

            Run("wmctrl", $"-c \"{MainTitle}\"");
            Assert.True(program.WaitForExit(30000));
            Assert.Equal(0, program.ExitCode);
            var options = File.ReadAllText(Path.Combine(DataFolder, "Options.xml"));
            // The result is true only if both "old" and "beta" were saved, which is expected
            // exactly when the option to clear on exit is off.
            Assert.Equal(!clearQuickConnectOnExit, options.Contains("<string>old</string>") && options.Contains("<string>beta</string>"));
            // The rejected launch's argument must not be saved as a host.
            Assert.DoesNotContain("bogus</string>", options);
            Assert.Contains("INFO Starting", File.ReadAllText(Path.Combine(DataFolder, "RemoteDesktopManager.log")));
        }

        [Fact]
        public void LockedStartOpensOnlyWithTheRightPassword()
        {
            // SHA-256 of "secret".
            WriteOptions("<ApplicationPasswordHash>2bb80d537b1da3e38bd30361aa855686bde0eacd7162fef6a25fe97bf527a25b</ApplicationPasswordHash>");
            using var program = Start();
            Assert.True(WaitForWindow("Application password"));
            // Neither an empty entry nor a wrong password may open the main window.
            Type("");
            Type("wrong");
            Assert.DoesNotContain(MainTitle, Run("wmctrl", "-l"));
            Type("secret");
            Assert.True(WaitForWindow(MainTitle));
            Run("wmctrl", $"-c \"{MainTitle}\"");
            Assert.True(program.WaitForExit(30000));

            using var cancelled = Start();
            Assert.True(WaitForWindow("Application password"));
            // Escape dismisses the password dialog. The process must then exit with 0 without ever
            // showing the main window.
            Run("xdotool", "key Escape");
            Assert.True(cancelled.WaitForExit(30000));
            Assert.Equal(0, cancelled.ExitCode);
            Assert.True(WaitForWindow(MainTitle, false));
        }
    }
}
