/*
 * Sends a certificate signing request to a certificate authority through the Windows certificate
 * COM libraries and shows the result in the text box. The submit button reads client.csr, strips
 * its armor with RegexUtils.CleanRequest and submits it. An issued result appends the certificate
 * and the CA certificate to the text box, while a pending result stores the request id. The
 * retrieve button later polls the authority with that stored id, so it depends on an earlier
 * pending submission. GenerateCertificateRequest builds a new key pair and a PKCS#10 request with
 * the enrollment API.
 */
using CERTCLILib;
using CERTENROLLLib;
using System;
using System.Windows.Forms;
using System.Text;
using System.IO;
namespace CertificateManager
{
    public partial class RequestForm : Form
    {
        /// <summary>
        /// Object identifiers for the server and client authentication extended key usages. Only
        /// the client one is put into the request that GenerateCertificateRequest builds.
        /// </summary>
        const string EXT_SERVER_AUTH = "1.3.6.1.5.5.7.3.1";
        const string EXT_CLIENT_AUTH = "1.3.6.1.5.5.7.3.2";

        /// <summary>
        /// These are flag and disposition values for the certificate request COM calls. The results
        /// of Submit and RetrievePending are compared against CR_DISP_ISSUED and
        /// CR_DISP_UNDER_SUBMISSION.
        /// </summary>
        const int CC_UIPICKCONFIG = 0x1;
        const int CC_LOCALCONFIG = 0x00000004;
        const int CR_IN_BASE64 = 0x1;
        const int CR_IN_FORMATANY = 0x0;
        const int CR_IN_PKCS10 = 0x00000100;
        const int CR_DISP_ISSUED = 0x00000003;
        const int CR_DISP_UNDER_SUBMISSION = 0x00000005;
        const int CR_OUT_BASE64 = 0x1;
        const int CR_OUT_CHAIN = 0x100;
        const int CC_DEFAULTCONFIG = 0x00000000;

        /// <summary>
        /// This is set only when a submission comes back pending. CheckRequest passes it to
        /// RetrievePending, so it stays 0 until a pending submit.
        /// </summary>
        int RequestId = 0;

        string RequestString = string.Empty;


        public RequestForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Call this only after an issued disposition, on the same CCertRequest object that
        /// received it. GetCertificate and GetCACertificate read the result of that object's last
        /// Submit or RetrievePending. Each string is appended on its own new line. If a call fails,
        /// a message box is shown and any text already appended stays.
        /// </summary>
        private void HandleSignedCertificate(CCertRequest objCertRequest, String caConfig)
        {
            try
            {
                String responseCertificateString;
                responseCertificateString
                    = objCertRequest.GetCertificate(0);
                this.richTextBox1.Text += "\n" + responseCertificateString;


                String caCertificateString;
                caCertificateString = objCertRequest.GetCACertificate(CC_DEFAULTCONFIG, caConfig, 0);
                this.richTextBox1.Text += "\n" + caCertificateString;
            }
            catch (Exception exCert)
            {
                MessageBox.Show(exCert.Message);
            }
        }

