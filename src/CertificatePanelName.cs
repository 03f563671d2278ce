using System.Windows.Forms;

namespace CertificateManager
{
    /// <summary>
    /// The name page of the commissioning: the operator types the dock's common name here.
    /// </summary>
    public partial class CertificatePanelName : UserControl
    {
        private RequestDetail _ActiveDetail = null;

        public CertificatePanelName()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The request being edited; setting it shows its common name in the box.
        /// </summary>
        public RequestDetail ActiveDetail
        {
            get { return _ActiveDetail; }
            set
            {
                _ActiveDetail = value;
                txtCommonName.Text = value == null ? string.Empty : value.CommonName;
            }
        }

        /// <summary>
        /// Returns the active request, or a new one when there is none, with the common name
        /// taken from the box.
        /// </summary>
        public RequestDetail GetRequest()
        {
            RequestDetail request = _ActiveDetail ?? new RequestDetail();
            request.CommonName = txtCommonName.Text;
            return request;
        }
    }
}
