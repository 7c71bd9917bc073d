using System;
using System.Collections;
using System.ComponentModel;
using Microsoft.Win32;
using ReUsableCode.RegistryHelpers;
using Xunit;

namespace Security.Tests
{
    public class RegistryHelperTests : IDisposable
    {
        internal const string TestKey = @"Software\SecurityTests";

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(TestKey, false);
        }

        [Fact]
        public void HiveConversions_AndTheirErrorBranch()
        {
            Assert.Equal(RegistryHive.CurrentUser, RegistryHelper.ConvertStringHiveToRegistryHive("HKEY_CURRENT_USER"));
            Assert.Equal(RegistryHive.LocalMachine, RegistryHelper.ConvertStringHiveToRegistryHive(RegistryHelper.RegHives.HKEY_LOCAL_MACHINE.ToString()));
            Assert.Equal("HKCU", RegistryHelper.ConvertStringHiveToShortenedRegistryHive("HKEY_CURRENT_USER"));
            Assert.Same(Registry.Users, RegistryHelper.ConvertRegistryHiveToRegistryKey(RegistryHive.Users));
            Assert.Equal(new IntPtr(unchecked((int)0x80000002)), RegistryHelper.ConvertDotNetHiveToIntPtr(RegistryHive.LocalMachine));
            Assert.Equal("HKEY_CURRENT_USER", RegistryHelper.ExtractHiveFromPath(@"HKEY_CURRENT_USER\Software\Run"));
            Assert.Equal(@"Software\Run", RegistryHelper.ExtractPathFromHive(@"HKEY_CURRENT_USER\Software\Run"));

            Assert.Throws<InvalidEnumArgumentException>(() => RegistryHelper.ConvertStringHiveToRegistryHive("HKCU"));
            Assert.Throws<InvalidEnumArgumentException>(() => RegistryHelper.ConvertStringHiveToShortenedRegistryHive("HKCU"));
            Assert.Throws<InvalidEnumArgumentException>(() => RegistryHelper.ConvertDotNetHiveToIntPtr(RegistryHive.PerformanceData));
        }

        [Fact]
        public void DoesRegPathExist_FindsOnlyExistingKeys()
        {
            Registry.CurrentUser.CreateSubKey(TestKey).Close();
            Assert.True(RegistryHelper.DoesRegPathExist("HKEY_CURRENT_USER", TestKey));
            Assert.False(RegistryHelper.DoesRegPathExist("HKEY_CURRENT_USER", TestKey + @"\Missing"));
        }

        // Snapshots a key holding Kept, Changed and Deleted, then adds Added, changes Changed and deletes Deleted.
        internal static RegistryKeySnapShot AlterTestKey(string subKey)
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(subKey);
            key.SetValue("Kept", "kept.exe");
            key.SetValue("Changed", "old.exe");
            key.SetValue("Deleted", "gone.exe");
            key.Close();

            REGISTRYKEYTOMONITOR toMonitor = new REGISTRYKEYTOMONITOR();
            toMonitor.Hive = "HKEY_CURRENT_USER";
            toMonitor.Path = subKey;
            toMonitor.MonAllKeys = true;
            toMonitor.Keys = new ArrayList();
            RegistryKeySnapShot snapShot = new RegistryKeySnapShot(RegistryHive.CurrentUser, subKey, toMonitor);
            snapShot.TakeRegistryKeySnapShot();
            Assert.Empty(snapShot.FindAlteredKeys());

            key = Registry.CurrentUser.OpenSubKey(subKey, true);
            key.SetValue("Added", "new.exe");
            key.SetValue("Changed", "evil.exe");
            key.DeleteValue("Deleted");
            key.Close();
            return snapShot;
        }

        internal static RegistryValueNode Find(ArrayList nodes, string valueName)
        {
            foreach (RegistryValueNode node in nodes)
                if (node.ValueName == valueName)
                    return node;
            throw new Xunit.Sdk.XunitException("no change for " + valueName);
        }

        [Fact]
        public void FindAlteredKeys_FindsAddedChangedAndDeletedValues()
        {
            RegistryKeySnapShot snapShot = AlterTestKey(TestKey);

            ArrayList altered = snapShot.FindAlteredKeys();
            Assert.Equal(3, altered.Count);
            RegistryValueNode added = Find(altered, "Added");
            Assert.Equal(RegistryValueNode.RegistryChangeType.NewValueName, added.RegChangeType);
            Assert.Equal("new.exe", added.ToStringData());
            Assert.Equal("HKEY_CURRENT_USER", added.Hive);
            RegistryValueNode changed = Find(altered, "Changed");
            Assert.Equal(RegistryValueNode.RegistryChangeType.NewValueData, changed.RegChangeType);
            Assert.Equal("old.exe", changed.ToStringData());
            Assert.Equal("evil.exe", changed.ToStringNewData());
            RegistryValueNode deleted = Find(altered, "Deleted");
            Assert.Equal(RegistryValueNode.RegistryChangeType.DeletedValueName, deleted.RegChangeType);
            Assert.Equal(RegistryValueKind.String, deleted.DataType);

            Assert.Empty(snapShot.FindAlteredKeys());
        }
    }
}
