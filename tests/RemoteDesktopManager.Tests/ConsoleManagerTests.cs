/*
 * Checks that ProcessArguments returns null without arguments, 0 when hosts are taken and 1 on an
 * unknown option, that a repeated host is kept once, and that a host given with an unknown option
 * is not kept.
 */
using Daldevel.RemoteDesktopManager.Managers;
using Xunit;

namespace RemoteDesktopManager.Tests
{
    public class ConsoleManagerTests
    {
        [Fact]
        public void HostsAreAddedOnceAndAnUnknownOptionAddsNothing()
        {
            Assert.Null(ConsoleManager.ProcessArguments([]));
            Assert.Equal(0, ConsoleManager.ProcessArguments(["gamma", "gamma"]));
            Assert.Equal(1, ConsoleManager.ProcessArguments(["delta", "-x"]));
            Assert.Single(OptionManager.Options.QuickConnect, "gamma");
            Assert.DoesNotContain("delta", OptionManager.Options.QuickConnect);
        }
    }
}
