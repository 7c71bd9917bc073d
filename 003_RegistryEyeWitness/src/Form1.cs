/*
 * Runs a Windows Forms window that lists and edits the programs the registry starts at logon, and
 * watches configured registry keys for changes. The keys to watch and list come from m.xml through
 * REGISTRYKEYTOMONITOR. StartMonitoring pairs each key with a MonitorRegistry and a
 * RegistryKeySnapShot. Change events are passed to the UI thread, where each altered value opens a
 * ChangeDetails window unless IgnoreKeys holds a matching entry. The list view shows one row per
 * startup value, and its context menu adds, removes and reloads entries using the hive, path,
 * group and value name stored in the row tags. Load checks a license or trial before IniGui reads
 * the change archive and per-group key counts, and closing writes both back only if that load
 * finished.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using ReUsableCode;
using ReUsableCode.LicenseGeneratorHelper;
using ReUsableCode.ProductsHelper;
using ReUsableCode.RegistryHelpers;
using ReUsableCode.TrialWareHelper;
using ReUsableCode.UI;

namespace RegistryEyeWitness
{
    /// <summary>
    /// Monitoring state lives in instance lists, while the archive log and the ignore list are
    /// static. Every Form1 and any other class using the properties share those two lists.
    /// </summary>
    public class Form1 : Form
    {
        /// <summary>
        /// Holds the change records that IniGui loads from RegChangeArchive.txt and that are
        /// written back on close. Being static, every reader of ArchiveLog, such as the log viewer,
        /// sees the same list.
        /// </summary>
        private static System.Collections.ArrayList alArchiveLog = new System.Collections.ArrayList();

        public static System.Collections.ArrayList ArchiveLog
        {
            get { return Form1.alArchiveLog; }
            set { Form1.alArchiveLog = value; }
        }

        /// <summary>
        /// An entry that matches a detected change suppresses that change's window once.
        /// UpdateFunctionWithChanges then removes the entry, so the next identical change is shown
        /// again.
        /// </summary>
        private static System.Collections.ArrayList ignoreKeys = new System.Collections.ArrayList();

        public static System.Collections.ArrayList IgnoreKeys
        {
            get { return Form1.ignoreKeys; }
            set { Form1.ignoreKeys = value; }
        }

       /// <summary>
       /// SetUpMonitor fills this list in step with registrySnapShots, and StopMonitoring empties
       /// both. Each monitor here has a snapshot created alongside it.
       /// </summary>
       private System.Collections.ArrayList registryMonitors = new System.Collections.ArrayList();
       private System.Collections.ArrayList registrySnapShots = new System.Collections.ArrayList();

       /// <summary>
       /// Built from the working directory at the moment the form is constructed, so a later
       /// directory change does not move the file. The file holds one group, a tab and a count per
       /// line.
       /// </summary>
       private string fileKeyCount = Environment.CurrentDirectory + @"\" + "KeyCount.txt";

       /// <summary>
       /// IniGui reads this file into alArchiveLog, and it is rewritten on close through
       /// RegistryChangeLog.
       /// </summary>
       private string regChangeArchivePath = Environment.CurrentDirectory + @"\" + "RegChangeArchive.txt";

       /// <summary>
       /// Collects the loop counters that Thread1Update and Thread2Update append while holding
       /// lock1.
       /// </summary>
       private System.Collections.ArrayList threadTesting = new System.Collections.ArrayList();
	   private object lock1 = new object();
       /// <summary>
       /// Held for the whole of UpdateFunctionWithChanges. That method runs on the UI thread, and a
       /// lock does not block the thread that already holds it.
       /// </summary>
       private Object lockUpdate= new Object();
       private NotifyIcon notifyIcon1 = new NotifyIcon();

       /// <summary>
       /// REGISTRYKEYTOMONITOR.GetRegistryKeysToMonitor reads this configuration afresh on every
       /// call: StartMonitoring, each list load, an empty key-count file and button11. Edits to the
       /// file therefore take effect on the next such call.
       /// </summary>
       private string fullPath = System.IO.Directory.GetCurrentDirectory() + @"\" +
                                    "m.xml";

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The monitor is started before the snapshot is taken, and that snapshot is the baseline
        /// FindAlteredKeys later compares against. FocusKeys is assigned only after the baseline
        /// capture has run.
        /// </summary>
        private void SetUpMonitor(REGISTRYKEYTOMONITOR regKeyToMonitor)
        {
            MonitorRegistry mr;
            // The hive arrives as a string from the configuration; it is converted once and reused
            // for both the monitor and the snapshot.
            RegistryHive hive =
                     RegistryHelper.ConvertStringHiveToRegistryHive(regKeyToMonitor.Hive);
            mr = new MonitorRegistry(hive,
                regKeyToMonitor.Path);
            mr.RegistryChanged += new EventHandler(mr_RegistryChanged);
            mr.Start();
            RegistryKeySnapShot regKeySnapShot =
                new RegistryKeySnapShot(hive, regKeyToMonitor.Path
                    , regKeyToMonitor);
            regKeySnapShot.TakeRegistryKeySnapShot();
            registrySnapShots.Add(regKeySnapShot);
            regKeySnapShot.FocusKeys = regKeyToMonitor.Keys;

            registryMonitors.Add(mr);
        }

        /// <summary>
        /// Each monitor is stopped before the lists are cleared, so no started monitor loses its
        /// only reference while running. The snapshots are discarded, so a later StartMonitoring
        /// takes fresh baselines.
        /// </summary>
        private void StopMonitoring()
        {
            for (int i = 0; i < registryMonitors.Count; i++)
            {
                MonitorRegistry mr = (MonitorRegistry)registryMonitors[i];
                mr.Stop();
            }
            registryMonitors.Clear();
            registrySnapShots.Clear();

            lblMonitorCount.Text = "0 points being monitored.";
        }

        /// <summary>
        /// Expands each configured entry into monitoring points. An entry with MonitorSubKeyValues
        /// set gets one cloned entry per direct subkey, with the subkey name appended to its path,
        /// and the entry itself is monitored as well. Example: a path with subkeys A, B and C
        /// yields Path\A, Path\B, Path\C and Path, so the label reports 4 points. Subkeys are
        /// expanded one level deep only.
        /// </summary>
        private void StartMonitoring()
        {
            string[] subKeyNames;

            int iCount = 0;

            System.Collections.ArrayList alRegistryKeyToMonitors =
                REGISTRYKEYTOMONITOR.GetRegistryKeysToMonitor(fullPath);

            foreach (REGISTRYKEYTOMONITOR regKeyToMonitor in alRegistryKeyToMonitors)
            {
                if (regKeyToMonitor.MonitorSubKeyValues == true)
                {
                    RegistryKey regKey =
                 RegistryHelper.ConvertRegistryHiveToRegistryKey(
                     RegistryHelper.ConvertStringHiveToRegistryHive(regKeyToMonitor.Hive));

                    try
                    {
                        // OpenSubKey returns null when the path is missing. In that case no subkey
                        // points are added, but the entry itself is still set up below.
                        regKey = regKey.OpenSubKey(regKeyToMonitor.Path);
                        if (regKey != null)
                        {
                            subKeyNames = regKey.GetSubKeyNames();

                            // The loop bound is SubKeyCount, read again from the open key, while
                            // the names come from the array captured just before.
                            for (int ikeyCount = 0; ikeyCount < regKey.SubKeyCount; ikeyCount++)
                            {
                                string value = subKeyNames[ikeyCount];
                                // The entry is cloned so that changing Path affects only the copy.
                                // The configured entry keeps its original path for its own
                                // SetUpMonitor call further down.
                                REGISTRYKEYTOMONITOR regToMonitor = regKeyToMonitor.Clone();
                                regToMonitor.Path = regToMonitor.Path + @"\" + value;
                                SetUpMonitor(regToMonitor);
                                iCount++;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // An error while enumerating subkeys is shown in a message box, and the
                        // method carries on, so the parent entry is still monitored.
                        MessageBox.Show(e.Message);
                    }
                    finally
                    {
                        // If OpenSubKey returned null there is nothing to close. If it threw,
                        // regKey still refers to the hive root key, and that key is closed.
                        if (regKey != null)
                        {
                            regKey.Close();
                        }
                       
                    }
                }

                SetUpMonitor(regKeyToMonitor);
               iCount++;
            }

            // iCount includes both the expanded subkey points and the configured entries
            // themselves. StopMonitoring later resets the label to zero.
            lblMonitorCount.Text = iCount.ToString() + " Points being monitored.";

        }

        private void button1_Click(object sender, EventArgs e)
        {
            StartMonitoring();
        }

        /// <summary>
        /// The handler acts only when the event arrives on a thread other than the UI thread. It
        /// then posts UpdateFunctionWithChanges with the original sender and arguments through
        /// BeginInvoke and returns at once. When InvokeRequired is false, the event produces no
        /// update.
        /// </summary>
        void mr_RegistryChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {

                EventHandler mychange =
                        new EventHandler(UpdateFunctionWithChanges);
                object[] a = new object[2];
                a[0] = sender;
                a[1] = e;
                
               this.BeginInvoke(mychange,a);
            }
        }

        /// <summary>
        /// Runs on the UI thread. It finds the snapshot for the sending monitor and asks it for the
        /// values altered since its baseline. Each change that passes the filter below opens a
        /// ChangeDetails window; a change matched in IgnoreKeys consumes that ignore entry instead.
        /// </summary>
        private void UpdateFunctionWithChanges(object sender, EventArgs e)
        {
            lock (lockUpdate)
            {
                bool bIgnoreKeyChange;

                MonitorRegistry mr = (MonitorRegistry) sender;

                // The snapshot is looked up by the monitor's full path rather than by list
                // position, although both lists are filled in the same order.
                int iIndex = registrySnapShots.IndexOf(mr.FullPathToMonitor);

                RegistryKeySnapShot rks = (RegistryKeySnapShot) registrySnapShots[iIndex];

                System.Collections.ArrayList alAlteredKeys = rks.FindAlteredKeys();
                bIgnoreKeyChange = false;

                int iIgnoreIndex = -1;

                // Each altered value is judged on its own, so a single event can open several
                // windows.
                for (int x = 0; x < alAlteredKeys.Count; x++)
                {
                    RegistryValueNode regChange = (RegistryValueNode) alAlteredKeys[x];

                    bIgnoreKeyChange = RegistryValueNode.HasValueName(IgnoreKeys, regChange);

                    if (ignoreKeys.Count > 0)
                    {
                        iIgnoreIndex = RegistryValueNode.FindValueNameIndex(IgnoreKeys, regChange);
                    }
                    if (!bIgnoreKeyChange)
                    {
                        bool bDisplayMessageBox = false;

                        // Filter rules: a new value name is shown only when its data text is
                        // non-empty, a deleted value name always, and changed data only when the
                        // new data is non-empty. Any other change type opens nothing.
                        if (regChange.RegChangeType == RegistryValueNode.RegistryChangeType.NewValueName)
                        {
                            if (!regChange.ToStringData().Equals(string.Empty))
                            {
                                bDisplayMessageBox = true;
                            }
                        }

                        if (regChange.RegChangeType == RegistryValueNode.RegistryChangeType.DeletedValueName)
                        {
                            bDisplayMessageBox = true;
                        }

                        if (regChange.RegChangeType == RegistryValueNode.RegistryChangeType.NewValueData)
                        {
                            if (!regChange.NewData.Equals(string.Empty))
                            {
                                bDisplayMessageBox = true;
                            }
                        }

                        if (bDisplayMessageBox)
                        {
                            // Show is modeless, so the handler does not wait for the user, and
                            // several change windows can be open at once.
                            ChangeDetails cd = new ChangeDetails(regChange);
                            cd.Show();
                        }
                    }
                    else
                    {
                        // Removal uses the index that FindValueNameIndex found in this same
                        // iteration.
                        IgnoreKeys.RemoveAt(iIgnoreIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Test handler that reads the stored kind of the value named APV under the current user's
        /// Run key and shows it in a message box.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            bool temp = Convert.ToBoolean("1");

            RegistryKey ki = Registry.CurrentUser;
          String s =   RegistryHelper.GetRootKeyAsStringFromFullPath(ki.Name);

          ki = ki.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run");


          string ss = RegistryHelper.GetRootKeyAsStringFromFullPath(ki.Name);
          RegistryValueKind rks = ki.GetValueKind("APV");
            MessageBox.Show(rks.ToString());
          ki.Close();
        }

        private void button3_Click(object sender, EventArgs e)
        {


          
        }

        private void button4_Click(object sender, EventArgs e)
        {

        }

        private void button5_Click(object sender, EventArgs e)
        {
            registryMonitors.Contains("a");
        }

        private void button6_Click(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Starts two threads that each only post a ten-iteration loop back to the UI thread. Both
        /// loops therefore run on the UI thread, one after the other in whichever order the posts
        /// arrive, not interleaved. With one-second sleeps, the window stays busy for about twenty
        /// seconds.
        /// </summary>
        private void button7_Click(object sender, EventArgs e)
        {
          
            System.Threading.Thread t1;

            System.Threading.Thread t2;

            t1 = new System.Threading.Thread(new System.Threading.ThreadStart(Thread1));
            t1.Start();

            t2 = new System.Threading.Thread(new System.Threading.ThreadStart(Thread2));
            t2.Start();
        }

        /// <summary>
        /// The two-element array supplies null sender and null arguments, which Thread2Update does
        /// not read.
        /// </summary>
        public void Thread2()
        {
            EventHandler mychange = new EventHandler(Thread2Update);
            object[] a = new object[2];

            this.BeginInvoke(mychange, a);
            
        }


        public void Thread2Update(object sender,EventArgs e)
        {
            // textBox1.Update repaints the box immediately, so each line appears even though the
            // sleep holds the UI thread.
            for (int i = 0; i < 10; i++)
            {
                // Both loops take lock1 on the same UI thread. Since the loops never run at the
                // same time, the lock does not make them alternate.
                lock (lock1)
                {
                    threadTesting.Add(i);
                    textBox1.Text = textBox1.Text + "Thread 2 at iteration " + i.ToString() + Environment.NewLine;
                    textBox1.Update();
                }
                System.Threading.Thread.Sleep(1000);
            }
        }

        public void Thread1Update(object sender, EventArgs e)
        {
            for (int i = 0; i < 10; i++)
            {
                lock (lock1)
                {
                    threadTesting.Add(i);
                    textBox1.Text = textBox1.Text + "Thread 1 at iteration " + i.ToString() + Environment.NewLine;
                    textBox1.Update();
                }
                System.Threading.Thread.Sleep(1000);
            }
        }


        public void Thread1()
        {
            EventHandler mychange = new EventHandler(Thread1Update);
            object[] a = new object[2];

            this.BeginInvoke(mychange, a);
        }

        private void button8_Click(object sender, EventArgs e)
        {
        }

        #region Balloon Tip

        /// <summary>
        /// Prepares notifyIcon1's balloon title, text and icon without showing the balloon.
        /// </summary>
        private void SetBalloonTip()
        {
            notifyIcon1.Icon = SystemIcons.Exclamation;
            notifyIcon1.BalloonTipTitle = "Balloon Tip Title";
            notifyIcon1.BalloonTipText = "Balloon Tip Text.";
            notifyIcon1.BalloonTipIcon = ToolTipIcon.Error;
            this.Click += new EventHandler(button8_Click);
        }

        #endregion

        private void button9_Click(object sender, EventArgs e)
        {
            Environment.GetFolderPath(Environment.SpecialFolder.Startup);
        }

        /// <summary>
        /// Shell32 ExtractIcon returns a handle to the icon at the given index inside an
        /// executable, DLL or icon file, or zero when the file holds no icons.
        /// </summary>
        [DllImport("Shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr ExtractIcon(IntPtr instance, string fileName, uint index);

        /// <summary>
        /// Shows the first icon of a fixed file in pictureBox1 when one is found.
        /// </summary>
        private void button10_Click(object sender, EventArgs e)
        {
            IntPtr i = ExtractIcon(IntPtr.Zero, @"C:\Documents and Settings\JDoe\My Documents\temp\5100_enu_win2k_xp.exe",0);

            if (IntPtr.Zero != i)
            {
                Icon ic = Icon.FromHandle(i);
                pictureBox1.BackgroundImage = ic.ToBitmap();
            }
        }

        private void tvReg_Click(object sender, EventArgs e)
        {
            TreeView tvSender = (TreeView) sender;
        }

        /// <summary>
        /// Pulls the first .exe or .dll path out of a startup command line. The pattern has two
        /// alternatives: a bare name with no drive or backslash, and a drive-letter path. A bare
        /// name is resolved against the system folder. Example: for "C:\Tools\app.exe /min" the
        /// first alternative cannot match at the start because the colon is excluded, so the second
        /// yields C:\Tools\app.exe, returned unchanged. For "app.exe /min" the result is app.exe,
        /// returned as the system folder plus \app.exe. With no match the result is string.Empty.
        /// </summary>
        public static string GetFilePathFromStartUpCommand(string command)
        {
            string pat = @"([^/:*?""<>|\\]*(.exe{1}|.dll{1}))|(([A-Z]|[a-z]):\\[^/:*?""<>|]*(.exe{1}|(.dll){1}))";

            Regex r = new Regex(pat, RegexOptions.IgnoreCase);

            MatchCollection matchCol = r.Matches(command);
            if (matchCol.Count > 0)
            {
                string match = matchCol[0].Value;
                if (!match.Contains(":"))
                {
                    string systemDir = Environment.GetFolderPath(Environment.SpecialFolder.System);
                    match = systemDir + @"\" + match;
                }
                return match;
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds the same rows as PopulateLvWithKeysHelper; the column and tag layout is described
        /// there.
        /// </summary>
        private int PopulateLvWithKeysHelper2(string regPath,string inHive)
        {
            System.Collections.ArrayList alStartUpTargets = new System.Collections.ArrayList();
            RegistryHive hive;
            RegistryKey regKey;

            string[] subKeyNames = null;
            object regKeyData;
            ListViewItem lvItem = null;
            ListViewItem.ListViewSubItem subItem = null;
            string strVal = string.Empty;
            string strVal2 = string.Empty;
            System.Diagnostics.FileVersionInfo fvInfo = null;

            System.Collections.ArrayList alRegistryKeyToMonitors =
                    REGISTRYKEYTOMONITOR.GetRegistryKeysToMonitor(fullPath);

            for (int iMonitor = 0; iMonitor < alRegistryKeyToMonitors.Count; iMonitor++)
            {
                REGISTRYKEYTOMONITOR regKeyToMonitor = (REGISTRYKEYTOMONITOR)alRegistryKeyToMonitors[iMonitor];

                if (regKeyToMonitor.Path.ToLower().Equals(regPath.ToLower()) &&
                    regKeyToMonitor.Hive.ToLower().Equals(inHive.ToLower()))
                {
                    hive = RegistryHelper.ConvertStringHiveToRegistryHive(regKeyToMonitor.Hive);
                    regKey = RegistryHelper.ConvertRegistryHiveToRegistryKey(hive);
                    regKey = regKey.OpenSubKey(regKeyToMonitor.Path);
                }
                else
                {
                    continue;
                }

            if (regKey != null)
            {
                subKeyNames = regKey.GetValueNames();


                for (int i = 0; i < subKeyNames.Length; i++)
                {
                    lvItem = new ListViewItem(subKeyNames[i]);
                    lvItem.Tag = regKeyToMonitor.Hive;
                    regKeyData = regKey.GetValue(subKeyNames[i]);
                    strVal = GetFilePathFromStartUpCommand(regKeyData.ToString());
                    Icon ic = ReUsableCode.MyShell32Helpers.Shell32Helpers.ExtractICon(strVal);

                    if (ic == null)
                    {
                        lvItem.ImageIndex = 0;
                    }
                    else
                    {
                        imgLSmall.Images.Add(ic);
                        lvItem.ImageIndex = imgLSmall.Images.Count - 1;
                    }

                    strVal2 = string.Empty;
                    fvInfo = null;

                    if (System.IO.File.Exists(strVal))
                    {
                        fvInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(strVal);
                        strVal2 = fvInfo.FileDescription;
                    }

                    subItem = new ListViewItem.ListViewSubItem(lvItem,
                        fvInfo == null ? string.Empty : fvInfo.FileDescription);

                    lvItem.SubItems.Add(subItem);

                    subItem = new ListViewItem.ListViewSubItem(lvItem,regKeyData.ToString());
                    subItem.Tag = regKeyToMonitor.Path;
                    lvItem.SubItems.Add(subItem);

                    subItem = new ListViewItem.ListViewSubItem(lvItem,
                        fvInfo == null ? string.Empty : fvInfo.CompanyName);
                    subItem.Tag = regKeyToMonitor.Group;
                    lvItem.SubItems.Add(subItem);

                    subItem = new ListViewItem.ListViewSubItem(lvItem,
                        fvInfo == null ? string.Empty : fvInfo.CompanyName);
                    subItem.Tag = subKeyNames[i];
                    lvItem.SubItems.Add(subItem);
                    lvMain.Items.Add(lvItem);
                }

                
            }
            }
            if (subKeyNames != null)
            {
                return subKeyNames.Length;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Adds one list row per value name under every configured entry whose path and hive equal
        /// the arguments, compared case-insensitively. The context-menu handlers read back this row
        /// layout: the item Tag holds the hive string, SubItems[1] the file description,
        /// SubItems[2] the raw value data with the key path as Tag, SubItems[3] the company name
        /// with the entry's group as Tag, and SubItems[4] the company name again with the value
        /// name as Tag. Changing this order breaks Add, Refresh, Delete and the details dialog.
        /// </summary>
        private int PopulateLvWithKeysHelper(string regPath,string inHive)
        {
            System.Collections.ArrayList alStartUpTargets = new System.Collections.ArrayList();
            RegistryHive hive;
            RegistryKey regKey;

            string[] subKeyNames = null;
            object regKeyData;
            ListViewItem lvItem = null;
            ListViewItem.ListViewSubItem subItem = null;
            string strVal = string.Empty;
            string strVal2 = string.Empty;
            System.Diagnostics.FileVersionInfo fvInfo = null;

            System.Collections.ArrayList alRegistryKeyToMonitors =
                    REGISTRYKEYTOMONITOR.GetRegistryKeysToMonitor(fullPath);

            for (int iMonitor = 0; iMonitor < alRegistryKeyToMonitors.Count; iMonitor++)
            {
                REGISTRYKEYTOMONITOR regKeyToMonitor = (REGISTRYKEYTOMONITOR)alRegistryKeyToMonitors[iMonitor];

                // Both sides are lowered, so configuration paths and hive names match the
                // requested ones regardless of letter case.
                if (regKeyToMonitor.Path.ToLower().Equals(regPath.ToLower()) &&
                    regKeyToMonitor.Hive.ToLower().Equals(inHive.ToLower()))
                {
                    hive = RegistryHelper.ConvertStringHiveToRegistryHive(regKeyToMonitor.Hive);
                    regKey = RegistryHelper.ConvertRegistryHiveToRegistryKey(hive);
                    // A missing key yields null, and the entry adds no rows. subKeyNames then
                    // keeps whatever an earlier match left in it.
                    regKey = regKey.OpenSubKey(regKeyToMonitor.Path);
                }
                else
                {
                    continue;
                }

                if (regKey != null)
                {
                    // These are value names, one per startup entry; the key's default value, when
                    // it has data, appears as an empty name.
                    subKeyNames = regKey.GetValueNames();


                    for (int i = 0; i < subKeyNames.Length; i++)
                    {
                        lvItem = new ListViewItem(subKeyNames[i]);
                        lvItem.Tag = regKeyToMonitor.Hive;
                        regKeyData = regKey.GetValue(subKeyNames[i]);
                        // The data is turned into text and scanned for an executable path, which
                        // drives both the icon and the version lookup. File.Exists is false for an
                        // empty result, so no version information is read in that case.
                        strVal = GetFilePathFromStartUpCommand(regKeyData.ToString());
                        Icon ic = ReUsableCode.MyShell32Helpers.Shell32Helpers.ExtractICon(strVal);

                        if (ic == null)
                        {
                            lvItem.ImageIndex = 0;
                        }
                        else
                        {
                            imgLSmall.Images.Add(ic);
                            lvItem.ImageIndex = imgLSmall.Images.Count - 1;
                        }

                        strVal2 = string.Empty;
                        fvInfo = null;

                        if (System.IO.File.Exists(strVal))
                        {
                            fvInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(strVal);
                            strVal2 = fvInfo.FileDescription;
                        }

                        subItem = new ListViewItem.ListViewSubItem(lvItem,
                            fvInfo == null ? string.Empty : fvInfo.FileDescription);

                        lvItem.SubItems.Add(subItem);

                        subItem = new ListViewItem.ListViewSubItem(lvItem, regKeyData.ToString());
                        subItem.Tag = regKeyToMonitor.Path;
                        lvItem.SubItems.Add(subItem);

                        subItem = new ListViewItem.ListViewSubItem(lvItem,
                            fvInfo == null ? string.Empty : fvInfo.CompanyName);
                        subItem.Tag = regKeyToMonitor.Group;
                        lvItem.SubItems.Add(subItem);

                        subItem = new ListViewItem.ListViewSubItem(lvItem,
                            fvInfo == null ? string.Empty : fvInfo.CompanyName);
                        subItem.Tag = subKeyNames[i];
                        lvItem.SubItems.Add(subItem);
                        lvMain.Items.Add(lvItem);
                    }
                    // The key is closed only after the loop, since GetValue is called for every
                    // value inside it.
                    regKey.Close();

                }
            }
            // Returns the value count of the last key that was opened, not a total over all
            // matches. When no matching key could be opened, it returns 0.
            if (subKeyNames != null)
            {
                return subKeyNames.Length;
            }
            else
            {
                return 0;
            }
        }


        /// <summary>
        /// Maps a group name to its registry path. Only nHKLMRunEveryTime is known; any other group
        /// gives string.Empty.
        /// </summary>
        private string StartUpGroupToRegPath(string group)
        {
            switch (group)
            {
                case "nHKLMRunEveryTime":
                    return @"Software\Microsoft\Windows\CurrentVersion\Run";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Compares the count just loaded for a group with the count remembered for it, writes the
        /// difference to the status label, and stores the new count. Example: a stored 5 and a
        /// current 7 report an increase of 2. A group never seen before counts as 0, so its first
        /// load reports an increase by the full count. htKeyCount must already exist;
        /// DeSerializeKeyCount creates it during load.
        /// </summary>
        private void UpdateStatusWithKeyCount(string group,int curKeyCount)
        {
            int oldKeyCount = htKeyCount[group] == null ? 0 : (int)htKeyCount[group];

            System.Text.StringBuilder message = new System.Text.StringBuilder();

            message.Append("Current Start Key Count: " + curKeyCount.ToString() + " Previous Key Count: " +
                           oldKeyCount.ToString());

            if (curKeyCount > oldKeyCount)
            {
                message.Append("The Start Up Keys have increased by: " + (curKeyCount - oldKeyCount).ToString());
            }
            else if (curKeyCount < oldKeyCount)
            {
                message.Append("The Start Up Keys have decreased by " + (oldKeyCount - curKeyCount).ToString());
            }

            tsslMsg.Text = message.ToString();
            htKeyCount[group] = curKeyCount;
        }

        /// <summary>
        /// Dispatches on a tree node name, or on a group name taken from a row tag, to load the
        /// matching hive and path. Only the four single-key Run and RunOnce cases update the status
        /// count. AllKeys and nAllUsers clear the list and load several keys without counting. The
        /// service cases neither clear nor count, so they add to what is already shown.
        /// OperationType matters only for nHKCURunEveryTime, where any value other than PopulateLv
        /// opens the key through User32Helpers.OpenKey. Unknown names do nothing.
        /// </summary>
        private void PopulateLvWithKeys(string nodeName,OperationType type)
        {
            switch (nodeName)
            {
                case "AllKeys":
                    lvMain.Items.Clear();

                    PopulateLvWithKeysHelper(RegistryHelper.REGPATH_RUN, RegistryHelper.RegHives.HKEY_CURRENT_USER.ToString());
                    PopulateLvWithKeysHelper(RegistryHelper.REGPATH_RUNONCE, RegistryHelper.RegHives.HKEY_CURRENT_USER.ToString());
                    PopulateLvWithKeysHelper(RegistryHelper.REGPATH_RUNSERVICES, RegistryHelper.RegHives.HKEY_CURRENT_USER.ToString());
                    PopulateLvWithKeysHelper(RegistryHelper.REGPATH_RUNSERVICESONCE, RegistryHelper.RegHives.HKEY_CURRENT_USER.ToString());

                    PopulateLvWithKeysHelper(RegistryHelper.REGPATH_RUN, RegistryHelper.RegHives.HKEY_LOCAL_MACHINE.ToString());
                    PopulateLvWithKeysHelper(RegistryHelper.REGPATH_RUNONCE, RegistryHelper.RegHives.HKEY_LOCAL_MACHINE.ToString());
                    PopulateLvWithKeysHelper(RegistryHelper.REGPATH_RUNSERVICES, RegistryHelper.RegHives.HKEY_LOCAL_MACHINE.ToString());
                    PopulateLvWithKeysHelper(RegistryHelper.REGPATH_RUNSERVICESONCE, RegistryHelper.RegHives.HKEY_LOCAL_MACHINE.ToString());

                    break;

                case "nHKCURunEveryTime":
                    if (type == OperationType.PopulateLv)
                    {
                        lvMain.Items.Clear();
                        int iKeyCount = PopulateLvWithKeysHelper(RegistryHelper.REGPATH_RUN, RegistryHelper.RegHives.HKEY_CURRENT_USER.ToString());
                        UpdateStatusWithKeyCount(nodeName, iKeyCount);
                    }
                    else
                    {
                        ReUsableCode.MyUsers32Helpers.User32Helpers.OpenKey(RegistryHelper.RegHives.HKEY_CURRENT_USER.ToString() + @"\" + RegistryHelper.REGPATH_RUN,
                                                            "New Value 33");
                    }
                    break;



                case "nHKLMRunEveryTime":
                    lvMain.Items.Clear();
                    int keyCount = PopulateLvWithKeysHelper(RegistryHelper.REGPATH_RUN, RegistryHelper.RegHives.HKEY_LOCAL_MACHINE.ToString());
                    UpdateStatusWithKeyCount(nodeName, keyCount);
                    break;


                case "nHKCURunOnce":
                    lvMain.Items.Clear();
                    int keyCountX =
                        PopulateLvWithKeysHelper(RegistryHelper.REGPATH_RUNONCE, RegistryHelper.RegHives.HKEY_CURRENT_USER.ToString());
                    UpdateStatusWithKeyCount(nodeName, keyCountX);
                    break;



                case "nHKLMRunOnce":
                    lvMain.Items.Clear();
                    int keyCountY =
PopulateLvWithKeysHelper(RegistryHelper.REGPATH_RUNONCE, RegistryHelper.RegHives.HKEY_LOCAL_MACHINE.ToString());
                    UpdateStatusWithKeyCount(nodeName, keyCountY);
                    break;



                case "nAllUsers":
                    lvMain.Items.Clear();
                    PopulateLvWithKeysHelper(RegistryHelper.REGPATH_RUN, RegistryHelper.RegHives.HKEY_LOCAL_MACHINE.ToString());
                    PopulateLvWithKeysHelper(RegistryHelper.REGPATH_RUNONCE, RegistryHelper.RegHives.HKEY_LOCAL_MACHINE.ToString());
                    break;



                case "nHKLMRunServices":
                    PopulateLvWithKeysHelper(RegistryHelper.REGPATH_RUNSERVICES, RegistryHelper.RegHives.HKEY_LOCAL_MACHINE.ToString());
                    break;



                case "nHKCURunServices":
                    PopulateLvWithKeysHelper(RegistryHelper.REGPATH_RUNSERVICES, RegistryHelper.RegHives.HKEY_CURRENT_USER.ToString());
                    break;



                case "nHKLMRunServicesOnce":
                    PopulateLvWithKeysHelper(RegistryHelper.REGPATH_RUNSERVICESONCE, RegistryHelper.RegHives.HKEY_LOCAL_MACHINE.ToString());
                    break;


                case "nHCURunServicesOnce":
                    PopulateLvWithKeysHelper(RegistryHelper.REGPATH_RUNSERVICESONCE, RegistryHelper.RegHives.HKEY_CURRENT_USER.ToString());
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The list is cleared here before dispatch, so a tree click on a service node also starts
        /// from an empty list.
        /// </summary>
        private void tvReg_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            lvMain.Items.Clear();
            PopulateLvWithKeys(e.Node.Name, OperationType.PopulateLv);
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Appends each configured path, one per line, to textBox1.
        /// </summary>
        private void button11_Click(object sender, EventArgs e)
        {
            System.Collections.ArrayList alRegistryKeyToMonitors =
                    REGISTRYKEYTOMONITOR.GetRegistryKeysToMonitor(fullPath);

            foreach (REGISTRYKEYTOMONITOR regKeyToMonitor in alRegistryKeyToMonitors)
            {
               textBox1.Text = textBox1.Text + regKeyToMonitor.Path + Environment.NewLine;
            }
        }

        /// <summary>
        /// Watches one fixed startup folder for created and deleted files. No SynchronizingObject
        /// is set, so those events are raised on thread-pool threads, and the message boxes open
        /// from there.
        /// </summary>
        private void button12_Click(object sender, EventArgs e)
        {
            
                    System.IO.FileSystemWatcher fswWatcher = new System.IO.FileSystemWatcher();
                    fswWatcher.Path = @"C:\Documents and Settings\All Users\Start Menu\Programs\Startup";
                    fswWatcher.NotifyFilter = System.IO.NotifyFilters.FileName | System.IO.NotifyFilters.Size;
                
                    // Add event handlers.
                    fswWatcher.Created += new System.IO.FileSystemEventHandler(watcher_Created);
                    fswWatcher.Deleted += new System.IO.FileSystemEventHandler(watcher_Deleted);
                   
                    fswWatcher.EnableRaisingEvents = true;
                    
                    
        }

        void watcher_Deleted(object sender, System.IO.FileSystemEventArgs e)
        {
            MessageBox.Show("file deleted");
        }

        void watcher_Created(object sender, System.IO.FileSystemEventArgs e)
        {
            MessageBox.Show("file chaged");
        }

        private void button13_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo.FileName = "RUNDLL32.EXE";
            System.Diagnostics.ProcessModuleCollection pc = p.Modules;
        }

        private void button14_Click(object sender, EventArgs e)
        {
            System.Diagnostics.FileVersionInfo fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo("RUNDLL32.EXE");
        }

        /// <summary>
        /// Regex test bench that runs the pattern typed in txtRegExp against txtFilePath and lists
        /// every match along with the match count. An invalid pattern makes the Regex constructor
        /// throw ArgumentException.
        /// </summary>
        private void button15_Click(object sender, EventArgs e)
        {
           Regex r = new Regex(txtRegExp.Text, RegexOptions.IgnoreCase);

            string path = txtFilePath.Text;

            MatchCollection matchCol = r.Matches(path);
            textBox1.Text = string.Empty;
            for (int i = 0; i < matchCol.Count; i++)
            {
                textBox1.Text = textBox1.Text + matchCol[i].Value + Environment.NewLine;
            }
            lblmcount.Text = matchCol.Count.ToString();
        }

        /// <summary>
        /// Column 2 holds the command text, the raw value data written by PopulateLvWithKeysHelper.
        /// </summary>
        private System.Windows.Forms.ListViewItem.ListViewSubItem GetCommandFromListView(int row)
        {
            ListViewItem lvItem = lvMain.Items[row];

            ListViewItem.ListViewSubItem lvItemSub = lvItem.SubItems[2];


            return lvItemSub;
        }

        /// <summary>
        /// MultiSelect is off in the designer, so at most one index is selected; with none, the
        /// method does nothing. The dialog receives the command text and the fallback image at
        /// index 0, not the row's own icon.
        /// </summary>
        private void LaunchStartUpDetails()
        {
            int iRow = lvMain.SelectedIndices.Count > 0 ? lvMain.SelectedIndices[0] : -1;
            if (iRow >= 0)
            {
                ListViewItem.ListViewSubItem lvSubItem = GetCommandFromListView(iRow);
                StartUpKeyDetails details = new StartUpKeyDetails(lvSubItem.Text, imgLSmall.Images[0]);
                details.ShowDialog();
            }
        }

        
        private void miLVMainInfo_Click(object sender, EventArgs e)
        {
            LaunchStartUpDetails();
        }

        private void lvMain_DoubleClick(object sender, EventArgs e)
        {
            LaunchStartUpDetails();
        }

        /// <summary>
        /// Registers a program to start by writing a string value under the given hive and key
        /// path. The value name is the file name alone and the data is the full path; for example,
        /// D:\Apps\tool.exe becomes value tool.exe with data D:\Apps\tool.exe. RegistryKey.SetValue
        /// replaces an existing value with the same name. Any failure, including a key that could
        /// not be opened, is reported in a message box rather than thrown.
        /// </summary>
        public static void AddStartUpProgram(string filePath,string _hive,string _regPath)
        {
            
                RegistryHive hive = RegistryHelper.ConvertStringHiveToRegistryHive(_hive);

                RegistryKey regKey = RegistryHelper.ConvertRegistryHiveToRegistryKey(hive);

                string fileName = System.IO.Path.GetFileName(filePath);

                try
                {
                    regKey = regKey.OpenSubKey(_regPath, true);
                    regKey.SetValue(fileName, filePath, RegistryValueKind.String);
                }
                    
                catch (Exception e)
                {
                    MessageBox.Show("Unable to add the following item " + filePath + " for start up" + Environment.NewLine + e.Message);
                }
                finally
                {
                    // regKey may be null here when the path did not exist, or may still be the
                    // hive root if OpenSubKey threw.
                    if (regKey != null)
                    {
                        regKey.Close();
                    }
                }
        }


        /// <summary>
        /// A selected row is required, because the new entry goes into the same hive (item Tag) and
        /// key path (SubItems[2].Tag) as that row. The list is not reloaded afterwards, so the new
        /// value appears on the next refresh.
        /// </summary>
        private void miLVMainAddStartUp_Click(object sender, EventArgs e)
        {
            int iRow = lvMain.SelectedIndices.Count > 0 ? lvMain.SelectedIndices[0] : -1;

            if (iRow >= 0)
            {
                // Each call replaces the designer's dialog in the field with a fresh one.
                of = new OpenFileDialog();

                DialogResult result = of.ShowDialog();

                if (DialogResult.OK == result)
                {
                    string _hive = lvMain.Items[iRow].Tag.ToString();
                    string path = lvMain.Items[iRow].SubItems[2].Tag.ToString();

                    string filePath = of.FileName;


                    AddStartUpProgram(filePath,_hive,path);
                }

            }
        }

        /// <summary>
        /// Reloads the group of the selected row, read from SubItems[3].Tag. That tag is the
        /// configuration's group name, so it must equal one of the node names PopulateLvWithKeys
        /// switches on, or nothing is loaded. With no selection, nothing happens.
        /// </summary>
        private void miLVMainRefresh_Click(object sender, EventArgs e)
        {
            int iRow = lvMain.SelectedIndices.Count > 0 ? lvMain.SelectedIndices[0] : -1;

            if (iRow >= 0)
            {
                string group = lvMain.Items[iRow].SubItems[3].Tag.ToString();

                PopulateLvWithKeys(group, OperationType.PopulateLv);
            }
        }

        /// <summary>
        /// Deletes the registry value named by SubItems[4].Tag from the key given by the row's hive
        /// and path tags. DeleteValue throws when the value is absent, and that error lands in the
        /// message box. The refresh in finally runs whether or not the delete worked. It still
        /// finds the row selected, because only that refresh rebuilds the list.
        /// </summary>
        private void miLVMainDelete_Click(object sender, EventArgs e)
        {
            int iRow = lvMain.SelectedIndices.Count > 0 ? lvMain.SelectedIndices[0] : -1;

            if (iRow >= 0)
            {
                string hive = lvMain.Items[iRow].Tag.ToString();
               string path = lvMain.Items[iRow].SubItems[2].Tag.ToString();
               
               string keyToRemove = lvMain.Items[iRow].SubItems[4].Tag.ToString();

                RegistryHive _hive = RegistryHelper.ConvertStringHiveToRegistryHive(hive);
                RegistryKey regKey = RegistryHelper.ConvertRegistryHiveToRegistryKey(_hive);

                try
                {
                    regKey = regKey.OpenSubKey(path, true);
                    regKey.DeleteValue(keyToRemove);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("The following registry key could not be deleted: " + ex.Message);
                }
                finally
                {
                    if (regKey != null)
                    {
                        regKey.Close();
                    }
                    miLVMainRefresh_Click(null, null);
                }
            }
        }

        private void button16_Click(object sender, EventArgs e)
        {

        }

        private void button2_Click_1(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Toggles monitoring, with bCurrentlyMonitoring as the only record of the state. The two
        /// picture boxes share one position, and each toggle shows one and hides the other.
        /// </summary>
        private void btnMonitor_Click(object sender, EventArgs e)
        {
            if (bCurrentlyMonitoring == false)
            {
                StartMonitoring();
                bCurrentlyMonitoring = true;
                pbMonitorOff.Visible = false;
                pbMonitorOn.Visible = true;
                lblMsgMon.Text = "Monitoring is ON";
                lblMsgMon.ForeColor = Color.Green;
                btnMonitor.Text = "Turn OFF";
                btnMonitor.ForeColor = Color.Red;
            }
            else
            {
                StopMonitoring();
                bCurrentlyMonitoring = false;
                pbMonitorOff.Visible = true;
                pbMonitorOn.Visible = false;
                lblMsgMon.Text = "Monitoring is OFF";
                lblMsgMon.ForeColor = Color.Red;
                btnMonitor.Text = "Turn ON";
                btnMonitor.ForeColor = Color.Green;
            }
        }

        private void button16_Click_1(object sender, EventArgs e)
        {
            ReUsableCode.MyUsers32Helpers.User32Helpers.OpenKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ArcSoft\Funhouse\New"" ""Key"" ""#1",
                                                        "New Value 33");
        }

        /// <summary>
        /// Writes a fixed test string value to the local machine Run key; the designer hides this
        /// button.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);

            regKey.SetValue("TestKey", "a", RegistryValueKind.String);
            regKey.Close();
        }

       /// <summary>
       /// Set only at the end of IniGui. Form1_FormClosing saves state only when this is true, so a
       /// form closed during the license check writes nothing.
       /// </summary>
       private bool bFormLoaded = false;
       private bool bCurrentlyMonitoring = false;


       
        /// <summary>
        /// Only the nHKCURunEveryTime case of PopulateLvWithKeys reads this, and every caller shown
        /// passes PopulateLv.
        /// </summary>
        private enum OperationType
        {
            PopulateLv,
            LaunchRegedit
        };


        /// <summary>
        /// Rebuilds htKeyCount from KeyCount.txt; the file is created if missing, and an empty file
        /// gives an empty table. Each line is split at its last tab, so "nHKLMRunEveryTime\t12"
        /// maps that group to 12. Lines without a tab after the first character, or with a
        /// non-integer count, are skipped, and a repeated group keeps its last count. htKeyCount is
        /// nulled first, so an exception leaves it null and propagates after the stream is closed.
        /// </summary>
        private void DeSerializeKeyCount()
        {
            System.IO.Stream output = null;

            htKeyCount = null;

            try
            {
                output = new System.IO.FileStream(fileKeyCount, System.IO.FileMode.OpenOrCreate,
                                                  System.IO.FileAccess.Read, System.IO.FileShare.None);

                if (output != null)
                {
                    if (output.Length == 0)
                    {
                        System.Collections.ArrayList alStartUpTargets =
                            REGISTRYKEYTOMONITOR.GetRegistryKeysToMonitor(fullPath);

                        htKeyCount = new System.Collections.Hashtable();

                        foreach (REGISTRYKEYTOMONITOR rKeyToMon in alStartUpTargets)
                        {
                           
                        }
                    }
                    // We have data to use
                    else
                    {
                        htKeyCount = new System.Collections.Hashtable();

                        System.IO.StreamReader reader = new System.IO.StreamReader(output);
                        string line;

                        while ((line = reader.ReadLine()) != null)
                        {
                            int separator = line.LastIndexOf('\t');
                            int count;

                            if (separator > 0 && int.TryParse(line.Substring(separator + 1), out count))
                            {
                                htKeyCount[line.Substring(0, separator)] = count;
                            }
                        }
                    }
                }
            }
            finally
            {
                if (output != null)
                {
                    output.Close();
                }
            }
            return;
        }

        /// <summary>
        /// Truncates KeyCount.txt and writes one "group, tab, count" line per table entry, in the
        /// table's enumeration order; this is the format DeSerializeKeyCount reads back. A null
        /// table leaves the file empty. The result is always true, and errors surface as
        /// exceptions.
        /// </summary>
        public bool SerializeKeyCount()
        {
            System.IO.StreamWriter output = null;

            try
            {
                output = new System.IO.StreamWriter(new System.IO.FileStream(fileKeyCount, System.IO.FileMode.Create,
                                                  System.IO.FileAccess.Write, System.IO.FileShare.None));

                if (htKeyCount != null)
                {
                    foreach (System.Collections.DictionaryEntry entry in htKeyCount)
                    {
                        output.WriteLine(entry.Key + "\t" + entry.Value);
                    }
                }
            }
            finally
            {
                if (output != null)
                {
                    output.Close();
                }
            }
            return true;

        }


        /// <summary>
        /// Maps each group name to its last seen value count. UpdateStatusWithKeyCount and the two
        /// key-count file methods share it, and it is null until DeSerializeKeyCount runs.
        /// </summary>
        private System.Collections.Hashtable htKeyCount;

        class LVAccess
        {
           

        }

        private void PopulateLVWithKeysThatAreBeingMonitored()
        {
        }

        /// <summary>
        /// Runs only after the license or trial check passes. It loads the change archive and the
        /// key counts before anything can read them. It then titles the window with the product
        /// name and the major.minor version from the assembly's file version info; for example,
        /// product X at version 2.1 gives "X 2.1". bFormLoaded is set last, so closing saves only
        /// after a complete load.
        /// </summary>
        private void IniGui()
        {
            alArchiveLog = RegistryChangeLog.DeSerializeKeyCount(regChangeArchivePath);

          

            DeSerializeKeyCount();
          
            PopulateLVWithKeysThatAreBeingMonitored();
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(assembly.Location);

            this.Text = fileVersionInfo.ProductName + " " + fileVersionInfo.ProductMajorPart + "." + fileVersionInfo.ProductMinorPart;

            bFormLoaded = true;

        }

        /// <summary>
        /// With a valid license, the window initialises at once. Otherwise the registration dialog
        /// is shown modally and the license is checked again. If it is still missing, the trial
        /// decides: a trial that has not expired initialises the window, and an expired one closes
        /// the form before IniGui runs.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            bool bRegistered =
                 LicenseGeneratorHelper.HasValidLicense(System.Reflection.Assembly.GetExecutingAssembly());

            if (bRegistered == false)
            {
                ProductRegistration productReg =
                    new ProductRegistration(System.Reflection.Assembly.GetExecutingAssembly(), Products.CompanyProducts.RegistryBouncer);
                productReg.ShowDialog();
                bRegistered =
                    LicenseGeneratorHelper.HasValidLicense(System.Reflection.Assembly.GetExecutingAssembly());

                if (bRegistered == false)
                {
                    bool bx = TrialWare.HasTrialWareExpired(Products.CompanyProducts.RegistryBouncer);

                    if (bx == false)
                    {
                       IniGui();
                    }
                    else
                    {
                        this.Close();
                        return;
                    }
                }
                else
                {
                    IniGui();
                }
            }
            else
            {
                IniGui();
            }

        }

        /// <summary>
        /// Saves the key counts and the change archive only when IniGui has completed. It then
        /// disposes niMain so its tray icon goes away with the window.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            
            if (bFormLoaded == true)
            {
                SerializeKeyCount();
                RegistryChangeLog.SerializeRegChanges(alArchiveLog,regChangeArchivePath);
            } 
            niMain.Dispose();
        }

        #region Form Minimize to notification tray.

        /// <summary>
        /// Minimizing shows notifyIcon1 and hides the taskbar button. Any other state, including a
        /// restore from niMain_DoubleClick, brings the taskbar button back. notifyIcon1 is created
        /// in code and is separate from niMain, which the designer makes visible from the start.
        /// </summary>
        private void Form1_Resize(object sender, EventArgs e)
        {
            if (FormWindowState.Minimized == this.WindowState)
            {
                notifyIcon1.Visible = true;
                this.ShowInTaskbar = false;
            }
            else
            {
                this.ShowInTaskbar = true;
            }
        }

        private void niMain_DoubleClick(object sender, EventArgs e)
        {
            // Show the form when the user double clicks on the notify icon.

            // Set the WindowState to normal if the form is minimized.
            if (this.WindowState == System.Windows.Forms.FormWindowState.Minimized)
            {
                this.Show();
                this.WindowState = System.Windows.Forms.FormWindowState.Normal;
            }
        }

        #endregion Form Minimize to notification tray.

        /// <summary>
        /// Hands a fixed web address to Process.Start, which lets the shell open it with the
        /// default handler.
        /// </summary>
        private void button17_Click(object sender, EventArgs e)
        {
            string url = "www.google.com/search?q=john+doe";
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo.FileName = url;
            p.Start();
        }

        /// <summary>
        /// A right-click first selects the node under the pointer, so the context menu acts on that
        /// node. cmTV opens only for nodes tagged "m2". The designer tags the parent nodes "m1" and
        /// one child "m", so those get no menu. Every designer node has a Tag, which the ToString
        /// call relies on.
        /// </summary>
        private void tvReg_MouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Right:
                    Point ScreenPoint;
                    ScreenPoint = new Point(e.X, e.Y);
                    tvReg.SelectedNode = tvReg.GetNodeAt(ScreenPoint.X, ScreenPoint.Y);

                    if (tvReg.SelectedNode != null && tvReg.SelectedNode.Tag.ToString().Equals("m2"))
                    {
                        this.cmTV.Show(this.tvReg, ScreenPoint); 
                    }
                    break;
            }
        }

        private void tsmiAbout_Click(object sender, EventArgs e)
        {
            ReUsableCode.UI.AboutBox a = new ReUsableCode.UI.AboutBox(System.Reflection.Assembly.GetExecutingAssembly());
            a.ShowDialog();
        }

        /// <summary>
        /// Shows the name of the tree's first visible node, not of the node that was clicked.
        /// </summary>
        private void tvMain2_MouseClick(object sender, MouseEventArgs e)
        {
            System.Windows.Forms.TreeView tvSender = (System.Windows.Forms.TreeView) sender;
            MessageBox.Show(tvSender.TopNode.Name);
        }

        /// <summary>
        /// LogViewer receives the shared static archive list itself. The dialog is modal and is
        /// disposed once it closes.
        /// </summary>
        private void miLogViewer_Click(object sender, EventArgs e)
        {
            LogViewer lv = new LogViewer(Form1.ArchiveLog);
            lv.ShowDialog();
            lv.Dispose();
        }


        /// <summary>
        /// Builds ChangeDetails without any change record and shows it modally.
        /// </summary>
        private void miSimIntrusion_Click(object sender, EventArgs e)
        {
            ChangeDetails cd = new ChangeDetails();
            cd.ShowDialog();
        }

        /// <summary>
        /// Closing goes through Form1_FormClosing, so state is saved as on any other close.
        /// </summary>
        private void miExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TreeView tvReg;
        private System.Windows.Forms.ListView lvMain;
        private System.Windows.Forms.ColumnHeader chName;
        private System.Windows.Forms.ColumnHeader chLoc;
        private System.Windows.Forms.ColumnHeader chComm;
        private System.Windows.Forms.ColumnHeader chComp;
        /// <summary>
        /// Index 0 holds the noicon fallback, used for rows without an icon and passed to the
        /// details dialog. Icons found while loading rows are appended after it.
        /// </summary>
        private System.Windows.Forms.ImageList imgLSmall;
        private System.Windows.Forms.ContextMenuStrip ctxMLVMain;
        private System.Windows.Forms.ToolStripMenuItem miLVMainInfo;
        private System.Windows.Forms.ToolStripMenuItem miLVMainAddStartUp;
        private System.Windows.Forms.ToolStripMenuItem miLVMainDelete;
        private System.Windows.Forms.ToolStripMenuItem disableToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem miLVMainRefresh;
        private System.Windows.Forms.OpenFileDialog of;
        private System.Windows.Forms.ImageList imgLTV;
        private System.Windows.Forms.Button button16;
        private System.Windows.Forms.Label lblMatchLength;
        private System.Windows.Forms.Label lblmcount;
        private System.Windows.Forms.TextBox txtRegExp;
        private System.Windows.Forms.TextBox txtFilePath;
        private System.Windows.Forms.Button button13;
        private System.Windows.Forms.Button button15;
        private System.Windows.Forms.Button button14;
        private System.Windows.Forms.Button button12;
        private System.Windows.Forms.Button button11;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button button10;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Button button9;
        private System.Windows.Forms.Button button8;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button btnStopMonitoring;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button btnMonitor;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel tsslMsg;
        private System.Windows.Forms.NotifyIcon niMain;
        private System.Windows.Forms.Button button17;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ContextMenuStrip cmTV;
        private System.Windows.Forms.ToolStripMenuItem jumpToToolStripMenuItem;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem tsmiAbout;
        private System.Windows.Forms.ToolStripMenuItem miOptions;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label lblMonitorCount;
        private System.Windows.Forms.PictureBox pbMonitorOn;
        private System.Windows.Forms.PictureBox pbMonitorOff;
        private System.Windows.Forms.Label lblMsgMon;
        private System.Windows.Forms.ToolStripMenuItem miLogViewer;
        private System.Windows.Forms.ToolStripMenuItem miSimIntrusion;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem miLViewer;
        private System.Windows.Forms.ToolStripMenuItem miSimulateIntrusion;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem miAbout;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem miExit;

        /// <summary>
        /// Disposing components also releases imgLTV, imgLSmall, both context menus and niMain,
        /// since they were created with that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Tree node Names such as nHKLMRunEveryTime, nHKCURunOnce and AllKeys are the strings
        /// PopulateLvWithKeys switches on, and tvReg_MouseDown reads the node Tags; renaming either
        /// here changes behaviour. panel1, with the test buttons, and panel2, with tvReg and
        /// lvMain, are both created hidden. That leaves the banner, the monitoring toggle, its
        /// status text and the menu bar as the visible window. The Tools and Help menus of
        /// menuStrip1 reuse miLogViewer_Click, miSimIntrusion_Click and tsmiAbout_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Runs At Start Up Every Time", 6, 6);
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Runs Once At Start Up", 6, 6);
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Services Run at Startup");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Services Run Once", 3, 3);
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Run For All Users (HKLM)", new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4});
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("Run At Start Up Every Time", 6, 6);
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("Run Once At Start Up", 6, 6);
            System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("Services Run at Startup", 3, 3);
            System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode("Services Run Once", 3, 3);
            System.Windows.Forms.TreeNode treeNode10 = new System.Windows.Forms.TreeNode("Run For Current User", new System.Windows.Forms.TreeNode[] {
            treeNode6,
            treeNode7,
            treeNode8,
            treeNode9});
            System.Windows.Forms.TreeNode treeNode11 = new System.Windows.Forms.TreeNode("All Startup Items", new System.Windows.Forms.TreeNode[] {
            treeNode5,
            treeNode10});
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.tvReg = new System.Windows.Forms.TreeView();
            this.imgLTV = new System.Windows.Forms.ImageList(this.components);
            this.lvMain = new System.Windows.Forms.ListView();
            this.chName = new System.Windows.Forms.ColumnHeader();
            this.chLoc = new System.Windows.Forms.ColumnHeader();
            this.chComm = new System.Windows.Forms.ColumnHeader();
            this.chComp = new System.Windows.Forms.ColumnHeader();
            this.ctxMLVMain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miLVMainInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.miLVMainAddStartUp = new System.Windows.Forms.ToolStripMenuItem();
            this.miLVMainDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.disableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miLVMainRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imgLSmall = new System.Windows.Forms.ImageList(this.components);
            this.of = new System.Windows.Forms.OpenFileDialog();
            this.button16 = new System.Windows.Forms.Button();
            this.lblMatchLength = new System.Windows.Forms.Label();
            this.lblmcount = new System.Windows.Forms.Label();
            this.txtRegExp = new System.Windows.Forms.TextBox();
            this.txtFilePath = new System.Windows.Forms.TextBox();
            this.button13 = new System.Windows.Forms.Button();
            this.button15 = new System.Windows.Forms.Button();
            this.button14 = new System.Windows.Forms.Button();
            this.button12 = new System.Windows.Forms.Button();
            this.button11 = new System.Windows.Forms.Button();
            this.button10 = new System.Windows.Forms.Button();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.button9 = new System.Windows.Forms.Button();
            this.button8 = new System.Windows.Forms.Button();
            this.button7 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.btnStopMonitoring = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.btnMonitor = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.tsslMsg = new System.Windows.Forms.ToolStripStatusLabel();
            this.niMain = new System.Windows.Forms.NotifyIcon(this.components);
            this.button17 = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cmTV = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.jumpToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miExit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miLViewer = new System.Windows.Forms.ToolStripMenuItem();
            this.miSimulateIntrusion = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.miAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.miLogViewer = new System.Windows.Forms.ToolStripMenuItem();
            this.miSimIntrusion = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblMonitorCount = new System.Windows.Forms.Label();
            this.lblMsgMon = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pbMonitorOff = new System.Windows.Forms.PictureBox();
            this.pbMonitorOn = new System.Windows.Forms.PictureBox();
            this.ctxMLVMain.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.cmTV.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMonitorOff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMonitorOn)).BeginInit();
            this.SuspendLayout();
            // 
            // tvReg
            // 
            this.tvReg.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tvReg.ImageIndex = 0;
            this.tvReg.ImageList = this.imgLTV;
            this.tvReg.Location = new System.Drawing.Point(-4, -23);
            this.tvReg.Name = "tvReg";
            treeNode1.ImageIndex = 6;
            treeNode1.Name = "nHKLMRunEveryTime";
            treeNode1.SelectedImageIndex = 6;
            treeNode1.Tag = "m2";
            treeNode1.Text = "Runs At Start Up Every Time";
            treeNode2.ImageIndex = 6;
            treeNode2.Name = "nHKLMRunOnce";
            treeNode2.SelectedImageIndex = 6;
            treeNode2.Tag = "m2";
            treeNode2.Text = "Runs Once At Start Up";
            treeNode3.ImageIndex = 3;
            treeNode3.Name = "nHKLMRunServices";
            treeNode3.SelectedImageKey = "servicerunning.ico";
            treeNode3.Tag = "m2";
            treeNode3.Text = "Services Run at Startup";
            treeNode4.ImageIndex = 3;
            treeNode4.Name = "nHKLMRunServicesOnce";
            treeNode4.SelectedImageIndex = 3;
            treeNode4.Tag = "m2";
            treeNode4.Text = "Services Run Once";
            treeNode5.ImageIndex = 2;
            treeNode5.Name = "nAllUsers";
            treeNode5.SelectedImageKey = "users.ico";
            treeNode5.Tag = "m1";
            treeNode5.Text = "Run For All Users (HKLM)";
            treeNode6.ImageIndex = 6;
            treeNode6.Name = "nHKCURunEveryTime";
            treeNode6.SelectedImageIndex = 6;
            treeNode6.Tag = "m2";
            treeNode6.Text = "Run At Start Up Every Time";
            treeNode7.ImageIndex = 6;
            treeNode7.Name = "nHKCURunOnce";
            treeNode7.SelectedImageIndex = 6;
            treeNode7.Tag = "m";
            treeNode7.Text = "Run Once At Start Up";
            treeNode8.ImageIndex = 3;
            treeNode8.Name = "nHKCURunServices";
            treeNode8.SelectedImageIndex = 3;
            treeNode8.Tag = "m2";
            treeNode8.Text = "Services Run at Startup";
            treeNode9.ImageIndex = 3;
            treeNode9.Name = "nHCURunServicesOnce";
            treeNode9.SelectedImageIndex = 3;
            treeNode9.Tag = "m2";
            treeNode9.Text = "Services Run Once";
            treeNode10.ImageIndex = 1;
            treeNode10.Name = "nCUser";
            treeNode10.SelectedImageKey = "user.ico";
            treeNode10.Tag = "m1";
            treeNode10.Text = "Run For Current User";
            treeNode11.ImageIndex = 0;
            treeNode11.Name = "AllKeys";
            treeNode11.Tag = "m1";
            treeNode11.Text = "All Startup Items";
            this.tvReg.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode11});
            this.tvReg.SelectedImageIndex = 0;
            this.tvReg.Size = new System.Drawing.Size(230, 379);
            this.tvReg.TabIndex = 17;
            this.tvReg.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvReg_MouseDown);
            this.tvReg.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvReg_NodeMouseClick);
            // 
            // imgLTV
            // 
            this.imgLTV.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLTV.ImageStream")));
            this.imgLTV.TransparentColor = System.Drawing.Color.Magenta;
            this.imgLTV.Images.SetKeyName(0, "ICS client.ico");
            this.imgLTV.Images.SetKeyName(1, "user.ico");
            this.imgLTV.Images.SetKeyName(2, "users.ico");
            this.imgLTV.Images.SetKeyName(3, "servicerunning.ico");
            this.imgLTV.Images.SetKeyName(4, "Run.bmp");
            this.imgLTV.Images.SetKeyName(5, "RunOnce.bmp");
            this.imgLTV.Images.SetKeyName(6, "FormRunHS.png");
            // 
            // lvMain
            // 
            this.lvMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName,
            this.chLoc,
            this.chComm,
            this.chComp});
            this.lvMain.ContextMenuStrip = this.ctxMLVMain;
            this.lvMain.FullRowSelect = true;
            this.lvMain.HideSelection = false;
            this.lvMain.Location = new System.Drawing.Point(117, 0);
            this.lvMain.MultiSelect = false;
            this.lvMain.Name = "lvMain";
            this.lvMain.Size = new System.Drawing.Size(717, 379);
            this.lvMain.SmallImageList = this.imgLSmall;
            this.lvMain.TabIndex = 18;
            this.lvMain.UseCompatibleStateImageBehavior = false;
            this.lvMain.View = System.Windows.Forms.View.Details;
            this.lvMain.DoubleClick += new System.EventHandler(this.lvMain_DoubleClick);
            // 
            // chName
            // 
            this.chName.Text = "Name";
            this.chName.Width = 126;
            // 
            // chLoc
            // 
            this.chLoc.Text = "Description";
            this.chLoc.Width = 142;
            // 
            // chComm
            // 
            this.chComm.Text = "Command";
            this.chComm.Width = 186;
            // 
            // chComp
            // 
            this.chComp.Text = "Publisher";
            this.chComp.Width = 262;
            // 
            // ctxMLVMain
            // 
            this.ctxMLVMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miLVMainInfo,
            this.miLVMainAddStartUp,
            this.miLVMainDelete,
            this.disableToolStripMenuItem,
            this.miLVMainRefresh,
            this.helpToolStripMenuItem});
            this.ctxMLVMain.Name = "ctxMLVMain";
            this.ctxMLVMain.Size = new System.Drawing.Size(203, 136);
            // 
            // miLVMainInfo
            // 
            this.miLVMainInfo.Image = global::RegistryEyeWitness.Properties.Resources.Information;
            this.miLVMainInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.miLVMainInfo.Name = "miLVMainInfo";
            this.miLVMainInfo.Size = new System.Drawing.Size(202, 22);
            this.miLVMainInfo.Text = "Info ( Details)";
            this.miLVMainInfo.Click += new System.EventHandler(this.miLVMainInfo_Click);
            // 
            // miLVMainAddStartUp
            // 
            this.miLVMainAddStartUp.Name = "miLVMainAddStartUp";
            this.miLVMainAddStartUp.Size = new System.Drawing.Size(202, 22);
            this.miLVMainAddStartUp.Text = "Add Start Up Program";
            this.miLVMainAddStartUp.Click += new System.EventHandler(this.miLVMainAddStartUp_Click);
            // 
            // miLVMainDelete
            // 
            this.miLVMainDelete.Name = "miLVMainDelete";
            this.miLVMainDelete.Size = new System.Drawing.Size(202, 22);
            this.miLVMainDelete.Text = "Remove";
            this.miLVMainDelete.Click += new System.EventHandler(this.miLVMainDelete_Click);
            // 
            // disableToolStripMenuItem
            // 
            this.disableToolStripMenuItem.Name = "disableToolStripMenuItem";
            this.disableToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.disableToolStripMenuItem.Text = "Disable";
            // 
            // miLVMainRefresh
            // 
            this.miLVMainRefresh.Image = global::RegistryEyeWitness.Properties.Resources.Refresh;
            this.miLVMainRefresh.Name = "miLVMainRefresh";
            this.miLVMainRefresh.Size = new System.Drawing.Size(202, 22);
            this.miLVMainRefresh.Text = "Refresh";
            this.miLVMainRefresh.Click += new System.EventHandler(this.miLVMainRefresh_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Image = global::RegistryEyeWitness.Properties.Resources.Help;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // imgLSmall
            // 
            this.imgLSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLSmall.ImageStream")));
            this.imgLSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.imgLSmall.Images.SetKeyName(0, "noicon.bmp");
            // 
            // of
            // 
            this.of.FileName = "openFileDialog1";
            // 
            // button16
            // 
            this.button16.Location = new System.Drawing.Point(775, 0);
            this.button16.Name = "button16";
            this.button16.Size = new System.Drawing.Size(75, 23);
            this.button16.TabIndex = 54;
            this.button16.Text = "Regedit";
            this.button16.UseVisualStyleBackColor = true;
            this.button16.Visible = false;
            this.button16.Click += new System.EventHandler(this.button16_Click_1);
            // 
            // lblMatchLength
            // 
            this.lblMatchLength.AutoSize = true;
            this.lblMatchLength.Location = new System.Drawing.Point(48, 129);
            this.lblMatchLength.Name = "lblMatchLength";
            this.lblMatchLength.Size = new System.Drawing.Size(35, 13);
            this.lblMatchLength.TabIndex = 53;
            this.lblMatchLength.Text = "label1";
            // 
            // lblmcount
            // 
            this.lblmcount.AutoSize = true;
            this.lblmcount.Location = new System.Drawing.Point(165, 117);
            this.lblmcount.Name = "lblmcount";
            this.lblmcount.Size = new System.Drawing.Size(35, 13);
            this.lblmcount.TabIndex = 52;
            this.lblmcount.Text = "label1";
            // 
            // txtRegExp
            // 
            this.txtRegExp.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRegExp.Location = new System.Drawing.Point(248, 88);
            this.txtRegExp.Name = "txtRegExp";
            this.txtRegExp.Size = new System.Drawing.Size(451, 26);
            this.txtRegExp.TabIndex = 51;
            this.txtRegExp.Text = "(([A-Z]|[a-z]):\\\\[^/:*?\"<>|]*(.exe{1}|(.dll){1}))";
            // 
            // txtFilePath
            // 
            this.txtFilePath.Location = new System.Drawing.Point(248, 41);
            this.txtFilePath.Name = "txtFilePath";
            this.txtFilePath.Size = new System.Drawing.Size(451, 20);
            this.txtFilePath.TabIndex = 50;
            this.txtFilePath.Text = "C:\\Documents and Settings\\JDoe\\My Documents\\temp\\r.exe";
            // 
            // button13
            // 
            this.button13.Location = new System.Drawing.Point(109, 59);
            this.button13.Name = "button13";
            this.button13.Size = new System.Drawing.Size(79, 23);
            this.button13.TabIndex = 47;
            this.button13.Text = "Process Info";
            this.button13.UseVisualStyleBackColor = true;
            // 
            // button15
            // 
            this.button15.Location = new System.Drawing.Point(194, 59);
            this.button15.Name = "button15";
            this.button15.Size = new System.Drawing.Size(160, 23);
            this.button15.TabIndex = 49;
            this.button15.Text = "Parse regitry key";
            this.button15.UseVisualStyleBackColor = true;
            // 
            // button14
            // 
            this.button14.Location = new System.Drawing.Point(16, 59);
            this.button14.Name = "button14";
            this.button14.Size = new System.Drawing.Size(87, 23);
            this.button14.TabIndex = 48;
            this.button14.Text = "Company Info";
            this.button14.UseVisualStyleBackColor = true;
            // 
            // button12
            // 
            this.button12.Location = new System.Drawing.Point(16, 12);
            this.button12.Name = "button12";
            this.button12.Size = new System.Drawing.Size(91, 23);
            this.button12.TabIndex = 46;
            this.button12.Text = "monitor folder";
            this.button12.UseVisualStyleBackColor = true;
            // 
            // button11
            // 
            this.button11.Location = new System.Drawing.Point(696, 91);
            this.button11.Name = "button11";
            this.button11.Size = new System.Drawing.Size(200, 23);
            this.button11.TabIndex = 45;
            this.button11.Text = "get registry keys to monitor";
            this.button11.UseVisualStyleBackColor = true;
            // 
            // button10
            // 
            this.button10.Location = new System.Drawing.Point(167, 91);
            this.button10.Name = "button10";
            this.button10.Size = new System.Drawing.Size(75, 23);
            this.button10.TabIndex = 43;
            this.button10.Text = "icon";
            this.button10.UseVisualStyleBackColor = true;
            // 
            // textBox3
            // 
            this.textBox3.Location = new System.Drawing.Point(772, 53);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new System.Drawing.Size(100, 20);
            this.textBox3.TabIndex = 42;
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(775, 27);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(100, 20);
            this.textBox2.TabIndex = 41;
            // 
            // button9
            // 
            this.button9.Location = new System.Drawing.Point(669, 12);
            this.button9.Name = "button9";
            this.button9.Size = new System.Drawing.Size(75, 23);
            this.button9.TabIndex = 40;
            this.button9.Text = "display message";
            this.button9.UseVisualStyleBackColor = true;
            // 
            // button8
            // 
            this.button8.Location = new System.Drawing.Point(360, 59);
            this.button8.Name = "button8";
            this.button8.Size = new System.Drawing.Size(75, 23);
            this.button8.TabIndex = 39;
            this.button8.Text = "ballon tip";
            this.button8.UseVisualStyleBackColor = true;
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(588, 12);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(75, 23);
            this.button7.TabIndex = 38;
            this.button7.Text = "sync";
            this.button7.UseVisualStyleBackColor = true;
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(486, 12);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(75, 23);
            this.button6.TabIndex = 37;
            this.button6.Text = "enum";
            this.button6.UseVisualStyleBackColor = true;
            // 
            // btnStopMonitoring
            // 
            this.btnStopMonitoring.Location = new System.Drawing.Point(16, 88);
            this.btnStopMonitoring.Name = "btnStopMonitoring";
            this.btnStopMonitoring.Size = new System.Drawing.Size(148, 23);
            this.btnStopMonitoring.TabIndex = 36;
            this.btnStopMonitoring.Text = "End Monitoring";
            this.btnStopMonitoring.UseVisualStyleBackColor = true;
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(391, 12);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(75, 23);
            this.button5.TabIndex = 35;
            this.button5.Text = "button5";
            this.button5.UseVisualStyleBackColor = true;
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(310, 12);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(75, 23);
            this.button4.TabIndex = 34;
            this.button4.Text = "Added";
            this.button4.UseVisualStyleBackColor = true;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(109, 133);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox1.Size = new System.Drawing.Size(706, 26);
            this.textBox1.TabIndex = 33;
            // 
            // btnMonitor
            // 
            this.btnMonitor.ForeColor = System.Drawing.Color.Green;
            this.btnMonitor.Location = new System.Drawing.Point(8, 108);
            this.btnMonitor.Name = "btnMonitor";
            this.btnMonitor.Size = new System.Drawing.Size(75, 23);
            this.btnMonitor.TabIndex = 30;
            this.btnMonitor.Text = "Turn ON";
            this.btnMonitor.UseVisualStyleBackColor = true;
            this.btnMonitor.Click += new System.EventHandler(this.btnMonitor_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(125, 12);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 31;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(206, 12);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 32;
            this.button3.Text = "Snapshot";
            this.button3.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(547, 67);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 55;
            this.button1.Text = "Add Key";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // statusStrip
            // 
            this.statusStrip.Location = new System.Drawing.Point(0, 183);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(407, 22);
            this.statusStrip.TabIndex = 60;
            this.statusStrip.Text = "statusStrip1";
            this.statusStrip.Visible = false;
            // 
            // tsslMsg
            // 
            this.tsslMsg.Name = "tsslMsg";
            this.tsslMsg.Size = new System.Drawing.Size(0, 17);
            // 
            // niMain
            // 
            this.niMain.Icon = ((System.Drawing.Icon)(resources.GetObject("niMain.Icon")));
            this.niMain.Text = "StartUp Bouncer";
            this.niMain.Visible = true;
            this.niMain.DoubleClick += new System.EventHandler(this.niMain_DoubleClick);
            // 
            // button17
            // 
            this.button17.Location = new System.Drawing.Point(669, 53);
            this.button17.Name = "button17";
            this.button17.Size = new System.Drawing.Size(75, 23);
            this.button17.TabIndex = 61;
            this.button17.Text = "Launch IE";
            this.button17.UseVisualStyleBackColor = true;
            this.button17.Visible = false;
            this.button17.Click += new System.EventHandler(this.button17_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button12);
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.button17);
            this.panel1.Controls.Add(this.button16);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.button3);
            this.panel1.Controls.Add(this.button4);
            this.panel1.Controls.Add(this.lblMatchLength);
            this.panel1.Controls.Add(this.lblmcount);
            this.panel1.Controls.Add(this.textBox1);
            this.panel1.Controls.Add(this.button5);
            this.panel1.Controls.Add(this.button6);
            this.panel1.Controls.Add(this.button7);
            this.panel1.Controls.Add(this.button9);
            this.panel1.Controls.Add(this.txtFilePath);
            this.panel1.Controls.Add(this.txtRegExp);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.button15);
            this.panel1.Controls.Add(this.button8);
            this.panel1.Controls.Add(this.button13);
            this.panel1.Controls.Add(this.textBox2);
            this.panel1.Controls.Add(this.textBox3);
            this.panel1.Controls.Add(this.button14);
            this.panel1.Controls.Add(this.button11);
            this.panel1.Controls.Add(this.button10);
            this.panel1.Controls.Add(this.btnStopMonitoring);
            this.panel1.Location = new System.Drawing.Point(30, 454);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(909, 191);
            this.panel1.TabIndex = 62;
            this.panel1.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox1.Location = new System.Drawing.Point(441, 59);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(100, 23);
            this.pictureBox1.TabIndex = 44;
            this.pictureBox1.TabStop = false;
            // 
            // cmTV
            // 
            this.cmTV.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.jumpToToolStripMenuItem});
            this.cmTV.Name = "cmTV";
            this.cmTV.Size = new System.Drawing.Size(122, 26);
            // 
            // jumpToToolStripMenuItem
            // 
            this.jumpToToolStripMenuItem.Name = "jumpToToolStripMenuItem";
            this.jumpToToolStripMenuItem.Size = new System.Drawing.Size(121, 22);
            this.jumpToToolStripMenuItem.Text = "Jump to";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem2});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(407, 24);
            this.menuStrip1.TabIndex = 63;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miExit});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // miExit
            // 
            this.miExit.Name = "miExit";
            this.miExit.Size = new System.Drawing.Size(96, 22);
            this.miExit.Text = "Exit";
            this.miExit.Click += new System.EventHandler(this.miExit_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miLViewer,
            this.miSimulateIntrusion});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(51, 20);
            this.toolsToolStripMenuItem.Text = "Tools";
            // 
            // miLViewer
            // 
            this.miLViewer.Name = "miLViewer";
            this.miLViewer.Size = new System.Drawing.Size(180, 22);
            this.miLViewer.Text = "Log Viewer";
            this.miLViewer.Click += new System.EventHandler(this.miLogViewer_Click);
            // 
            // miSimulateIntrusion
            // 
            this.miSimulateIntrusion.Name = "miSimulateIntrusion";
            this.miSimulateIntrusion.Size = new System.Drawing.Size(180, 22);
            this.miSimulateIntrusion.Text = "Simulate Intrusion";
            this.miSimulateIntrusion.Click += new System.EventHandler(this.miSimIntrusion_Click);
            // 
            // helpToolStripMenuItem2
            // 
            this.helpToolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miAbout});
            this.helpToolStripMenuItem2.Name = "helpToolStripMenuItem2";
            this.helpToolStripMenuItem2.Size = new System.Drawing.Size(45, 20);
            this.helpToolStripMenuItem2.Text = "Help";
            // 
            // miAbout
            // 
            this.miAbout.Name = "miAbout";
            this.miAbout.Size = new System.Drawing.Size(109, 22);
            this.miAbout.Text = "About";
            this.miAbout.Click += new System.EventHandler(this.tsmiAbout_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(51, 20);
            this.optionsToolStripMenuItem.Text = "Tools";
            // 
            // miOptions
            // 
            this.miOptions.Name = "miOptions";
            this.miOptions.Size = new System.Drawing.Size(198, 22);
            this.miOptions.Text = "Options";
            // 
            // miLogViewer
            // 
            this.miLogViewer.Name = "miLogViewer";
            this.miLogViewer.Size = new System.Drawing.Size(198, 22);
            this.miLogViewer.Text = "Log Viewer";
            this.miLogViewer.Click += new System.EventHandler(this.miLogViewer_Click);
            // 
            // miSimIntrusion
            // 
            this.miSimIntrusion.Name = "miSimIntrusion";
            this.miSimIntrusion.Size = new System.Drawing.Size(198, 22);
            this.miSimIntrusion.Text = "Simulate an Intrusion";
            this.miSimIntrusion.Click += new System.EventHandler(this.miSimIntrusion_Click);
            // 
            // helpToolStripMenuItem1
            // 
            this.helpToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAbout});
            this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
            this.helpToolStripMenuItem1.Size = new System.Drawing.Size(45, 20);
            this.helpToolStripMenuItem1.Text = "Help";
            // 
            // tsmiAbout
            // 
            this.tsmiAbout.Name = "tsmiAbout";
            this.tsmiAbout.Size = new System.Drawing.Size(109, 22);
            this.tsmiAbout.Text = "About";
            this.tsmiAbout.Click += new System.EventHandler(this.tsmiAbout_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lvMain);
            this.panel2.Controls.Add(this.tvReg);
            this.panel2.Location = new System.Drawing.Point(12, 350);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(880, 82);
            this.panel2.TabIndex = 64;
            this.panel2.Visible = false;
            // 
            // lblMonitorCount
            // 
            this.lblMonitorCount.Location = new System.Drawing.Point(119, 170);
            this.lblMonitorCount.Name = "lblMonitorCount";
            this.lblMonitorCount.Size = new System.Drawing.Size(167, 23);
            this.lblMonitorCount.TabIndex = 68;
            this.lblMonitorCount.Text = "0 points being monitored";
            this.lblMonitorCount.Visible = false;
            // 
            // lblMsgMon
            // 
            this.lblMsgMon.ForeColor = System.Drawing.Color.Red;
            this.lblMsgMon.Location = new System.Drawing.Point(233, 108);
            this.lblMsgMon.Name = "lblMsgMon";
            this.lblMsgMon.Size = new System.Drawing.Size(162, 23);
            this.lblMsgMon.TabIndex = 72;
            this.lblMsgMon.Text = "Monitoring is OFF";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::RegistryEyeWitness.Properties.Resources.appmain21;
            this.pictureBox2.Location = new System.Drawing.Point(-1, 24);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(415, 77);
            this.pictureBox2.TabIndex = 65;
            this.pictureBox2.TabStop = false;
            // 
            // pbMonitorOff
            // 
            this.pbMonitorOff.Image = global::RegistryEyeWitness.Properties.Resources.camera_main_no_monitor;
            this.pbMonitorOff.Location = new System.Drawing.Point(122, 108);
            this.pbMonitorOff.Name = "pbMonitorOff";
            this.pbMonitorOff.Size = new System.Drawing.Size(100, 50);
            this.pbMonitorOff.TabIndex = 71;
            this.pbMonitorOff.TabStop = false;
            // 
            // pbMonitorOn
            // 
            this.pbMonitorOn.Image = global::RegistryEyeWitness.Properties.Resources.main_camera_animation;
            this.pbMonitorOn.Location = new System.Drawing.Point(122, 108);
            this.pbMonitorOn.Name = "pbMonitorOn";
            this.pbMonitorOn.Size = new System.Drawing.Size(100, 50);
            this.pbMonitorOn.TabIndex = 70;
            this.pbMonitorOn.TabStop = false;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ClientSize = new System.Drawing.Size(407, 205);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.lblMsgMon);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.lblMonitorCount);
            this.Controls.Add(this.btnMonitor);
            this.Controls.Add(this.pbMonitorOff);
            this.Controls.Add(this.pbMonitorOn);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.ctxMLVMain.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.cmTV.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMonitorOff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMonitorOn)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
