/*
 * Fills the about dialog from the assembly that holds this code. The window title and the product
 * label come from its product attribute, and the version label shows the assembly version. The OK
 * button closes the form.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace CertificateManager
{
    /// <summary>
    /// Shows the product's name and version, as the assembly carries them.
    /// </summary>
    public partial class AboutBox : Form
    {
        public AboutBox()
        {
            InitializeComponent();
            Assembly assembly = Assembly.GetExecutingAssembly();
            object[] products = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
            // Only the first product attribute is read; with none, the assembly's simple name is
            // used for both title and label.
            string product = products.Length > 0 ? ((AssemblyProductAttribute)products[0]).Product : assembly.GetName().Name;
            this.Text = String.Format("About {0}", product);
            this.lblProductName.Text = product;
            this.lblVersion.Text = String.Format("Version {0}", assembly.GetName().Version);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
