/*
 * Shows one screen at a time inside the window. On load it adds the menu control, subscribes to
 * its ControlChanged event and loads the shared configuration. When the menu hands over a screen,
 * the menu is hidden and the screen fills the form. A screen that implements ICustomControl is
 * unhooked, removed and disposed when it raises ControlClosing, and then the menu is shown again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CertificateManager
{
    public partial class Main : Form
    {
        public Main()
        {
            InitializeComponent();
        }

        private void btnCommissionDock_Click(object sender, EventArgs e)
        {
        }

        private MainInterface mi;
        private void Main_Load(object sender, EventArgs e)
        {
            mi = new MainInterface();
            mi.ControlChanged += mi_ControlChanged;
            this.Controls.Add(mi);
            // The configuration is loaded once per form load, after the menu has been added and
            // subscribed.
            Configuration.Instance.Load();
        }

        private void mi_ControlChanged(UserControl control, EventArgs e)
        {
            // The menu is hidden rather than removed, so it and its ControlChanged subscription
            // are still there when the screen closes.
            mi.Visible = false;
            control.Dock = DockStyle.Fill;
            control.Width = this.Width;
            control.Height = this.Height;
            control.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(control);
            if (control is ICustomControl)
            {
                (control as ICustomControl).ControlClosing += Main_ControlClosing;
            }
        }

        /// <summary>
        /// Unhooks the handler before removing and disposing the sender, so a screen that is added
        /// again is not subscribed twice. Then shows the menu again.
        /// </summary>
        private void Main_ControlClosing(object sender, EventArgs e)
        {
            if (sender is ICustomControl)
            {
                (sender as ICustomControl).ControlClosing -= Main_ControlClosing;
            }
            if (sender is UserControl)
            {
                this.Controls.Remove(sender as UserControl);
                (sender as UserControl).Dispose();
            }
            mi.Visible = true;
        }
    }
}
