using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Daldevel.AvaloniaUI
{
    /// <summary>
    /// Avalonia's bundled HarfBuzz exports the same symbols as the system HarfBuzz that GTK
    /// loads. Bound lazily, its own calls could land in the system copy; loading it with every
    /// symbol bound now, before GTK starts, keeps them in the bundled one.
    /// </summary>
    public static class HarfbuzzWorkaround
    {
        private const int RTLD_NOW = 2;

        [DllImport("libc", EntryPoint = "dlopen")]
        private static extern IntPtr DlOpen(string fileName, int flags);

        public static void Apply()
        {
            DlOpen(Path.Combine(AppContext.BaseDirectory, "runtimes", RuntimeInformation.RuntimeIdentifier, "native", "libHarfBuzzSharp.so"), RTLD_NOW);
        }
    }
}
