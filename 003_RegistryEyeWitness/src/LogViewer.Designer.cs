namespace RegistryEyeWitness
{
    partial class LogViewer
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

        private void InitializeComponent()
        {
            this.rtxbLog = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // rtxbLog
            // 
            this.rtxbLog.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtxbLog.ForeColor = System.Drawing.SystemColors.WindowText;
            this.rtxbLog.Location = new System.Drawing.Point(7, 18);
            this.rtxbLog.Name = "rtxbLog";
            this.rtxbLog.ReadOnly = true;
            this.rtxbLog.Size = new System.Drawing.Size(621, 364);
            this.rtxbLog.TabIndex = 0;
            this.rtxbLog.Text = "";
            this.rtxbLog.Click += new System.EventHandler(this.rtxbLog_Click);
            // 
            // LogViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(645, 394);
            this.Controls.Add(this.rtxbLog);
            this.Name = "LogViewer";
            this.Text = "Log Viewer";
            this.Load += new System.EventHandler(this.LogViewer_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.RichTextBox rtxbLog;
    }
}
