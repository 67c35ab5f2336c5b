/*
 * Keeps the most recently made engine and resolves a missing engine argument against it.
 */
using System;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class EngineCurrencyManager
    {
        /// <summary>
        /// The engine made last, for the data source in use.
        /// </summary>
        public static ConnectionEngine CurrentEngine { get; set; }

        /// <summary>
        /// A null engine is replaced with the current one only when useCurrentEngine is true. If it
        /// is still null, ArgumentNullException is thrown, so engine is never null after a normal
        /// return.
        /// </summary>
        public static void AssertNotNull(ref ConnectionEngine engine, bool useCurrentEngine)
        {
            if (engine == null && useCurrentEngine)
            {
                engine = CurrentEngine;
            }

            if (engine == null)
            {
                throw new ArgumentNullException(nameof(engine));
            }
        }
    }
}
