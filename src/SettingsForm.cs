/*
 * Loads every setting from the shared Configuration.Instance into the form's controls when the
 * form is built, and writes all of them back into that same instance when Save is clicked. Save
 * handlers run after the instance already holds the new values, so they can persist it directly.
 * The close button raises Close and leaves the instance as loaded. Both buttons end by closing the
 * form.
 */
using System;
using System.Windows.Forms;

namespace CertificateManager
{
    /// <summary>
    /// Edits the commissioning settings held in Configuration.Instance. Save copies the fields
    /// into it and raises Save, so the owner can write the settings file; Close leaves it as it
    /// was.
    /// </summary>
    public partial class SettingsForm : Form
    {
        public event EventHandler Save;

        /// <summary>
        /// Raised when the form is closed without saving. It hides Form.Close, so the form itself
        /// closes through base.Close.
        /// </summary>
        public new event EventHandler Close;

        public SettingsForm()
        {
            // The designer code must run first, because it creates the controls that the following
            // lines fill.
            InitializeComponent();

            Configuration config = Configuration.Instance;
            txtDockIp.Text = config.DockIp;
            txtDockUsername.Text = config.DockUsername;
            txtDockPassword.Text = config.DockPassword;
            txtCountryName.Text = config.CountryName;
            txtStateOrProvince.Text = config.StateOrProvince;
            txtLocalityName.Text = config.LocalityName;
            txtOrganizationName.Text = config.OrganizationName;
            txtOrganizationUnit.Text = config.OrganizationUnit;
            txtCertificateServer.Text = config.CertificateServer;
            txtCertificateAttributes.Text = config.CertificateAttributes;
            // Setting Value outside the control's Minimum to Maximum range throws
            // ArgumentOutOfRangeException, so a stored value outside that range stops the form
            // from being built.
            numRSAStrength.Value = config.RSAStrength;
            numDaysValid.Value = config.DaysValid;
            txtVPNServerAddress.Text = config.VPNServerAddress;
            numVPNServerPort.Value = config.VPNServerPort;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Configuration config = Configuration.Instance;
            config.DockIp = txtDockIp.Text;
            config.DockUsername = txtDockUsername.Text;
            config.DockPassword = txtDockPassword.Text;
            config.CountryName = txtCountryName.Text;
            config.StateOrProvince = txtStateOrProvince.Text;
            config.LocalityName = txtLocalityName.Text;
            config.OrganizationName = txtOrganizationName.Text;
            config.OrganizationUnit = txtOrganizationUnit.Text;
            config.CertificateServer = txtCertificateServer.Text;
            config.CertificateAttributes = txtCertificateAttributes.Text;
            // The cast drops any fraction toward zero, so 2048.7 becomes 2048.
            config.RSAStrength = (int)numRSAStrength.Value;
            config.DaysValid = (int)numDaysValid.Value;
            config.VPNServerAddress = txtVPNServerAddress.Text;
            config.VPNServerPort = (int)numVPNServerPort.Value;

            // Handlers run while the form is still open.
            if (Save != null)
            {
                Save(this, e);
            }
            base.Close();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            if (Close != null)
            {
                // Configuration.Instance has not changed here, since values are copied into it
                // only on Save.
                Close(this, e);
            }
            base.Close();
        }
    }
}
