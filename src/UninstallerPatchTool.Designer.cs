namespace RDA.UninstallerPatchTool
{
    partial class UninstallerPatchTool
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblStartUninstallTitle = new System.Windows.Forms.Label();
            this.lblStartUninstallA = new System.Windows.Forms.Label();
            this.lblUninstallFinish = new System.Windows.Forms.Label();
            this.lblPatchInfo = new System.Windows.Forms.Label();
            this.btnUninstall = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblStartUninstallTitle
            // 
            this.lblStartUninstallTitle.Name = "lblStartUninstallTitle";
            this.lblStartUninstallTitle.Text = "RDA Uninstall";
            this.lblStartUninstallTitle.Visible = false;
            // 
            // lblStartUninstallA
            // 
            this.lblStartUninstallA.Name = "lblStartUninstallA";
            this.lblStartUninstallA.Text = "RDA will now be removed from this computer.";
            this.lblStartUninstallA.Visible = false;
            // 
            // lblUninstallFinish
            // 
            this.lblUninstallFinish.Name = "lblUninstallFinish";
            this.lblUninstallFinish.Text = "The RDA uninstaller has finished.";
            this.lblUninstallFinish.Visible = false;
            // 
            // lblPatchInfo
            // 
            this.lblPatchInfo.Location = new System.Drawing.Point(12, 12);
            this.lblPatchInfo.Name = "lblPatchInfo";
            this.lblPatchInfo.Size = new System.Drawing.Size(360, 60);
            this.lblPatchInfo.Text = "RDA still has your user folders moved or still manages this system. Restore your folders and system settings in RDA before you remove it.";
            // 
            // btnUninstall
            // 
            this.btnUninstall.Location = new System.Drawing.Point(216, 85);
            this.btnUninstall.Name = "btnUninstall";
            this.btnUninstall.Size = new System.Drawing.Size(75, 23);
            this.btnUninstall.Text = "Uninstall";
            this.btnUninstall.Click += new System.EventHandler(this.btnUninstall_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(297, 85);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // UninstallerPatchTool
            // 
            this.AcceptButton = this.btnUninstall;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(384, 120);
            this.Controls.Add(this.lblStartUninstallTitle);
            this.Controls.Add(this.lblStartUninstallA);
            this.Controls.Add(this.lblUninstallFinish);
            this.Controls.Add(this.lblPatchInfo);
            this.Controls.Add(this.btnUninstall);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UninstallerPatchTool";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.Label lblStartUninstallTitle;
        public System.Windows.Forms.Label lblStartUninstallA;
        public System.Windows.Forms.Label lblUninstallFinish;
        private System.Windows.Forms.Label lblPatchInfo;
        private System.Windows.Forms.Button btnUninstall;
        private System.Windows.Forms.Button btnClose;
    }
}
