using System;
using System.Windows.Forms;

namespace CertificateManager
{
    /// <summary>
    /// The commissioning as a screen of Main: it shows the DockingCommissioning form inside
    /// itself and raises ControlClosing when that form closes.
    /// </summary>
    public partial class CommissionDock : UserControl, ICustomControl
    {
        public event EventHandler ControlClosing;

        private DockingCommissioning commissioning;

        public CommissionDock()
        {
            InitializeComponent();

            commissioning = new DockingCommissioning();
            commissioning.TopLevel = false;
            commissioning.FormBorderStyle = FormBorderStyle.None;
            commissioning.Dock = DockStyle.Fill;
            commissioning.FormClosed += commissioning_FormClosed;
            this.Controls.Add(commissioning);
            commissioning.Show();
        }

        private void commissioning_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (ControlClosing != null)
            {
                ControlClosing(this, e);
            }
        }
    }
}
