/*
 * Clears state for a test and puts it back afterwards: TestFiles moves files out of the way, and
 * TestRegistryValues empties a key under the current user. Each one records the prior contents in
 * its constructor and writes them back in Restore, which the test classes call from Dispose.
 */
using System.Collections;
using System.IO;
using Microsoft.Win32;

namespace Security.Tests
{
    // Moves the given files aside for a test, and puts back what was there.
    internal class TestFiles
    {
        /// <summary>
        /// Maps each path to its old bytes, or to null when the file did not exist, so Restore
        /// knows whether to recreate it.
        /// </summary>
        private readonly Hashtable saved = new Hashtable();

        public TestFiles(params string[] files)
        {
            foreach (string file in files)
            {
                saved[file] = File.Exists(file) ? File.ReadAllBytes(file) : null;
                // File.Delete does nothing for a missing file, so absent paths need no check.
                File.Delete(file);
            }
        }

        public void Restore()
        {
            foreach (DictionaryEntry entry in saved)
            {
                // Deleting first removes anything the test created, even for a path that
                // originally had no file.
                File.Delete((string)entry.Key);
                if (entry.Value != null)
                    File.WriteAllBytes((string)entry.Key, (byte[])entry.Value);
            }
        }
    }

    // Empties a key of the current user's registry for a test, and puts back the values it held.
    internal class TestRegistryValues
    {
        private readonly string subKey;
        /// <summary>
        /// Maps each value name to a pair of data and kind, so Restore writes each value back with
        /// its original type.
        /// </summary>
        private readonly Hashtable saved = new Hashtable();

        public TestRegistryValues(string subKey)
        {
            this.subKey = subKey;
            // CreateSubKey opens the key writable and creates it if it is missing.
            RegistryKey key = Registry.CurrentUser.CreateSubKey(subKey);
            foreach (string name in key.GetValueNames())
            {
                saved[name] = new object[] { key.GetValue(name), key.GetValueKind(name) };
                key.DeleteValue(name);
            }
            key.Close();
        }

        public void Restore()
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(subKey);
            // Clears whatever the test left before the saved values are written back.
            foreach (string name in key.GetValueNames())
                key.DeleteValue(name);
            foreach (DictionaryEntry entry in saved)
                key.SetValue((string)entry.Key, ((object[])entry.Value)[0], (RegistryValueKind)((object[])entry.Value)[1]);
            key.Close();
        }
    }
}
