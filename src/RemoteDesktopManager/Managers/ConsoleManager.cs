using System.Linq;
using Client.Tasks;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class ConsoleManager
    {
        /// <summary>
        /// Each argument is a host to quick-connect to. An argument starting with '-' is an option
        /// this program doesn't have: it is logged, nothing is opened, and the result is 1. No
        /// arguments give null.
        /// </summary>
        public static int? ProcessArguments(string[] args)
        {
            if (args.Length == 0)
            {
                return null;
            }

            var unknown = args.FirstOrDefault(arg => arg.StartsWith('-'));
            if (unknown != null)
            {
                LogManager.LogSilentError("Unknown option: " + unknown);
                return 1;
            }

            foreach (var host in args)
            {
                if (!OptionManager.Options.QuickConnect.Contains(host))
                {
                    OptionManager.Options.QuickConnect.Add(host);
                }

                AutoOpenManager.Enqueue(host);
            }

            return 0;
        }
    }
}
