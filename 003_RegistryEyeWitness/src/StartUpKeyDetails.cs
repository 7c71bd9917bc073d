/*
 * Shows one startup command with its icon and the file path that Form1 extracts from it. When that
 * file exists, it also shows the description, publisher and version read from the file's version
 * resource.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace RegistryEyeWitness
{
    public partial class StartUpKeyDetails : Form
    {
        public StartUpKeyDetails(string command, Image icon)
        {
            InitializeComponent();

            string filePath = Form1.GetFilePathFromStartUpCommand(command);

            pbIcon.Image = icon;
            lblCommand.Text = "Command: " + command;
            lblFilePath.Text = "File: " + filePath;

            // For a missing file, the three version labels simply stay blank.
            if (File.Exists(filePath))
            {
                FileVersionInfo fvInfo = FileVersionInfo.GetVersionInfo(filePath);
                lblDescription.Text = "Description: " + fvInfo.FileDescription;
                lblCompany.Text = "Publisher: " + fvInfo.CompanyName;
                lblVersion.Text = "Version: " + fvInfo.FileVersion;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
