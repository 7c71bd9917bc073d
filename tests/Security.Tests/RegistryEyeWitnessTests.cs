/*
 * Drives the main form Form1 and its dialogs through reflection and the message loop. It covers
 * registration, the trial start, the About box, tray minimising, the saved change archive, live
 * monitoring of the Run key, listing and editing startup items, denying and accepting in
 * ChangeDetails, and LogViewer's text. Each test starts with empty static ArchiveLog and
 * IgnoreKeys lists. Any dialog that would block is closed from Application.Idle by a
 * CloseWhenShown handler, which is registered before the call that opens the dialog. Registry
 * writes that the monitor must notice are made by another process.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using ReUsableCode.ProductsHelper;
using ReUsableCode.RegistryHelpers;
using ReUsableCode.TrialWareHelper;
using ReUsableCode.UI;
using RegistryEyeWitness;
using Xunit;

namespace Security.Tests
{
    // RegistryEyeWitness as it starts from the folder that holds m.xml: the trial file, the archive and
    // the key counts are put back afterwards, and so is the test key.
    public class RegistryEyeWitnessTests : IDisposable
    {
        /// <summary>
        /// Lies under the shared test root, which Dispose deletes in full.
        /// </summary>
        private const string TestKey = RegistryHelperTests.TestKey + @"\EyeWitness";
        /// <summary>
        /// Captured before the constructor changes the working directory, so Dispose can put it
        /// back.
        /// </summary>
        private readonly string oldDirectory = Environment.CurrentDirectory;
        private readonly TestFiles saved;
        /// <summary>
        /// Built as a field initialiser, before any test writes to the Run key; Dispose calls its
        /// Restore.
        /// </summary>
        private readonly TestRegistryValues run = new TestRegistryValues(RegistryHelper.REGPATH_RUN);

        public RegistryEyeWitnessTests()
        {
            // Set before TestFiles is built, so the archive and key count paths resolve inside the
            // test assembly's folder.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            saved = new TestFiles(TrialWareTests.FileRB,
                Path.Combine(Environment.CurrentDirectory, "RegChangeArchive.txt"),
                Path.Combine(Environment.CurrentDirectory, "KeyCount.txt"));
            // These lists are static and shared by every test, and tests count their entries with
            // Single and Count. Fresh lists keep one test's entries out of the next.
            Form1.ArchiveLog = new ArrayList();
            Form1.IgnoreKeys = new ArrayList();
        }

        public void Dispose()
        {
            saved.Restore();
            run.Restore();
            Environment.CurrentDirectory = oldDirectory;
            // Passing false means a missing tree is not an error, since several tests never create
            // it.
            Registry.CurrentUser.DeleteSubKeyTree(RegistryHelperTests.TestKey, false);
        }

        private static Form1 StartForm1()
        {
            // Registered before the form is built, so the registration dialog shown during
            // start-up is closed as soon as it appears.
            FormTestHelpers.CloseWhenShown<ProductRegistration>();
            Form1 form = new Form1();
            form.Show();
            return form;
        }

        [Fact]
        public void Start_WithoutTrial_ClosesAfterTheRegistrationDialog()
        {
            Form1 form = StartForm1();
            // With no trial key, the form disposes itself once the registration dialog closes, so
            // it is already disposed right after Show.
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void Registration_RefusesAnEmptyAndAMadeUpKey_StoresNone_AndGoesOnToTheTrialCheck()
        {
            // The trial key lets start-up go on to the main window after both keys are refused.
            TrialWare.AddTrialWareKey(Products.CompanyProducts.RegistryBouncer);
            ArrayList messages = new ArrayList();
            // Runs inside the open registration dialog. For each key it sets the license text,
            // registers a closer for the message box, then calls the Register handler directly.
            FormTestHelpers.CloseWhenShown<ProductRegistration>(reg =>
            {
                foreach (string key in new string[] { "", "ABCD-1234-EFGH-5678" })
                {
                    FormTestHelpers.Field<TextBox>(reg, "txtLicense").Text = key;
                    // The message box is a Mono MessageBoxForm, matched by type name. The closer
                    // records its private text and clicks its only button, which lets
                    // btnRegister_Click return.
                    FormTestHelpers.CloseWhenShown<Form>(box =>
                    {
                        messages.Add(FormTestHelpers.Field<string>(box, "msgbox_text"));
                        box.Controls.OfType<Button>().Single().PerformClick();
                    }, box => box.GetType().Name == "MessageBoxForm");
                    FormTestHelpers.Call(reg, "btnRegister_Click", null, EventArgs.Empty);
                }
            });
            Form1 form = new Form1();
            form.Show();

            Assert.Equal(new object[] { "The license key you entered is not valid.", "The license key you entered is not valid." }, messages.ToArray());
            // A refused key must not leave a license file behind.
            Assert.False(File.Exists(ReUsableCode.LicenseGeneratorHelper.LicenseGeneratorHelper.licenseFile));
            // The form stays open because the trial key is present.
            Assert.False(form.IsDisposed);
            form.Close();
        }

        [Fact]
        public void About_ShowsTheProgramsTitleProductVersionCopyrightCompanyAndDescription()
        {
            TrialWare.AddTrialWareKey(Products.CompanyProducts.RegistryBouncer);
            Form1 form = StartForm1();
            string[] shown = null;
            // The AboutBox is read before it is closed, so shown holds its caption and the text of
            // its five fields.
            FormTestHelpers.CloseWhenShown<AboutBox>(a => shown = new string[] { a.Text,
                FormTestHelpers.Field<Label>(a, "lblProductName").Text, FormTestHelpers.Field<Label>(a, "lblVersion").Text,
                FormTestHelpers.Field<Label>(a, "lblCopyright").Text, FormTestHelpers.Field<Label>(a, "lblCompanyName").Text,
                FormTestHelpers.Field<TextBox>(a, "txtDescription").Text });
            // Clicking the About menu item opens the AboutBox modally. The closer registered above
            // ends that dialog, so PerformClick returns.
            FormTestHelpers.Field<ToolStripMenuItem>(form, "miAbout").PerformClick();

            Assert.Equal(new string[] { "About RegistryEyeWitness", "RegistryEyeWitness", "Version 1.0.0.0", "Copyright © Security 2026",
                "Security", "Watches the startup keys of the registry and asks before a change to them stays." }, shown);
            form.Close();
        }

        [Fact]
        public void Tray_MinimisingLeavesTheTaskbar_AndDoubleClickingTheTrayIconRestores()
        {
            TrialWare.AddTrialWareKey(Products.CompanyProducts.RegistryBouncer);
            Form1 form = StartForm1();
            // Mono minimises a window only under a window manager: this test runs one for its own length.
            System.Diagnostics.Process wm = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("jwm") { UseShellExecute = false });
            try
            {
                FormTestHelpers.PumpUntil(2, () => false); // the window manager takes the window
                form.WindowState = FormWindowState.Minimized;
                // The form's handler moves it out of the taskbar, so the loop waits until it is
                // both hidden there and still minimised.
                FormTestHelpers.PumpUntil(10, () => !form.ShowInTaskbar && form.WindowState == FormWindowState.Minimized);
                Assert.False(form.ShowInTaskbar);
                Assert.Equal(FormWindowState.Minimized, form.WindowState);

                // OnDoubleClick is protected, so it is called by reflection to raise the icon's
                // DoubleClick as a real double-click would.
                FormTestHelpers.Call(FormTestHelpers.Field<NotifyIcon>(form, "niMain"), "OnDoubleClick", EventArgs.Empty);
                FormTestHelpers.PumpUntil(2, () => false); // the window manager maps the window again
                Assert.Equal(FormWindowState.Normal, form.WindowState);
            }
            finally
            {
                form.Close();
                // The form is closed first, while the window manager still runs. WaitForExit keeps
                // the next test from starting with it still alive.
                wm.Kill();
                wm.WaitForExit();
            }
        }

        [Fact]
        public void Start_WithTrial_OpensTheMainWindow_AndReadsBackTheArchiveItSaved()
        {
            TrialWare.AddTrialWareKey(Products.CompanyProducts.RegistryBouncer);
            Form1 form = StartForm1();
            Assert.False(form.IsDisposed);
            Assert.Equal("RegistryEyeWitness 1.0", form.Text);

            RegistryChangeLog rcl = new RegistryChangeLog();
            rcl.Comments = "seen at install";
            rcl.RegValueNode = new RegistryValueNode();
            rcl.RegValueNode.ValueName = "Updater";
            rcl.RegValueNode.ActionTaken = RegistryValueNode.Action.Denied;
            // The entry is added straight to the static list. Closing the form is expected to
            // write the list to the archive file.
            Form1.ArchiveLog.Add(rcl);
            form.Close();

            // Emptying the list ensures that any entry seen after the restart was read back from
            // the file by start-up.
            Form1.ArchiveLog = new ArrayList();
            form = StartForm1();
            Assert.Single(Form1.ArchiveLog);
            RegistryChangeLog read = (RegistryChangeLog)Form1.ArchiveLog[0];
            Assert.Equal("seen at install", read.Comments);
            Assert.Equal("Updater", read.RegValueNode.ValueName);
            Assert.Equal(RegistryValueNode.Action.Denied, read.RegValueNode.ActionTaken);
            form.Close();
        }

        [Fact]
        public void Monitoring_AnAddedRunValueOpensChangeDetails_AndDenyIsLoggedAsTheAddition_AndNotSeenAgain()
        {
            TrialWare.AddTrialWareKey(Products.CompanyProducts.RegistryBouncer);
            Form1 form = StartForm1();
            // The first click starts monitoring, and the label reports four watched points.
            FormTestHelpers.Call(form, "btnMonitor_Click", null, EventArgs.Empty);
            Assert.Equal("4 Points being monitored.", FormTestHelpers.Field<Label>(form, "lblMonitorCount").Text);
            // Gives the watchers time to begin before the other process writes.
            System.Threading.Thread.Sleep(1000);

            FormTestHelpers.WriteRegistryFromAnotherProcess(RegistryHelper.REGPATH_RUN, "key.SetValue(\"Intruder\", @\"C:\\Temp\\intruder.exe\");");
            // Pumps the loop up to ten seconds, since the change arrives from the watcher and the
            // dialog opens through the message loop.
            ChangeDetails cd = FormTestHelpers.WaitForForm<ChangeDetails>(10);
            Assert.NotNull(cd);
            RegistryValueNode node = FormTestHelpers.Field<RegistryValueNode>(cd, "_regValueNode");
            Assert.Equal("Intruder", node.ValueName);
            Assert.Equal(RegistryValueNode.RegistryChangeType.NewValueName, node.RegChangeType);

            FormTestHelpers.Call(cd, "btnDeny_Click", null, EventArgs.Empty);
            // No new ChangeDetails within three seconds, so the deny's own removal of the value is
            // not reported as another change.
            Assert.Null(FormTestHelpers.WaitForForm<ChangeDetails>(3));
            // After the form has handled the deny, IgnoreKeys is empty again and only the one log
            // entry remains.
            Assert.Empty(Form1.IgnoreKeys);
            RegistryValueNode logged = ((RegistryChangeLog)Assert.Single(Form1.ArchiveLog)).RegValueNode;
            Assert.Equal(RegistryValueNode.RegistryChangeType.NewValueName, logged.RegChangeType);
            Assert.Equal(RegistryValueNode.Action.Denied, logged.ActionTaken);
            RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryHelper.REGPATH_RUN);
            Assert.Null(key.GetValue("Intruder"));
            key.Close();

            // A second click stops monitoring. The label text differs in case from the one shown
            // at start.
            FormTestHelpers.Call(form, "btnMonitor_Click", null, EventArgs.Empty);
            Assert.Equal("0 points being monitored.", FormTestHelpers.Field<Label>(form, "lblMonitorCount").Text);
            form.Close();
        }

        [Fact]
        public void Monitoring_DenyOfAnAdditionAlreadyDeleted_LeavesItDeleted_AndTheNextChangesOpenChangeDetailsAsTheyAre()
        {
            TrialWare.AddTrialWareKey(Products.CompanyProducts.RegistryBouncer);
            Form1 form = StartForm1();
            FormTestHelpers.Call(form, "btnMonitor_Click", null, EventArgs.Empty);
            System.Threading.Thread.Sleep(1000);

            FormTestHelpers.WriteRegistryFromAnotherProcess(RegistryHelper.REGPATH_RUN, "key.SetValue(\"Dropper\", \"dropper.exe\");");
            ChangeDetails added = FormTestHelpers.WaitForForm<ChangeDetails>(10);
            // The value is deleted while the dialog for its addition is still open, so a second
            // dialog is expected. The fits test skips the one already found.
            FormTestHelpers.WriteRegistryFromAnotherProcess(RegistryHelper.REGPATH_RUN, "key.DeleteValue(\"Dropper\");");
            ChangeDetails deleted = FormTestHelpers.WaitForForm<ChangeDetails>(10, cd => cd != added);
            Assert.NotNull(deleted);
            // Denying an addition whose value is already gone must leave it absent rather than put
            // anything back.
            FormTestHelpers.Call(added, "btnDeny_Click", null, EventArgs.Empty);
            deleted.Close();
            Assert.Null(FormTestHelpers.WaitForForm<ChangeDetails>(3));
            RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryHelper.REGPATH_RUN);
            Assert.Null(key.GetValue("Dropper"));
            key.Close();

            // The next changes must still open ChangeDetails with their own name and change type,
            // so the earlier pair leaves nothing ignored.
            FormTestHelpers.WriteRegistryFromAnotherProcess(RegistryHelper.REGPATH_RUN, "key.SetValue(\"Zfile\", \"zfile.exe\");");
            ChangeDetails next = FormTestHelpers.WaitForForm<ChangeDetails>(10);
            Assert.NotNull(next);
            Assert.Equal("Zfile", FormTestHelpers.Field<RegistryValueNode>(next, "_regValueNode").ValueName);
            next.Close();

            FormTestHelpers.WriteRegistryFromAnotherProcess(RegistryHelper.REGPATH_RUN, "key.DeleteValue(\"Zfile\");");
            next = FormTestHelpers.WaitForForm<ChangeDetails>(10);
            Assert.Equal(RegistryValueNode.RegistryChangeType.DeletedValueName, FormTestHelpers.Field<RegistryValueNode>(next, "_regValueNode").RegChangeType);
            next.Close();
            form.Close();
        }

        [Fact]
        public void StartUpItems_ListedWithDetails_AddedAndRemoved()
        {
            TrialWare.AddTrialWareKey(Products.CompanyProducts.RegistryBouncer);
            RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryHelper.REGPATH_RUN, true);
            // The command carries an argument so the test can show that the details dialog reports
            // only the file part.
            key.SetValue("Updater", @"C:\Program Files\Updater\upd.exe /silent");
            key.Close();
            Form1 form = StartForm1();
            ListView lvMain = FormTestHelpers.Field<ListView>(form, "lvMain");
            Assert.NotEqual(IntPtr.Zero, lvMain.Handle); // Mono's ListView keeps a selection once its handle exists
            // OperationType is a private nested enum, so its value is built from its name with
            // Enum.Parse.
            Type operationType = typeof(Form1).GetNestedType("OperationType", System.Reflection.BindingFlags.NonPublic);

            // Fills lvMain from the node named nHKCURunEveryTime. Column 1 stays empty, column 2
            // holds the full command, and column 3's Tag keeps the node name.
            FormTestHelpers.Call(form, "PopulateLvWithKeys", "nHKCURunEveryTime", Enum.Parse(operationType, "PopulateLv"));
            ListViewItem item = Assert.Single(lvMain.Items.Cast<ListViewItem>());
            Assert.Equal("Updater", item.Text);
            Assert.Equal(@"C:\Program Files\Updater\upd.exe /silent", item.SubItems[2].Text);
            Assert.Equal("", item.SubItems[1].Text);
            Assert.Equal("nHKCURunEveryTime", item.SubItems[3].Tag);

            string details = null;
            item.Selected = true;
            FormTestHelpers.CloseWhenShown<StartUpKeyDetails>(d => details = FormTestHelpers.Field<Label>(d, "lblFilePath").Text);
            FormTestHelpers.Call(form, "miLVMainInfo_Click", null, EventArgs.Empty);
            // The path ends before " /silent", so the argument is not part of the file shown.
            Assert.Equal(@"File: C:\Program Files\Updater\upd.exe", details);

            // The value is named after the file name alone, as the check of helper.exe below
            // shows.
            Form1.AddStartUpProgram("/usr/local/bin/helper.exe", "HKEY_CURRENT_USER", RegistryHelper.REGPATH_RUN);
            // Refresh reads the key again, so the list now holds the earlier value and the new
            // one.
            FormTestHelpers.Call(form, "miLVMainRefresh_Click", null, EventArgs.Empty);
            Assert.Equal(2, lvMain.Items.Count);

            lvMain.Items.Cast<ListViewItem>().First(i => i.Text == "Updater").Selected = true;
            // Deleting the selected row removes its value from the registry and its row from the
            // list.
            FormTestHelpers.Call(form, "miLVMainDelete_Click", null, EventArgs.Empty);
            key = Registry.CurrentUser.OpenSubKey(RegistryHelper.REGPATH_RUN);
            Assert.Equal(new[] { "helper.exe" }, key.GetValueNames());
            key.Close();
            Assert.Single(lvMain.Items.Cast<ListViewItem>());
            form.Close();
        }

        [Fact]
        public void StartUpItems_AddGoesToTheKeyOfTheSelectedRow()
        {
            TrialWare.AddTrialWareKey(Products.CompanyProducts.RegistryBouncer);
            TestRegistryValues runOnce = new TestRegistryValues(RegistryHelper.REGPATH_RUNONCE);
            string program = Path.GetTempFileName();
            // Used to reach Mono's private FileDialog members that hold the typed name and the
            // Open button handler.
            const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryHelper.REGPATH_RUN, true);
                key.SetValue("Updater", "upd.exe");
                key.Close();
                key = Registry.CurrentUser.OpenSubKey(RegistryHelper.REGPATH_RUNONCE, true);
                key.SetValue("Cleanup", "clean.exe");
                key.Close();
                Form1 form = StartForm1();
                ListView lvMain = FormTestHelpers.Field<ListView>(form, "lvMain");
                Assert.NotEqual(IntPtr.Zero, lvMain.Handle);
                Type operationType = typeof(Form1).GetNestedType("OperationType", System.Reflection.BindingFlags.NonPublic);
                // AllKeys lists the Run values before the RunOnce values, so the second row is the
                // RunOnce entry.
                FormTestHelpers.Call(form, "PopulateLvWithKeys", "AllKeys", Enum.Parse(operationType, "PopulateLv"));
                Assert.Equal(new[] { "Updater", "Cleanup" }, lvMain.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());

                // Selecting the RunOnce row decides which key the new startup value is written to.
                lvMain.Items[1].Selected = true;
                // Mono shows the file dialog as a Form named DialogForm, whose owner field holds
                // the FileDialog. The closer types the temp file's path into the name box and
                // presses Open, as a user would.
                FormTestHelpers.CloseWhenShown<Form>(dialog =>
                {
                    FileDialog of = FormTestHelpers.Field<FileDialog>(dialog, "owner");
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Private).GetValue(of)).Text = program;
                    typeof(FileDialog).GetMethod("OnClickOpenSaveButton", Private).Invoke(of, new object[] { null, EventArgs.Empty });
                }, dialog => dialog.GetType().Name == "DialogForm");
                FormTestHelpers.Call(form, "miLVMainAddStartUp_Click", null, EventArgs.Empty);
                form.Close();

                key = Registry.CurrentUser.OpenSubKey(RegistryHelper.REGPATH_RUNONCE);
                // The value name is the file's name and the data is its full path. For example, a
                // temp file C:\T\x.tmp gives x.tmp = C:\T\x.tmp.
                Assert.Equal(program, key.GetValue(Path.GetFileName(program)));
                key.Close();
                key = Registry.CurrentUser.OpenSubKey(RegistryHelper.REGPATH_RUN);
                Assert.Equal(new[] { "Updater" }, key.GetValueNames());
                key.Close();
            }
            finally
            {
                // runOnce is local to this test, so it is restored here instead of in Dispose.
                runOnce.Restore();
                File.Delete(program);
            }
        }

        [Fact]
        public void ChangeDetails_Deny_PutsBackAddedChangedAndDeletedValues()
        {
            // The altered test key yields three nodes: an added, a changed and a deleted value.
            ArrayList altered = RegistryHelperTests.AlterTestKey(TestKey).FindAlteredKeys();

            // Each node is denied through a new ChangeDetails. The i-th log entry must match the
            // i-th node, so each deny appends one entry in call order.
            for (int i = 0; i < altered.Count; i++)
            {
                RegistryValueNode node = (RegistryValueNode)altered[i];
                FormTestHelpers.Call(new ChangeDetails(node), "btnDeny_Click", null, EventArgs.Empty);
                RegistryValueNode logged = ((RegistryChangeLog)Form1.ArchiveLog[i]).RegValueNode;
                Assert.Equal(node.ValueName, logged.ValueName);
                Assert.Equal(node.RegChangeType, logged.RegChangeType);
            }

            RegistryKey key = Registry.CurrentUser.OpenSubKey(TestKey);
            Assert.Null(key.GetValue("Added"));
            Assert.Equal("old.exe", key.GetValue("Changed"));
            Assert.Equal("gone.exe", key.GetValue("Deleted"));
            // The restored value keeps its string kind, not just its text.
            Assert.Equal(RegistryValueKind.String, key.GetValueKind("Deleted"));
            key.Close();

            Assert.Equal(3, Form1.ArchiveLog.Count);
            // Each of the three denies adds one IgnoreKeys entry.
            Assert.Equal(3, Form1.IgnoreKeys.Count);
            foreach (RegistryChangeLog rcl in Form1.ArchiveLog)
            {
                Assert.Equal(RegistryValueNode.Action.Denied, rcl.RegValueNode.ActionTaken);
                Assert.NotNull(rcl.TimeStampDate);
            }
        }

        [Fact]
        public void ChangeDetails_Accept_KeepsTheChange_AndASimulationLogsNothing()
        {
            ArrayList altered = RegistryHelperTests.AlterTestKey(TestKey).FindAlteredKeys();
            RegistryValueNode added = RegistryHelperTests.Find(altered, "Added");

            ChangeDetails cd = new ChangeDetails(added);
            FormTestHelpers.Field<TextBox>(cd, "txtComments").Text = "my updater";
            // Accepting keeps the added value, adds no ignore entry, and logs the node along with
            // the typed comment.
            FormTestHelpers.Call(cd, "btnAccept_Click", null, EventArgs.Empty);

            RegistryKey key = Registry.CurrentUser.OpenSubKey(TestKey);
            Assert.Equal("new.exe", key.GetValue("Added"));
            key.Close();
            Assert.Empty(Form1.IgnoreKeys);
            RegistryChangeLog rcl = (RegistryChangeLog)Assert.Single(Form1.ArchiveLog);
            Assert.Equal("Added", rcl.RegValueNode.ValueName);
            Assert.Equal(RegistryValueNode.RegistryChangeType.NewValueName, rcl.RegValueNode.RegChangeType);
            Assert.Equal(RegistryValueNode.Action.Accepted, rcl.RegValueNode.ActionTaken);
            Assert.Equal("my updater", rcl.Comments);

            // A ChangeDetails built with no node is the simulation. Denying there adds nothing to
            // either list.
            FormTestHelpers.Call(new ChangeDetails(), "btnDeny_Click", null, EventArgs.Empty);
            Assert.Single(Form1.ArchiveLog);
            Assert.Empty(Form1.IgnoreKeys);
        }

        [Fact]
        public void LogViewer_DescribesEachChangeType()
        {
            ArrayList log = new ArrayList();
            log.Add(LogEntry("Gone", RegistryValueNode.RegistryChangeType.DeletedValueName, RegistryValueNode.Action.Denied));
            log.Add(LogEntry("Swapped", RegistryValueNode.RegistryChangeType.NewValueData, RegistryValueNode.Action.Accepted));
            log.Add(LogEntry("Retyped", RegistryValueNode.RegistryChangeType.NewValueDataType, RegistryValueNode.Action.NoAction));
            log.Add(LogEntry("Fresh", RegistryValueNode.RegistryChangeType.NewValueName, RegistryValueNode.Action.NoAction));

            string text = FormTestHelpers.Field<RichTextBox>(new LogViewer(log), "rtxbLog").Text;

            // The time line joins the entry's date and time with one space.
            Assert.Contains("Time: 12/18/2026 11:32:00", text);
            Assert.Contains("Value Name: Gone", text);
            Assert.Contains("This value along with its command was deleted", text);
            Assert.Contains("Action Taken:This action was denied", text);
            // NewValueData is shown as Data changed to NewData.
            Assert.Contains("The command was changed from: Swapped-old.exe To Swapped-new.exe", text);
            Assert.Contains("Action Taken:This action was accepted", text);
            Assert.Contains("The command's datatype was changed:", text);
            // For NewValueName, the Data field is printed as the command.
            Assert.Contains("Command: Fresh-old.exe", text);
            Assert.Contains("The Value Name Fresh was newly added", text);
            Assert.Contains("Action Taken:No action was taken", text);
            Assert.Contains("Comments: about Fresh", text);
        }

        /// <summary>
        /// Builds a Run-key entry whose Data and NewData carry the value name, so each line of text
        /// traces back to one entry. For example, Swapped gives Swapped-old.exe and
        /// Swapped-new.exe.
        /// </summary>
        private static RegistryChangeLog LogEntry(string valueName, RegistryValueNode.RegistryChangeType type, RegistryValueNode.Action action)
        {
            RegistryChangeLog rcl = new RegistryChangeLog();
            rcl.RegValueNode = new RegistryValueNode();
            rcl.RegValueNode.Hive = "HKEY_CURRENT_USER";
            rcl.RegValueNode.SubPath = RegistryHelper.REGPATH_RUN;
            rcl.RegValueNode.ValueName = valueName;
            rcl.RegValueNode.DataType = RegistryValueKind.String;
            rcl.RegValueNode.Data = valueName + "-old.exe";
            rcl.RegValueNode.NewData = valueName + "-new.exe";
            rcl.RegValueNode.RegChangeType = type;
            rcl.RegValueNode.ActionTaken = action;
            rcl.Comments = "about " + valueName;
            rcl.TimeStampDate = "12/18/2026";
            rcl.TimeStampTime = "11:32:00";
            return rcl;
        }
    }
}