        /// <summary>
        /// The request must already be bare base64, which CR_IN_BASE64 tells Submit, and the
        /// configured attributes go in as the attribute string. The disposition picks one of three
        /// paths. Issued shows the certificate at once, pending records the id for CheckRequest,
        /// and anything else reports the disposition message and the last status.
        /// </summary>
        private void SubmitRequest(string request)
        {
            //Creating new object instances.
            CCertRequest objCertRequest = new CCertRequestClass();
           
            string caConfig;
            String requestString;
            Int32 requestDisposition;
            String strRequestStatus;

            // The configured attributes, which name the certificate template; passed to Submit as
            // its attributes argument.
            string certTemplateName = Configuration.Instance.CertificateAttributes;

            lblInfo.Text = "Submitting request...";
            try
            {
              

                //Submitting request.
                requestString = request;
                // The authority is named in the host-backslash-CA-name form that Submit and
                // RetrievePending take.
                caConfig = "10.15.2.107\\example-ca";
                requestDisposition = objCertRequest.Submit(
                  CR_IN_BASE64,
                  requestString,
                  certTemplateName,
                  caConfig);

                if (CR_DISP_ISSUED == requestDisposition)
                {
                    HandleSignedCertificate(objCertRequest, caConfig);

                }
                else if (CR_DISP_UNDER_SUBMISSION == requestDisposition)
                {
                    strRequestStatus = objCertRequest.GetDispositionMessage();
                    MessageBox.Show("The submission is pending: "
                        + strRequestStatus + " for: " + objCertRequest.GetRequestId().ToString());
                    // RequestId is the value that later retrieval uses. It is saved only in this
                    // branch, so an issued or failed submit leaves the previous value in place.
                    RequestId = objCertRequest.GetRequestId();
                    RequestString = objCertRequest.GetRequestIdString();
                    lblInfo.Text = "Submitted successfully!";
                }
                else //if denied or failed.
                {
                    strRequestStatus = objCertRequest.GetDispositionMessage();
                    MessageBox.Show("The submission failed: " + strRequestStatus);
                    MessageBox.Show("Last status: "
                        + objCertRequest.GetLastStatus().ToString());
                    lblInfo.Text = "Submission failed!";
                }
               
            }
            catch (Exception ex)
            {
                // A COM failure inside Submit lands here, and the label keeps its "Submitting
                // request..." text.
                Console.WriteLine(ex);
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Polls the authority for the request saved in RequestId, using a fresh CCertRequest whose
        /// state comes from RetrievePending. The branches mirror SubmitRequest but never change
        /// RequestId, so the button can be pressed again while the request is still pending.
        /// </summary>
        private void CheckRequest()
        {
            //Creating new object instances.
            CCertRequest objCertRequest = new CCertRequestClass();

            lblInfo.Text = "Check status of certificate...";

            try
            {

                //Retrieving request.
                string caConfig = "10.15.2.107\\example-ca";
                Int32 requestStatus = objCertRequest.RetrievePending(
                  RequestId,
                  caConfig);

                if (CR_DISP_ISSUED == requestStatus)
                {
                    HandleSignedCertificate(objCertRequest, caConfig);

                }
                else if (CR_DISP_UNDER_SUBMISSION == requestStatus)
                {
                    string strRequestStatus = objCertRequest.GetDispositionMessage();
                    MessageBox.Show("The submission is still pending: "
                        + strRequestStatus + " for: " + objCertRequest.GetRequestId().ToString());
                    lblInfo.Text = "Still pending.";
                }
                else //if denied or failed.
                {
                    
                    string strRequestStatus = objCertRequest.GetDispositionMessage();
                    MessageBox.Show("The submission failed: " + strRequestStatus);
                    MessageBox.Show("Last status: "
                        + objCertRequest.GetLastStatus().ToString());
                    lblInfo.Text = "Signing failed";
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                MessageBox.Show(ex.Message);
            }
        }

        private void BtnSubmitRequest_Handler(object sender, EventArgs e)
        {
            // open local csr
            byte[] dataIn = File.ReadAllBytes("client.csr");
            string request = Encoding.UTF8.GetString(dataIn);
            // File.ReadAllBytes throws if client.csr is absent from the working directory, and
            // that happens before anything is submitted. CleanRequest then removes the BEGIN and
            // END markers so that Submit receives only base64.
            request = RegexUtils.CleanRequest(request);
            // submit csr to ca
            SubmitRequest(request);
            
        }

        private void BtnRetrieveCertificate_Handler(object sender, EventArgs e)
        {
            CheckRequest();
        }

        /// <summary>
        /// Builds a new 2048-bit, exportable, user-context signature key. It wraps the key in a
        /// PKCS#10 request with key usage, a client-authentication extended key usage, a fixed
        /// subject and a SHA512 hash. It then appends the base64 request to the text box and writes
        /// it to the console.
        /// </summary>
        private void GenerateCertificateRequest()
        {

            CCspInformations objCSPInfos = new CCspInformationsClass();
            // The provider list from AddAvailableCsps is attached to the key before Create, along
            // with the named provider it uses.
            objCSPInfos.AddAvailableCsps();

            CX509PrivateKey objPrivateKey = new CX509PrivateKeyClass();
            objPrivateKey.ProviderName = "Microsoft Enhanced RSA and AES Cryptographic Provider";
            objPrivateKey.MachineContext = false;
            objPrivateKey.Length = 2048;
            objPrivateKey.KeySpec = X509KeySpec.XCN_AT_SIGNATURE;
            objPrivateKey.ExportPolicy = X509PrivateKeyExportFlags.XCN_NCRYPT_ALLOW_EXPORT_FLAG;
            objPrivateKey.CspInformations = objCSPInfos;
            objPrivateKey.Create();

            //Private key container created.

            CObjectId objHashAlg = new CObjectIdClass();
            objHashAlg.InitializeFromAlgorithmName(
              ObjectIdGroupId.XCN_CRYPT_HASH_ALG_OID_GROUP_ID,
              ObjectIdPublicKeyFlags.XCN_CRYPT_OID_INFO_PUBKEY_ANY,
              AlgorithmFlags.AlgorithmFlagsNone,
              "SHA512");

            CObjectIds objOIDs = new CObjectIdsClass();

            //KeyUsage
            CX509ExtensionKeyUsage objKeyUsageExt = new CX509ExtensionKeyUsageClass();
            // The four usages are OR-ed into one bit mask inside a single key usage extension.
            objKeyUsageExt.InitializeEncode(X509KeyUsageFlags.XCN_CERT_KEY_ENCIPHERMENT_KEY_USAGE | X509KeyUsageFlags.XCN_CERT_DIGITAL_SIGNATURE_KEY_USAGE
                | X509KeyUsageFlags.XCN_CERT_DATA_ENCIPHERMENT_KEY_USAGE | X509KeyUsageFlags.XCN_CERT_NON_REPUDIATION_KEY_USAGE);

            CX509ExtensionEnhancedKeyUsage objExtEKU =
               new CX509ExtensionEnhancedKeyUsageClass();

            // client
            
            CObjectId objOIDClientAuth = new CObjectIdClass();
            objOIDClientAuth.InitializeFromValue(EXT_CLIENT_AUTH);
            objOIDs.Add(objOIDClientAuth);
          

            

            // The extension is encoded from the OID list as it stands at this point, so an OID
            // added to objOIDs afterwards would not appear in it.
            objExtEKU.InitializeEncode(objOIDs);

            CX509CertificateRequestPkcs10 objPKCS10 = new CX509CertificateRequestPkcs10Class();


            // The third argument is the template name, and passing an empty string builds the
            // request without a template.
            objPKCS10.InitializeFromPrivateKey(
              X509CertificateEnrollmentContext.ContextUser,
              objPrivateKey,
              String.Empty);

            CX500DistinguishedName objDN = new CX500DistinguishedNameClass();

            //Subject.
            String strDN = "CN=Cheese";

            objDN.Encode(strDN, X500NameFlags.XCN_CERT_NAME_STR_NONE);

            //Set the subject.
            objPKCS10.Subject = objDN;

            objPKCS10.X509Extensions.Add((CX509Extension)objKeyUsageExt); //add the key usage.
            objPKCS10.X509Extensions.Add((CX509Extension)objExtEKU); //add the EKU.

            objPKCS10.HashAlgorithm = objHashAlg;
            // Encode has to come after the subject, the extensions and the hash algorithm are set,
            // because it builds the signed request from them. CheckSignature then verifies that
            // signature against the request's own key.
            objPKCS10.Encode();

            objPKCS10.CheckSignature(Pkcs10AllowedSignatureTypes.AllowedKeySignature);

            CX509Enrollment objEnroll = new CX509EnrollmentClass();

            objEnroll.InitializeFromRequest(objPKCS10);

            objEnroll.CertificateFriendlyName = "cheese";


            //Enrollment process.
            string csr = objEnroll.CreateRequest(EncodingType.XCN_CRYPT_STRING_BASE64);
            objEnroll.Enroll();

            this.richTextBox1.Text += "\n"+ csr;
            Console.WriteLine(csr);
        }
    }
}
