/*
 * Menu control that does not show screens itself. A button click builds a new CommissionDock and
 * passes it to the ControlChanged subscribers. Because of the null check, a click with no
 * subscriber just drops the new control.
 */
using System;
using System.Windows.Forms;

namespace CertificateManager
{
    public partial class MainInterface : UserControl
    {
        public MainInterface()
        {
            InitializeComponent();
        }

        private void btnCommissionDock_Click(object sender, EventArgs e)
        {
            CommissionDock c = new CommissionDock();
            if (ControlChanged != null)
            {
                ControlChanged(c, e);
            }
        }

        public delegate void ControlChangeHandler(UserControl control, EventArgs e);
        public event ControlChangeHandler ControlChanged;
    }
}
