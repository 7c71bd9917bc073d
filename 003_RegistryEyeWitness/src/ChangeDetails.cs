/*
 * Shows one detected registry change and lets the user accept or deny it. The main constructor
 * copies the node, fills the labels from the copy, and both buttons then act on that copy. Accept
 * only logs it, while Deny adds it to the monitor's ignore list, writes the old state back to the
 * registry, and logs it. A second constructor builds a made-up value under the Run path, and the
 * _simulated flag keeps both buttons away from the registry and the archive log.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using ReUsableCode.RegistryHelpers;

namespace RegistryEyeWitness
{
    public partial class ChangeDetails : Form
    {
        private RegistryValueNode _regValueNode;
        /// <summary>
        /// Set only by the parameterless constructor and checked by both button handlers.
        /// </summary>
        private bool _simulated = false;

        public ChangeDetails(RegistryValueNode regValueNode)
        {
            InitializeComponent();
            // The snapshot goes on rewriting the node it found: keep the change as it is shown.
            _regValueNode = regValueNode.Clone(new RegistryValueNode());
            PopulateInterface();
        }

        // A simulated intrusion: shows the dialog, touches neither the registry nor the log.
        public ChangeDetails()
        {
            InitializeComponent();
            _simulated = true;
            _regValueNode = new RegistryValueNode();
            _regValueNode.Hive = RegistryHelper.RegHives.HKEY_CURRENT_USER.ToString();
            _regValueNode.SubPath = RegistryHelper.REGPATH_RUN;
            _regValueNode.ValueName = "Simulated Intrusion";
            _regValueNode.Data = @"C:\Windows\Temp\intruder.exe";
            _regValueNode.DataType = RegistryValueKind.String;
            _regValueNode.RegChangeType = RegistryValueNode.RegistryChangeType.NewValueName;
            PopulateInterface();
            this.Text = "Simulated Intrusion";
        }

        private void PopulateInterface()
        {
            lblHive.Text = "Hive: " + _regValueNode.Hive;
            lblPath.Text = "Path: " + _regValueNode.SubPath;
            lblValueName.Text = "Value Name: " + _regValueNode.ValueName;
            // Shows the data held on the node; for a changed command, the new data appears on the
            // extra label below.
            lblCommand.Text = "Command: " + _regValueNode.ToStringData();

            // A change type not listed here leaves the change label empty, and lblNewCommand is
            // filled only for a changed command.
            switch (_regValueNode.RegChangeType)
            {
                case RegistryValueNode.RegistryChangeType.NewValueName:
                    lblChangeType.Text = "Change: this value was newly added";
                    break;
                case RegistryValueNode.RegistryChangeType.NewValueData:
                    lblChangeType.Text = "Change: the command was changed";
                    lblNewCommand.Text = "New Command: " + _regValueNode.ToStringNewData();
                    break;
                case RegistryValueNode.RegistryChangeType.NewValueDataType:
                    lblChangeType.Text = "Change: the command's datatype was changed";
                    break;
                case RegistryValueNode.RegistryChangeType.DeletedValueName:
                    lblChangeType.Text = "Change: this value along with its command was deleted";
                    break;
            }
        }

        /// <summary>
        /// Undoes the change: a newly added value is deleted, and any other change type writes back
        /// the stored name, data and kind.
        /// </summary>
        private void RestoreRegistryKey()
        {
            RegistryKey regKey = RegistryHelper.ConvertRegistryHiveToRegistryKey(
                RegistryHelper.ConvertStringHiveToRegistryHive(_regValueNode.Hive));

            try
            {
                // Opened writable because both branches modify the key; if the path is gone, the
                // resulting failure lands in the catch below.
                regKey = regKey.OpenSubKey(_regValueNode.SubPath, true);

                if (_regValueNode.RegChangeType == RegistryValueNode.RegistryChangeType.NewValueName)
                {
                    // Passing false keeps DeleteValue from throwing when the value is already
                    // absent.
                    regKey.DeleteValue(_regValueNode.ValueName, false);
                }
                else
                {
                    regKey.SetValue(_regValueNode.ValueName, _regValueNode.Data, _regValueNode.DataType);
                }
            }
            catch (Exception e)
            {
                // The failure is shown but not rethrown, so Deny still goes on to log the change
                // as denied.
                MessageBox.Show("The following registry value could not be put back: " + _regValueNode.ValueName + Environment.NewLine + e.Message);
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                }
            }
        }

        /// <summary>
        /// Stamps the node with the user's decision and appends it to Form1's shared archive log,
        /// along with the comment text and the current short date and long time.
        /// </summary>
        private void LogChange(RegistryValueNode.Action action)
        {
            _regValueNode.ActionTaken = action;

            RegistryChangeLog rcl = new RegistryChangeLog();
            rcl.TimeStampDate = DateTime.Now.ToShortDateString();
            rcl.TimeStampTime = DateTime.Now.ToLongTimeString();
            rcl.RegValueNode = _regValueNode;
            rcl.Comments = txtComments.Text;
            Form1.ArchiveLog.Add(rcl);
        }

        private void btnAccept_Click(object sender, EventArgs e)
        {
            if (!_simulated)
            {
                LogChange(RegistryValueNode.Action.Accepted);
            }
            this.Close();
        }

        private void btnDeny_Click(object sender, EventArgs e)
        {
            if (!_simulated)
            {
                // The change that Deny makes is seen by the monitor once: ignore it then.
                Form1.IgnoreKeys.Add(_regValueNode);
                // Runs only after the node is on the ignore list, so the write made here is
                // already covered when the monitor detects it.
                RestoreRegistryKey();
                LogChange(RegistryValueNode.Action.Denied);
            }
            this.Close();
        }
    }
}
