/*
 * Watches a registry key and its subtree on a background thread and raises RegistryChanged each
 * time a change is signalled. Start resets the stop event and launches WatchRegistry.
 * WatchRegistry opens the key, arms a change notification on an event, and waits on that event and
 * the stop event together. Stop only sets the stop event, after which the watcher closes the key
 * and aborts its own thread.
 */
using System;
using System.Threading;
using Microsoft.Win32;

namespace ReUsableCode.RegistryHelpers
{
    #region MonitorRegistry Class
    public class MonitorRegistry
    {
        IntPtr _hiveToMonitor;
        string _subTreeToMonitor;
        string _fullPathToMonitor;
        ManualResetEvent _terminateMonitoring = new ManualResetEvent(false);
        IntPtr _openedKey;
        Thread _monitoringThread;

        const int KeyQueryAndNotifyAccess = RegistryHelper.STANDERS_RIGHTS_READ | RegistryHelper.KEY_QUERY_VALUE | RegistryHelper.KEY_NOTIFY;

        public MonitorRegistry(RegistryHive hive, string subtree)
        {
            _hiveToMonitor = RegistryHelper.ConvertDotNetHiveToIntPtr(hive);
            _subTreeToMonitor = subtree;
            // Example: RegistryHive.CurrentUser with "Software\\X" gives
            // "CurrentUser\\Software\\X", and an empty subtree gives "CurrentUser". A null subtree
            // throws at Length.
            _fullPathToMonitor = hive.ToString() + ((_subTreeToMonitor.Length > 0) ? "\\" + _subTreeToMonitor : _subTreeToMonitor);
        }

        public string FullPathToMonitor
        {
            get { return _fullPathToMonitor; }
            set { _fullPathToMonitor = value; }
        }

        public event EventHandler RegistryChanged;
        private void OnRegistryChanged(object sender, EventArgs e)
        {
            // Raised on the watcher thread, with null event args.
            if (RegistryChanged != null)
                RegistryChanged(sender, null);
        }

        public void Stop()
        {
            _terminateMonitoring.Set();
        }

        public void Start()
        {
            _terminateMonitoring.Reset();
            _monitoringThread = new Thread(WatchRegistry);
            _monitoringThread.IsBackground = true;
            _monitoringThread.Start();
        }
        private void WatchRegistry()
        {
            RegistryHelper.RegOpenKeyEx(_hiveToMonitor, _subTreeToMonitor, 0, KeyQueryAndNotifyAccess, out _openedKey);
            RegistryHelper.Filter filter = RegistryHelper.Filter.REG_LEGAL_CHANGE_FILTER;
            AutoResetEvent monitorEvent = new AutoResetEvent(false);
            WaitHandle[] eventArray = new WaitHandle[] { monitorEvent, _terminateMonitoring };
            int index = 0;

            while (!_terminateMonitoring.WaitOne(0, true))
            {
                // Each notification fires once, so it is re-armed on every pass. The first true
                // covers the whole subtree, and the last true makes the call signal monitorEvent
                // instead of blocking.
                RegistryHelper.RegNotifyChangeKeyValue(_openedKey, true, filter, monitorEvent.SafeWaitHandle.DangerousGetHandle(), true);
                if ((index = WaitHandle.WaitAny(eventArray)) >= 0)
                {
                    if (index == 0)
                    {
                        OnRegistryChanged(this, null);

                    }
                    else
                    {
                        RegistryHelper.RegCloseKey(_openedKey);
                        monitorEvent.Close();
                        Thread.CurrentThread.Abort();
                    }
                }
            }
        }

        /// <summary>
        /// obj must be a MonitorRegistry or the cast throws. Equality compares full paths only.
        /// </summary>
        public override bool Equals(object obj)
        {
            MonitorRegistry m = (MonitorRegistry)obj;
            return _fullPathToMonitor.Equals(m.FullPathToMonitor);
        }
    }
    #endregion

}
