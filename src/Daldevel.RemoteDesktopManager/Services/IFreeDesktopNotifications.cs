/*
 * Declares the desktop notification service on D-Bus for Tmds.DBus. It can send a notification and
 * return its id, close one by id, and watch for closed notifications and invoked actions. Each
 * watch lasts until its returned IDisposable is disposed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tmds.DBus;

namespace Daldevel.RemoteDesktopManager.Services
{
    [DBusInterface("org.freedesktop.Notifications")]
    public interface IFreeDesktopNotifications : IDBusObject
    {
        /// <summary>
        /// Under the freedesktop spec, a replacesId of 0 asks for a new notification, and an
        /// expireTimeout of -1 leaves the timeout to the server.
        /// </summary>
        Task<uint> NotifyAsync(string appName, uint replacesId, string appIcon, string summary, string body, string[] actions, IDictionary<string, object> hints, int expireTimeout);
        Task CloseNotificationAsync(uint id);
        Task<IDisposable> WatchNotificationClosedAsync(Action<(uint id, uint reason)> handler, Action<Exception> onError = null);
        Task<IDisposable> WatchActionInvokedAsync(Action<(uint id, string actionKey)> handler, Action<Exception> onError = null);
    }
}
