using System.Windows.Forms;

namespace CertificateManager.commission
{
    /// <summary>
    /// The status page of the commissioning: a read-only view of the messages the worker reports.
    /// </summary>
    public partial class CertificateStatus : UserControl
    {
        public CertificateStatus()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Empties the view.
        /// </summary>
        public void Clear()
        {
            txtStatus.Clear();
        }

        /// <summary>
        /// Adds the text as a line of its own below the lines already shown.
        /// </summary>
        public void Append(string text)
        {
            if (txtStatus.TextLength > 0)
            {
                txtStatus.AppendText(System.Environment.NewLine);
            }
            txtStatus.AppendText(text);
        }
    }
}
