namespace RegistryEyeWitness
{
    partial class ChangeDetails
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblHive = new System.Windows.Forms.Label();
            this.lblPath = new System.Windows.Forms.Label();
            this.lblValueName = new System.Windows.Forms.Label();
            this.lblChangeType = new System.Windows.Forms.Label();
            this.lblCommand = new System.Windows.Forms.Label();
            this.lblNewCommand = new System.Windows.Forms.Label();
            this.lblComments = new System.Windows.Forms.Label();
            this.txtComments = new System.Windows.Forms.TextBox();
            this.btnAccept = new System.Windows.Forms.Button();
            this.btnDeny = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblHive
            // 
            this.lblHive.Location = new System.Drawing.Point(12, 12);
            this.lblHive.Name = "lblHive";
            this.lblHive.Size = new System.Drawing.Size(460, 17);
            this.lblHive.TabIndex = 0;
            // 
            // lblPath
            // 
            this.lblPath.Location = new System.Drawing.Point(12, 35);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(460, 17);
            this.lblPath.TabIndex = 1;
            // 
            // lblValueName
            // 
            this.lblValueName.Location = new System.Drawing.Point(12, 58);
            this.lblValueName.Name = "lblValueName";
            this.lblValueName.Size = new System.Drawing.Size(460, 17);
            this.lblValueName.TabIndex = 2;
            // 
            // lblChangeType
            // 
            this.lblChangeType.Location = new System.Drawing.Point(12, 81);
            this.lblChangeType.Name = "lblChangeType";
            this.lblChangeType.Size = new System.Drawing.Size(460, 17);
            this.lblChangeType.TabIndex = 3;
            // 
            // lblCommand
            // 
            this.lblCommand.Location = new System.Drawing.Point(12, 104);
            this.lblCommand.Name = "lblCommand";
            this.lblCommand.Size = new System.Drawing.Size(460, 17);
            this.lblCommand.TabIndex = 4;
            // 
            // lblNewCommand
            // 
            this.lblNewCommand.Location = new System.Drawing.Point(12, 127);
            this.lblNewCommand.Name = "lblNewCommand";
            this.lblNewCommand.Size = new System.Drawing.Size(460, 17);
            this.lblNewCommand.TabIndex = 5;
            // 
            // lblComments
            // 
            this.lblComments.Location = new System.Drawing.Point(12, 150);
            this.lblComments.Name = "lblComments";
            this.lblComments.Size = new System.Drawing.Size(460, 17);
            this.lblComments.TabIndex = 6;
            this.lblComments.Text = "Comments:";
            // 
            // txtComments
            // 
            this.txtComments.Location = new System.Drawing.Point(12, 170);
            this.txtComments.Name = "txtComments";
            this.txtComments.Size = new System.Drawing.Size(460, 60);
            this.txtComments.TabIndex = 7;
            this.txtComments.Multiline = true;
            // 
            // btnAccept
            // 
            this.btnAccept.Location = new System.Drawing.Point(316, 240);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new System.Drawing.Size(75, 23);
            this.btnAccept.TabIndex = 8;
            this.btnAccept.Text = "Accept";
            this.btnAccept.UseVisualStyleBackColor = true;
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
            // 
            // btnDeny
            // 
            this.btnDeny.Location = new System.Drawing.Point(397, 240);
            this.btnDeny.Name = "btnDeny";
            this.btnDeny.Size = new System.Drawing.Size(75, 23);
            this.btnDeny.TabIndex = 9;
            this.btnDeny.Text = "Deny";
            this.btnDeny.UseVisualStyleBackColor = true;
            this.btnDeny.Click += new System.EventHandler(this.btnDeny_Click);
            // 
            // ChangeDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 275);
            this.Controls.Add(this.lblHive);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.lblValueName);
            this.Controls.Add(this.lblChangeType);
            this.Controls.Add(this.lblCommand);
            this.Controls.Add(this.lblNewCommand);
            this.Controls.Add(this.lblComments);
            this.Controls.Add(this.txtComments);
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.btnDeny);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangeDetails";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Registry Change Detected";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblHive;
        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.Label lblValueName;
        private System.Windows.Forms.Label lblChangeType;
        private System.Windows.Forms.Label lblCommand;
        private System.Windows.Forms.Label lblNewCommand;
        private System.Windows.Forms.Label lblComments;
        private System.Windows.Forms.TextBox txtComments;
        private System.Windows.Forms.Button btnAccept;
        private System.Windows.Forms.Button btnDeny;
    }
}
