using System;
using System.Security.Cryptography;
using System.Text;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public interface ILockService
    {
        bool IsLocked { get; }
        bool Unlock(string password);
    }

    /// <summary>
    /// Locked while the options hold an application password hash (SHA-256, hex), until the
    /// password with that hash is given.
    /// </summary>
    public class LockService : ILockService
    {
        private bool unlocked;

        public bool IsLocked => !unlocked && !string.IsNullOrEmpty(OptionManager.Options.ApplicationPasswordHash);

        public bool Unlock(string password)
        {
            var hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password ?? string.Empty)));
            return unlocked = hash.Equals(OptionManager.Options.ApplicationPasswordHash, StringComparison.OrdinalIgnoreCase);
        }
    }

    public static class ServiceInitializer
    {
        public static void Initialize()
        {
            Kernel.LockService = new LockService();
        }
    }
}
