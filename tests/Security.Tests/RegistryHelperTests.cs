/*
 * Exercises the registry helper against a scratch key under the current user. It covers hive-name
 * conversions and their exception branches, path existence checks, and snapshot diffs of all
 * values, of named focus values and of subkeys. Each test creates what it needs beneath TestKey,
 * and Dispose deletes the whole tree afterwards, so every test starts without the key.
 * AlterTestKey and SnapShotOf build a snapshot that the tests then change before calling
 * FindAlteredKeys, always after TakeRegistryKeySnapShot. The last test reads a malformed monitor
 * config on a worker task and expects it to end in a FormatException.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using Microsoft.Win32;
using ReUsableCode.RegistryHelpers;
using Xunit;

namespace Security.Tests
{
    public class RegistryHelperTests : IDisposable
    {
        /// <summary>
        /// Relative to HKEY_CURRENT_USER; every registry write in these tests lands beneath it.
        /// </summary>
        internal const string TestKey = @"Software\SecurityTests";

        public void Dispose()
        {
            // The false argument suppresses the exception for a missing key, which covers tests
            // that never create it.
            Registry.CurrentUser.DeleteSubKeyTree(TestKey, false);
        }

        [Fact]
        public void HiveConversions_AndTheirErrorBranch()
        {
            Assert.Equal(RegistryHive.CurrentUser, RegistryHelper.ConvertStringHiveToRegistryHive("HKEY_CURRENT_USER"));
            Assert.Equal(RegistryHive.LocalMachine, RegistryHelper.ConvertStringHiveToRegistryHive(RegistryHelper.RegHives.HKEY_LOCAL_MACHINE.ToString()));
            Assert.Equal("HKCU", RegistryHelper.ConvertStringHiveToShortenedRegistryHive("HKEY_CURRENT_USER"));
            Assert.Same(Registry.Users, RegistryHelper.ConvertRegistryHiveToRegistryKey(RegistryHive.Users));
            // The expected handle is built from a negative int, so IntPtr sign-extends it and the
            // comparison holds on 64-bit as well as 32-bit.
            Assert.Equal(new IntPtr(unchecked((int)0x80000002)), RegistryHelper.ConvertDotNetHiveToIntPtr(RegistryHive.LocalMachine));
            // For this path, the hive is the leading segment and the path is the remainder,
            // without the separating backslash.
            Assert.Equal("HKEY_CURRENT_USER", RegistryHelper.ExtractHiveFromPath(@"HKEY_CURRENT_USER\Software\Run"));
            Assert.Equal(@"Software\Run", RegistryHelper.ExtractPathFromHive(@"HKEY_CURRENT_USER\Software\Run"));

            // Only full hive names convert, so "HKCU" is rejected as an invalid enum argument, as
            // is a hive with no handle mapping such as PerformanceData.
            Assert.Throws<InvalidEnumArgumentException>(() => RegistryHelper.ConvertStringHiveToRegistryHive("HKCU"));
            Assert.Throws<InvalidEnumArgumentException>(() => RegistryHelper.ConvertStringHiveToShortenedRegistryHive("HKCU"));
            Assert.Throws<InvalidEnumArgumentException>(() => RegistryHelper.ConvertDotNetHiveToIntPtr(RegistryHive.PerformanceData));
        }

        [Fact]
        public void DoesRegPathExist_FindsOnlyExistingKeys()
        {
            // Created and closed at once, since only the key's existence matters here.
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

            // MonAllKeys with an empty Keys list is the setup under which all three values are
            // tracked, as the count of three in the next test shows.
            REGISTRYKEYTOMONITOR toMonitor = new REGISTRYKEYTOMONITOR();
            toMonitor.Hive = "HKEY_CURRENT_USER";
            toMonitor.Path = subKey;
            toMonitor.MonAllKeys = true;
            toMonitor.Keys = new ArrayList();
            RegistryKeySnapShot snapShot = new RegistryKeySnapShot(RegistryHive.CurrentUser, subKey, toMonitor);
            snapShot.TakeRegistryKeySnapShot();
            // A diff taken straight after the snapshot must be empty, which proves the baseline
            // matches the key.
            Assert.Empty(snapShot.FindAlteredKeys());

            // Opened writable; a read-only handle would make SetValue and DeleteValue throw.
            key = Registry.CurrentUser.OpenSubKey(subKey, true);
            key.SetValue("Added", "new.exe");
            key.SetValue("Changed", "evil.exe");
            key.DeleteValue("Deleted");
            key.Close();
            return snapShot;
        }

        /// <summary>
        /// Returns the first node with a matching value name, or fails the test with a message
        /// naming the missing value.
        /// </summary>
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
            // Kept is not reported, which leaves one node each for Added, Changed and Deleted.
            Assert.Equal(3, altered.Count);
            RegistryValueNode added = Find(altered, "Added");
            Assert.Equal(RegistryValueNode.RegistryChangeType.NewValueName, added.RegChangeType);
            Assert.Equal("new.exe", added.ToStringData());
            Assert.Equal("HKEY_CURRENT_USER", added.Hive);
            RegistryValueNode changed = Find(altered, "Changed");
            Assert.Equal(RegistryValueNode.RegistryChangeType.NewValueData, changed.RegChangeType);
            // For a data change, Data keeps the snapshot's old value and NewData holds the current
            // one.
            Assert.Equal("old.exe", changed.ToStringData());
            Assert.Equal("evil.exe", changed.ToStringNewData());
            RegistryValueNode deleted = Find(altered, "Deleted");
            Assert.Equal(RegistryValueNode.RegistryChangeType.DeletedValueName, deleted.RegChangeType);
            // A deleted value still reports the kind it had in the snapshot.
            Assert.Equal(RegistryValueKind.String, deleted.DataType);

            // A second diff is empty, because the first one rebased the snapshot on the current
            // state and each change is reported once.
            Assert.Empty(snapShot.FindAlteredKeys());
        }

        /// <summary>
        /// Points the monitor at TestKey, takes the snapshot, then sets FocusKeys from the
        /// monitor's Keys, so callers must fill Keys before calling.
        /// </summary>
        private static RegistryKeySnapShot SnapShotOf(REGISTRYKEYTOMONITOR toMonitor)
        {
            toMonitor.Hive = "HKEY_CURRENT_USER";
            toMonitor.Path = TestKey;
            RegistryKeySnapShot snapShot = new RegistryKeySnapShot(RegistryHive.CurrentUser, TestKey, toMonitor);
            snapShot.TakeRegistryKeySnapShot();
            snapShot.FocusKeys = toMonitor.Keys;
            return snapShot;
        }

        [Fact]
        public void FindAlteredKeys_OfFocusValues_ReportsOneThatAppearsAndOneThatIsDeleted()
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(TestKey);
            key.SetValue("Watched", "watched.exe");
            key.Close();
            REGISTRYKEYTOMONITOR toMonitor = new REGISTRYKEYTOMONITOR();
            // "Later" does not exist at snapshot time; naming it makes its later appearance count
            // as a change.
            toMonitor.Keys = new ArrayList(new string[] { "Watched", "Later" });
            RegistryKeySnapShot snapShot = SnapShotOf(toMonitor);

            key = Registry.CurrentUser.OpenSubKey(TestKey, true);
            key.SetValue("Later", "later.exe");
            key.DeleteValue("Watched");
            key.Close();

            ArrayList altered = snapShot.FindAlteredKeys();
            Assert.Equal(2, altered.Count);
            Assert.Equal(RegistryValueNode.RegistryChangeType.NewValueName, Find(altered, "Later").RegChangeType);
            Assert.Equal("later.exe", Find(altered, "Later").ToStringData());
            Assert.Equal(RegistryValueNode.RegistryChangeType.DeletedValueName, Find(altered, "Watched").RegChangeType);
            // A deleted focus value still carries its last known data.
            Assert.Equal("watched.exe", Find(altered, "Watched").ToStringData());
        }

        [Fact]
        public void FindAlteredKeys_OfSubKeys_NamesTheOneRemoved()
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(TestKey);
            key.CreateSubKey("Kept").Close();
            key.CreateSubKey("Removed").Close();
            key.Close();
            REGISTRYKEYTOMONITOR toMonitor = new REGISTRYKEYTOMONITOR();
            // With MonitorForNewSubKeys set and no focus values, the diff compares subkeys and
            // puts the subkey name in ValueName.
            toMonitor.MonitorForNewSubKeys = true;
            toMonitor.Keys = new ArrayList();
            RegistryKeySnapShot snapShot = SnapShotOf(toMonitor);

            Registry.CurrentUser.DeleteSubKey(TestKey + @"\Removed");

            RegistryValueNode removed = (RegistryValueNode)Assert.Single(snapShot.FindAlteredKeys());
            Assert.Equal("Removed", removed.ValueName, ignoreCase: true); // Mono keeps key names lower-cased
            Assert.Equal(RegistryValueNode.RegistryChangeType.DeletedValueName, removed.RegChangeType);
        }

        [Fact]
        public void FindAlteredKeys_OfARemovedKey_ReportsItsValuesDeleted()
        {
            RegistryKeySnapShot snapShot = AlterTestKey(TestKey);
            // Consuming the three changes rebases the snapshot, leaving Added, Changed and Kept as
            // its values.
            Assert.Equal(3, snapShot.FindAlteredKeys().Count);
            Registry.CurrentUser.DeleteSubKeyTree(TestKey);

            ArrayList altered = snapShot.FindAlteredKeys();
            // Once the key is gone, every value in the rebased baseline is reported deleted;
            // Deleted is absent because it left the baseline in the previous diff.
            Assert.Equal(new[] { "Added", "Changed", "Kept" }, altered.Cast<RegistryValueNode>().Select(n => n.ValueName).OrderBy(n => n).ToArray());
            Assert.All(altered.Cast<RegistryValueNode>(), n => Assert.Equal(RegistryValueNode.RegistryChangeType.DeletedValueName, n.RegChangeType));
        }

        [Fact]
        public void ToStringNewData_OfABinaryValueNotYetChanged_IsEmpty()
        {
            // The node is built by hand and never diffed, so it has no new data.
            RegistryValueNode node = new RegistryValueNode();
            node.DataType = RegistryValueKind.Binary;
            node.Data = new byte[] { 0x41, 0x42 };
            Assert.Equal("AB", node.ToStringData());
            // With no new data, the binary rendering is an empty string rather than an exception.
            Assert.Equal("", node.ToStringNewData());
        }

        [Fact]
        public void GetRegistryKeysToMonitor_OfAnEntryLackingAFlag_EndsWithAnError()
        {
            // GetTempFileName creates the file, which is then overwritten with a single HIVE entry
            // that holds only some of the flag elements.
            string config = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(config, "<REGISTRYKEYSTOMONITOR><HIVE name=\"HKEY_CURRENT_USER\"><PATH>Software</PATH>"
                + "<MONALLKEYS>true</MONALLKEYS><NodeName>n</NodeName><MONITORSUBKEYVALUES>false</MONITORSUBKEYVALUES></HIVE></REGISTRYKEYSTOMONITOR>");
            // Reading on a task bounds the wait to five seconds. A faulted task makes Wait throw
            // an AggregateException, whose inner exception must be the FormatException, while a
            // timeout returns false and fails Assert.Throws.
            System.Threading.Tasks.Task<ArrayList> read = System.Threading.Tasks.Task.Run(() => REGISTRYKEYTOMONITOR.GetRegistryKeysToMonitor(config));
            try
            {
                Assert.Throws<AggregateException>(() => read.Wait(5000));
                Assert.IsType<FormatException>(read.Exception.InnerException);
            }
            finally
            {
                // Deleted in finally so the temp file goes even when an assertion fails.
                System.IO.File.Delete(config);
            }
        }
    }
}
