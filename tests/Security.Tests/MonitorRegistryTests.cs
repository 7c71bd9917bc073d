/*
 * Checks that MonitorRegistry raises RegistryChanged, with itself as the sender, when another
 * process writes a value under a current-user key, and that it stays quiet after Stop. Dispose
 * deletes the whole shared test tree from RegistryHelperTests.
 */
using System;
using System.Threading;
using Microsoft.Win32;
using ReUsableCode.RegistryHelpers;
using Xunit;

namespace Security.Tests
{
    public class MonitorRegistryTests : IDisposable
    {
        private const string TestKey = RegistryHelperTests.TestKey + @"\Monitored";

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(RegistryHelperTests.TestKey, false);
        }

        [Fact]
        public void RegistryChanged_RaisedWhenAnotherProcessWrites_AndNotAfterStop()
        {
            // The key is created first so the monitor has an existing key to watch.
            Registry.CurrentUser.CreateSubKey(TestKey).Close();
            ManualResetEvent changed = new ManualResetEvent(false);
            object sender = null;
            MonitorRegistry mr = new MonitorRegistry(RegistryHive.CurrentUser, TestKey);
            mr.RegistryChanged += delegate(object s, EventArgs e) { sender = s; changed.Set(); };
            mr.Start();
            // The pause gives the monitor time to begin watching before the other process writes.
            Thread.Sleep(1000);

            FormTestHelpers.WriteRegistryFromAnotherProcess(TestKey, "key.SetValue(\"Intruder\", \"intruder.exe\");");
            Assert.True(changed.WaitOne(10000));
            Assert.Same(mr, sender);
            // FullPathToMonitor is the hive name, a backslash, and the sub key.
            Assert.Equal(@"CurrentUser\" + TestKey, mr.FullPathToMonitor);

            mr.Stop();
            Thread.Sleep(1000);
            changed.Reset();
            FormTestHelpers.WriteRegistryFromAnotherProcess(TestKey, "key.DeleteValue(\"Intruder\");");
            // After Stop, three seconds with no signal counts as no event for the deletion.
            Assert.False(changed.WaitOne(3000));
        }
    }
}
