using System;
using System.Windows.Forms;

namespace RDA.UninstallerPatchTool
{
    /// <summary>
    /// The repair window, shown when the user folders are not in place or RDA managed the system.
    /// Its hidden labels also hold the texts of the tool's message boxes.
    /// </summary>
    public partial class UninstallerPatchTool : Form
    {
        public UninstallerPatchTool()
        {
            InitializeComponent();
            this.Text = lblStartUninstallTitle.Text;
        }

        private void btnUninstall_Click(object sender, EventArgs e)
        {
            Utilities.LaunchUninstallerEx();
            this.Close();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
