/*
 * Renders a list of registry change records as formatted text in a read-only RichTextBox. The
 * constructor stores the list and fills the box at once, so the full log exists before the form is
 * shown. For each record PopulateInterface writes time, hive, path, value name and a "Command:"
 * label, then a block chosen by the change type, then the comments and a blue separator line. Bold
 * labels come from switching SelectionFont before each AppendText and back after it. The two
 * helper methods share this pattern and the same two Font objects.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.IO;

namespace RegistryEyeWitness
{
    public partial class LogViewer : Form
    {
        /// <summary>
        /// Each element is cast to RegistryChangeLog in PopulateInterface's foreach, so an element
        /// of another type throws there, and a null list throws as well.
        /// </summary>
        private ArrayList _regChangeLog;

        public LogViewer(ArrayList alRCLog)
        {
            // rtxbLog is created in InitializeComponent, so this must run before PopulateInterface
            // writes to it.
            InitializeComponent();
            _regChangeLog = alRCLog;
            PopulateInterface();
        }

        /// <summary>
        /// Appends the bold "Action Taken:" label itself but returns the message text for the
        /// caller to append. Any action other than the three checked returns an empty string,
        /// leaving only the label. The message carries no newline; the "Comments:" text later
        /// starts with one.
        /// </summary>
        private string ActionTakenMessage(ReUsableCode.RegistryHelpers.RegistryValueNode.Action action, Font orig, Font bold)
        {
            rtxbLog.SelectionFont = bold;
            rtxbLog.AppendText("Action Taken:");
            rtxbLog.SelectionFont = orig;


            if (action == ReUsableCode.RegistryHelpers.RegistryValueNode.Action.Accepted)
                return ("This action was accepted");

            if (action == ReUsableCode.RegistryHelpers.RegistryValueNode.Action.Denied)
                return ("This action was denied");

            if (action == ReUsableCode.RegistryHelpers.RegistryValueNode.Action.NoAction)
                return ("No action was taken");

            return "";
        }

        /// <summary>
        /// Writes only a bold label; the caller appends the detail text after it.
        /// </summary>
        private void IntrusionMessage(Font orig, Font bold)
        {
            rtxbLog.SelectionFont = bold;
            rtxbLog.AppendText("Detected Intrusion:");
            rtxbLog.SelectionFont = orig;
        }

        private void PopulateInterface()
        {
            string hiveTag = "Hive: ";
            string pathTag = "Path: ";
            string timeTag = "Time: ";
            string valueNameTag = "Value Name: ";
            string commandTag = "Command: ";

            // Both fonts are built once and shared by every record and both helpers. The Disposed
            // handler frees them with the form.
            Font origFont = new Font(rtxbLog.Font, FontStyle.Regular);
            Font boldFont = new Font(rtxbLog.SelectionFont, FontStyle.Bold);
            this.Disposed += delegate { origFont.Dispose(); boldFont.Dispose(); };

            string line = "-------------------------------------------------------------------------------------";

            // Each field uses the same steps: bold font, label, regular font, then value.
            // AppendText takes whatever SelectionFont was set last.
            foreach (ReUsableCode.RegistryHelpers.RegistryChangeLog rcl in _regChangeLog)
            {
                rtxbLog.SelectionFont = boldFont;
                rtxbLog.AppendText(timeTag);
                rtxbLog.SelectionFont = origFont;
                rtxbLog.AppendText(rcl.TimeStampDate);
                rtxbLog.AppendText(" " + rcl.TimeStampTime + Environment.NewLine);


                rtxbLog.SelectionFont = boldFont;
                rtxbLog.AppendText(hiveTag);
                rtxbLog.SelectionFont = origFont;
                rtxbLog.AppendText(rcl.RegValueNode.Hive + Environment.NewLine);

                rtxbLog.SelectionFont = boldFont;
                rtxbLog.AppendText(pathTag);
                rtxbLog.SelectionFont = origFont;
                rtxbLog.AppendText(rcl.RegValueNode.SubPath + Environment.NewLine);

                rtxbLog.SelectionFont = boldFont;
                rtxbLog.AppendText(valueNameTag);
                rtxbLog.SelectionFont = origFont;
                rtxbLog.AppendText(rcl.RegValueNode.ValueName + Environment.NewLine);

                rtxbLog.SelectionFont = boldFont;
                rtxbLog.AppendText(commandTag);
                rtxbLog.SelectionFont = origFont;


                // DeletedValueName and NewValueName print the current data, an intrusion label, a
                // note and the action taken. NewValueData prints the data first and then both old
                // and new data. NewValueDataType prints only a heading, with no data and no
                // action. Any other type adds nothing after "Command:".
                switch(rcl.RegValueNode.RegChangeType)
                {
                    case ReUsableCode.RegistryHelpers.RegistryValueNode.RegistryChangeType.DeletedValueName:
                        rtxbLog.AppendText(rcl.RegValueNode.ToStringData() + Environment.NewLine);
                        IntrusionMessage(origFont, boldFont);
                        rtxbLog.AppendText("This value along with its command was deleted" + Environment.NewLine);
                        rtxbLog.AppendText(ActionTakenMessage(rcl.RegValueNode.ActionTaken, origFont, boldFont));
                        break;

                    case ReUsableCode.RegistryHelpers.RegistryValueNode.RegistryChangeType.NewValueData:
                        rtxbLog.AppendText(rcl.RegValueNode.ToStringData() + Environment.NewLine);
                        rtxbLog.SelectionFont = boldFont;
                        IntrusionMessage(origFont, boldFont);
                        rtxbLog.SelectionFont = origFont;
                        rtxbLog.AppendText("The command was changed from: ");
                        rtxbLog.SelectionFont = boldFont;
                        rtxbLog.AppendText(rcl.RegValueNode.ToStringData());
                        rtxbLog.SelectionFont = origFont;
                        rtxbLog.AppendText(" To ");
                        rtxbLog.SelectionFont = boldFont;
                        rtxbLog.AppendText(rcl.RegValueNode.ToStringNewData() + Environment.NewLine);
                        rtxbLog.SelectionFont = origFont;
                        rtxbLog.AppendText(ActionTakenMessage(rcl.RegValueNode.ActionTaken, origFont, boldFont));
                        break;

                    case ReUsableCode.RegistryHelpers.RegistryValueNode.RegistryChangeType.NewValueDataType:
                        rtxbLog.AppendText("The command's datatype was changed:" + Environment.NewLine);
                        break;

                    case ReUsableCode.RegistryHelpers.RegistryValueNode.RegistryChangeType.NewValueName:
                        rtxbLog.AppendText(rcl.RegValueNode.ToStringData() + Environment.NewLine);
                        rtxbLog.SelectionFont = boldFont;
                        IntrusionMessage(origFont, boldFont);
                        rtxbLog.SelectionFont = origFont;
                        rtxbLog.AppendText("The Value Name " + rcl.RegValueNode.ValueName + " was newly added" + Environment.NewLine);
                        rtxbLog.AppendText(ActionTakenMessage(rcl.RegValueNode.ActionTaken, origFont, boldFont));
                        break;
                }

                rtxbLog.SelectionFont = boldFont;
                rtxbLog.AppendText(Environment.NewLine + "Comments: ");
                rtxbLog.SelectionFont = origFont;
                rtxbLog.AppendText(rcl.Comments + Environment.NewLine);
                rtxbLog.SelectionFont = boldFont;
                // The caret moves to the end, where there is no text to select, so the blue color
                // below applies to the separator appended next.
                rtxbLog.SelectionStart = rtxbLog.Text.Length;
                rtxbLog.SelectionLength = line.Length;
                rtxbLog.SelectionColor = System.Drawing.Color.Blue;
                rtxbLog.AppendText(Environment.NewLine + line + Environment.NewLine);
                rtxbLog.SelectionFont = origFont;
                // Restoring the box's ForeColor keeps the next record from being written in blue.
                rtxbLog.SelectionColor = rtxbLog.ForeColor;
            }
        }

        /// <summary>
        /// Does nothing; all content is written in the constructor.
        /// </summary>
        private void LogViewer_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Does nothing when the log box is clicked.
        /// </summary>
        private void rtxbLog_Click(object sender, EventArgs e)
        {

        }
    }
}
