/*
 * Holds the shared state of the Commands class: the SLIcAPI instance that every command's Send and
 * cache lookups go through, key lists, and a capped notification list guarded by
 * NotificationsLock.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using log4net;
using Quavedex.SLIcAPI.Messages;

namespace Quavedex.SLIcAPI
{
	public partial class Commands
    {
        readonly ManualResetEvent _sendWaitEvent = new ManualResetEvent(false);
        const int MAX_NOTIFICATIONS_COUNT = 100;
        public List<string> ConfigurationKeys = new List<string>();
        public List<string> DeviceInfoKeys = new List<string>();
        private List<IMessage> _notifications = new List<IMessage>();
        internal readonly object NotificationsLock = new object();

        /// <summary>
        /// Creates a fresh SLIcAPI of its own; the other constructor shares a caller's instance.
        /// </summary>
        public Commands()
        {
            Api = new SLIcAPI();
        }
        public Commands(SLIcAPI api)
        {
            Api = api;
        }

        public List<IMessage> Notifications
        {
            get { return _notifications; }
            set
            {
                // The lock is shared with ResetNotifications, so a swap and a clear cannot
                // interleave.
                lock (NotificationsLock)
                {
                    _notifications = value;
                    // Past 100 entries, the first (oldest) entry is dropped once; for example, 101
                    // entries become 100.
                    if (_notifications.Count > MAX_NOTIFICATIONS_COUNT)
                        _notifications.RemoveAt(0);
                }
            }
        }

        public SLIcAPI Api { get; private set; }
        public SLIcAPI.ErrorInfo LastError { get; private set; }

        public void ResetNotifications()
        {
            lock (NotificationsLock)
            {
                _notifications.Clear();
            }
        }
    }		
}
