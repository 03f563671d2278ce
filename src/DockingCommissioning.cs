/*
 * Commissions a docking station through a two-screen wizard. The user first enters a common name.
 * A BackgroundWorker then connects to the dock over SSH, has it generate a certificate signing
 * request, and submits that request to a Windows certificate authority through the CertCli COM
 * interfaces. It waits until the certificate is issued, uploads the certificate, CA certificate
 * and chain by SFTP, tells the dock to install them and records the result. One RequestDetail is
 * passed to the worker, changed at each step and handed back as progress state and final result;
 * the UI thread renders it through the status panel. Configuration.Instance supplies dock
 * credentials, CA server and subject defaults, and SubmitRequest writes the chosen CA
 * configuration back into it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;

using CERTCLILib;
using CERTENROLLLib;
using CertificateManager.commission;
using Renci.SshNet;

namespace CertificateManager
{
    public partial class DockingCommissioning : Form
    {
        /// <summary>
        /// The two wizard screens: COMMON_NAME shows the name-entry panel, SUBMIT shows the status
        /// panel.
        /// </summary>
        private enum eCommissionState
        {
            COMMON_NAME = 0,
            SUBMIT,
        }
        private eCommissionState _CurrentState = eCommissionState.COMMON_NAME;
        /// <summary>
        /// The setter runs the matching Enter method on every assignment, even when the value does
        /// not change, so assigning this property is how screens are switched; the getter has no
        /// side effects.
        /// </summary>
        private eCommissionState CurrentState
        {
            set
            {
                _CurrentState = value;
                switch (_CurrentState)
                {
                    case eCommissionState.COMMON_NAME:
                        EnterStateCommonName();
                        break;
                    case eCommissionState.SUBMIT:
                        EnterStateSubmit();
                        break;
                    default:
                        break;
                }
            }
            get { return _CurrentState; }
        }
        /// <summary>
        /// The request being edited and later submitted; btnNext_Click replaces it with the panel's
        /// result and ResetActiveRequest replaces it with a fresh one.
        /// </summary>
        private RequestDetail _ActiveRequest = new RequestDetail();

        /// <summary>
        /// Extended key usage object identifiers for TLS server and client authentication.
        /// </summary>
        private const string EXT_SERVER_AUTH = "1.3.6.1.5.5.7.3.1";
        private const string EXT_CLIENT_AUTH = "1.3.6.1.5.5.7.3.2";

        /// <summary>
        /// Flags for ICertConfig.GetConfig; CC_UIPICKCONFIG makes it show a dialog in which the
        /// user picks a CA.
        /// </summary>
        private const int CC_DEFAULTCONFIG = 0;
        private const int CC_UIPICKCONFIG = 0x1;
        private const int CC_LOCALCONFIG = 0x4;

        /// <summary>
        /// Input flags for ICertRequest.Submit; CR_IN_BASE64 is the one passed, so the CSR must be
        /// base64 text.
        /// </summary>
        private const int CR_IN_BASE64 = 0x1;
        private const int CR_IN_FORMATANY = 0;
        private const int CR_IN_PKCS10 = 0x100;

        /// <summary>
        /// Output flags for GetCertificate and GetCACertificate; 0 yields base64 with BEGIN/END
        /// header lines, and CR_OUT_CHAIN adds the certificate chain as PKCS #7.
        /// </summary>
        private const int CR_OUT_BASE64HEADER = 0;
        private const int CR_OUT_BASE64 = 0x1;
        private const int CR_OUT_BINARY = 0x2;
        private const int CR_OUT_CHAIN = 0x100;

        /// <summary>
        /// Disposition codes returned by Submit and RetrievePending; only ISSUED and
        /// UNDER_SUBMISSION are handled as progress, and every other code becomes a failure.
        /// </summary>
        private const int CR_DISP_DENIED = 0;
        private const int CR_DISP_ERROR = 0x1;
        private const int CR_DISP_INCOMPLETE = 0x2;
        private const int CR_DISP_ISSUED = 0x3;
        private const int CR_DISP_ISSUED_OUT_OF_BAND = 0x4;
        private const int CR_DISP_UNDER_SUBMISSION = 0x5;

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(DockingCommissioning));

        /// <summary>
        /// Port used for both the SSH command session and the SFTP session.
        /// </summary>
        private const int SSH_PORT = 22;
        /// <summary>
        /// Recreated on each worker run; it stays open across all dock commands, from CSR
        /// generation to confirmation.
        /// </summary>
        private Renci.SshNet.SshClient ssh;
        private Renci.SshNet.SftpClient sshFTP;

        /// <summary>
        /// Names the commissioning steps; btnNext_Click sets CONNECT_DOCK and the worker sets
        /// GENERATE_REQUEST.
        /// </summary>
        private enum eState
        {
            REQUEST_CN = 0,
            CONNECT_DOCK,
            GENERATE_REQUEST,
            SUBMIT_TO_CA,
            CHECK_PENDING,
            UPDATE_DOCK,
            FINISH
        }

        private eState State = eState.REQUEST_CN;
        private RequestDetail Details = new RequestDetail();

        /// <summary>
        /// Runs Worker_DoWork off the UI thread; because the form creates it, its progress and
        /// completion handlers run on the UI thread and may touch controls.
        /// </summary>
        private BackgroundWorker Worker = new BackgroundWorker();

        public event CommissionSuccessHandler CommissionSuccess;

        /// <summary>
        /// Subscribers receive the RequestDetail of the commissioning run.
        /// </summary>
        public delegate void CommissionSuccessHandler(RequestDetail details);

        private SettingsForm SettingsForm = null;

        /// <summary>
        /// InitializeComponent must run first because the CurrentState setter touches controls.
        /// ResetActiveRequest reads Configuration.Instance before DockingCommissioning_Load has
        /// called Load; btnNext_Click applies the defaults again, so values loaded later still
        /// reach the submitted request.
        /// </summary>
        public DockingCommissioning()
        {
            InitializeComponent();

            ResetActiveRequest();

            Worker.WorkerReportsProgress = true;
            Worker.WorkerSupportsCancellation = true;
            Worker.ProgressChanged += Worker_ProgressChanged;
            Worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            Worker.DoWork += Worker_DoWork;

            // Runs EnterStateCommonName, which binds _ActiveRequest to the name panel and hides
            // the status panel.
            CurrentState = eCommissionState.COMMON_NAME;
        }

        /// <summary>
        /// Reads the stored configuration each time the form loads, before the user can press Next.
        /// </summary>
        private void DockingCommissioning_Load(object sender, EventArgs e)
        {
            Configuration.Instance.Load();
        }

        /// <summary>
        /// Runs on the UI thread after Worker_DoWork returns and turns the final IssueStatus into
        /// user-facing text. Worker_DoWork sets e.Result first, so every early return still
        /// delivers the request here. For example, if ssh.Connect throws, the status is
        /// CLIENT_CONNECT_FAILED and the USB hint is shown. Statuses without a case leave the last
        /// progress text in place.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A worker that threw has no result; its failure is shown as a general fault.
            RequestDetail r = e.Error == null ? (RequestDetail)e.Result : new RequestDetail { IssueStatus = RequestDetail.eIssueStatus.GENERAL_FAULT };
            
            switch (r.IssueStatus)
            {
                case RequestDetail.eIssueStatus.CLIENT_CONNECT_FAILED:
                    certificateStatus.Clear();
                    certificateStatus.Append("Commissioning failed.");
                    certificateStatus.Append("Could not connect to docking station.");
                    certificateStatus.Append("Please make sure the docking station is connected via USB.");
                    certificateStatus.Append("Please click “back” to try again.");
                    break;
                case RequestDetail.eIssueStatus.RX_CLIENT_FAILED:
                    certificateStatus.Clear();
                    certificateStatus.Append("Commissioning failed.");
                    certificateStatus.Append("Could not retrieve signing request from the docking station.");
                    certificateStatus.Append("Please click “back” to try again.");
                    break;
                case RequestDetail.eIssueStatus.CA_SERVER_CONNECT_FAIL:
                    certificateStatus.Clear();
                    certificateStatus.Append("Commissioning failed.");
                    certificateStatus.Append("Could not connect to Certificate Authority.");
                    certificateStatus.Append("Please click “back” to try again.");
                    break;
                case RequestDetail.eIssueStatus.CA_SERVER_SIGN_FAIL:
                    certificateStatus.Clear();
                    certificateStatus.Append("Commissioning failed.");
                    certificateStatus.Append("Certificate server could not sign request.");
                    certificateStatus.Append("Please click “back” to try again.");
                    break;
                case RequestDetail.eIssueStatus.CA_ISSUE_FAILED:
                    certificateStatus.Clear();
                    certificateStatus.Append("Commissioning failed.");
                    certificateStatus.Append("Certificate server could not issue request.");
                    certificateStatus.Append("Please click “back” to try again.");
                    break;
                case RequestDetail.eIssueStatus.CA_RETRIEVE_FAILED:
                    certificateStatus.Clear();
                    certificateStatus.Append("Commissioning failed.");
                    certificateStatus.Append("Could not retrieve certificates from Certificate Authority server.");
                    certificateStatus.Append("Please click “back” to try again.");
                    break;
                case RequestDetail.eIssueStatus.COMMISSIONED:
                    certificateStatus.Clear();
                    certificateStatus.Append("Commissioning successful.");
                    certificateStatus.Append("Docking station now ready for use.");
                    break;
                case RequestDetail.eIssueStatus.GENERAL_FAULT:
                    certificateStatus.Clear();
                    certificateStatus.Append("Commissioning failed.");
                    certificateStatus.Append("Please click “back” to try again.");
                    break;
            }
            // Both buttons are re-enabled whatever the outcome, so Next can restart the wizard and
            // Back can return to name entry.
            WorkerStopped();
        }

        /// <summary>
        /// Runs on the UI thread for each ReportProgress call. UserState is the same object the
        /// worker keeps changing, so the fields read here are whatever the worker has set by the
        /// time this handler runs. The percentage is ignored.
        /// </summary>
        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            RequestDetail r = (RequestDetail)e.UserState;

            // Clearing first means the panel holds only the current step's text plus any Message,
            // not a running history.
            certificateStatus.Clear();
            switch (r.IssueStatus)
            {
                case RequestDetail.eIssueStatus.CLIENT_CONNECT:
                    certificateStatus.Append("Connecting to docking station...");
                    break;
                case RequestDetail.eIssueStatus.RX_CLIENT_REQUEST_SUCCESS:
                    certificateStatus.Append("Successfully retrieved client certificate request.");
                    break;
            }
            if (!string.IsNullOrEmpty(r.Message)) { 
                certificateStatus.Append(r.Message);
            }
        }

        /// <summary>
        /// Submits the base64 CSR with the configured attribute string. It returns true when the CA
        /// issues the certificate at once or queues it for approval, and records the request ID for
        /// later polling. It returns false with CA_ISSUE_FAILED for any other disposition, or with
        /// CA_SERVER_CONNECT_FAIL and the exception text if a COM call throws.
        /// </summary>
        private bool SubmitRequest(string csr, RequestDetail request)
        {
            bool success = false;
            CCertConfig config = new CCertConfig();
            CCertRequest cert = new CCertRequest();

            string strConfig;
            string strPKCS10;
            int dispositionValue;
            string dispositionValueString;
            // From: https://docs.microsoft.com/en-us/windows/desktop/api/CertCLI/nn-certcli-icertrequest
            // Secondary attributes ("SAN:") go at the end of the attributes, with a carriage return to start. Example: "SAN:dns=web2.domain.com&dns=web2&upn=sra%40domain.com"
            string attribs = Configuration.Instance.CertificateAttributes;
            try
            {
                strPKCS10 = csr;

                // With no configured server the user picks a CA in a dialog. The choice is saved
                // after Submit succeeds, so CheckRequest and HandleSignedCertificate use it
                // without asking again.
                if (string.IsNullOrEmpty(Configuration.Instance.CertificateServer))
                {
                    strConfig = config.GetConfig(CC_UIPICKCONFIG);
                }
                else
                {
                    strConfig = Configuration.Instance.CertificateServer;
                }

                dispositionValue = cert.Submit(CR_IN_BASE64, strPKCS10, attribs, strConfig);
                // Stored only after Submit returns; if Submit throws, the picked configuration is
                // not kept and the next call prompts again.
                Configuration.Instance.CertificateServer = strConfig;

                dispositionValueString = cert.GetDispositionMessage();
                if (log.IsDebugEnabled)
                {
                    log.Debug(string.Format("Disposition response was: {0}", dispositionValueString));
                }

                // For example, disposition 3 gives CA_ISSUED and 5 gives CA_ACCEPTED_PENDING; 0
                // (denied) or 1 (error) falls to CA_ISSUE_FAILED.
                if (dispositionValue == CR_DISP_ISSUED) // Issued
                {
                    request.RequestId = cert.GetRequestId();
                    request.RequestString = cert.GetRequestIdString();
                    request.IssueStatus = RequestDetail.eIssueStatus.CA_ISSUED;
                    success = true;
                }
                else if (dispositionValue == CR_DISP_UNDER_SUBMISSION) // Waiting for approval
                {
                    request.RequestId = cert.GetRequestId();
                    request.RequestString = cert.GetRequestIdString();
                    request.IssueStatus = RequestDetail.eIssueStatus.CA_ACCEPTED_PENDING;
                    success = true;
                }
                else
                {
                    request.IssueStatus = RequestDetail.eIssueStatus.CA_ISSUE_FAILED;
                }
            }
            catch (Exception e)
            {
                log.Error(e);
                request.IssueStatus = RequestDetail.eIssueStatus.CA_SERVER_CONNECT_FAIL;
                request.Message = e.Message;
            }
            return success;
        }

        /// <summary>
        /// Polls the CA once for request.RequestId and reports only through request.IssueStatus:
        /// issued gives CA_ISSUED, still queued gives CA_ACCEPTED_PENDING, any other disposition
        /// gives CA_ISSUE_FAILED, and an exception gives CA_SERVER_CONNECT_FAIL with its message.
        /// Worker_DoWork's wait loop stops on either failure status.
        /// </summary>
        private void CheckRequest(RequestDetail request)
        {
            CCertConfig config = new CCertConfig();
            CCertRequest cert = new CCertRequest();
            try
            {
                string strConfig;
                if (string.IsNullOrEmpty(Configuration.Instance.CertificateServer))
                {
                    strConfig = config.GetConfig(CC_UIPICKCONFIG);
                }
                else
                {
                    strConfig = Configuration.Instance.CertificateServer;
                }

                int checkValue = cert.RetrievePending(request.RequestId, strConfig);
                if (CR_DISP_ISSUED != checkValue)
                {
                    string dispositionValueString = cert.GetDispositionMessage();
                    if (CR_DISP_UNDER_SUBMISSION == checkValue)
                    {
                        request.IssueStatus = RequestDetail.eIssueStatus.CA_ACCEPTED_PENDING;
                        return;
                    }
                    request.IssueStatus = RequestDetail.eIssueStatus.CA_ISSUE_FAILED;
                    return;
                }
                request.IssueStatus = RequestDetail.eIssueStatus.CA_ISSUED;
            }
            catch (Exception e)
            {
                log.Error(e);
                request.IssueStatus = RequestDetail.eIssueStatus.CA_SERVER_CONNECT_FAIL;
                request.Message = e.Message;
            }
        }

        /// <summary>
        /// Fetches the issued certificate, the CA certificate and the chain into request.
        /// RetrievePending is called on this new CCertRequest because GetCertificate returns the
        /// certificate from that object's last Submit or RetrievePending. It returns true only when
        /// the disposition is ISSUED; otherwise, or on an exception, it returns false without
        /// changing IssueStatus, and the caller records CA_RETRIEVE_FAILED.
        /// </summary>
        private bool HandleSignedCertificate(RequestDetail request)
        {
            bool success = false;
            CCertConfig config = new CCertConfig();
            CCertRequest cert = new CCertRequest();
            int checkValue;
            string strConfig = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(Configuration.Instance.CertificateServer))
                {
                    strConfig = config.GetConfig(CC_UIPICKCONFIG);
                }
                else
                {
                    strConfig = Configuration.Instance.CertificateServer;
                }

                checkValue = cert.RetrievePending(request.RequestId, strConfig);
                if (checkValue == CR_DISP_ISSUED) // Issued
                {
                    // Retrieve the issued certificate
                    string strCert = cert.GetCertificate(CR_OUT_BASE64HEADER);
                    request.CertificateIssued = strCert;

                    // Retrieve the just intermediate CA certificate
                    string strCACert = cert.GetCACertificate(0, strConfig, CR_OUT_BASE64HEADER);
                    request.CA = strCACert;

                    // Retrieve the chain certificate
                    string strChainCert = cert.GetCACertificate(0, strConfig, CR_OUT_CHAIN);
                    request.CertificateChain = strChainCert;

                    // For SERVER requests only a debug line is written; nothing beyond the three
                    // values above is retrieved.
                    if (request.RequestType == RequestDetail.eRequestType.SERVER)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("Retrieve CRL as well");
                        }
                    }
                    success = true;
                }
            }
            catch (Exception e)
            {
                log.Error(e);
            }
            return success;
        }

        /// <summary>
        /// Turns a value into one single-quoted shell word for the dock's command line. Each
        /// embedded quote closes the quoting, adds an escaped quote and reopens, so it's becomes
        /// 'it'\''s'; null becomes an empty quoted word.
        /// </summary>
        private static string ShellQuote(string value)
        {
            if (value == null)
            {
                return "''";
            }
            return "'" + value.Replace("'", "'\\''") + "'";
        }

        /// <summary>
        /// Runs the dock and CA exchange on the worker thread. Progress goes to
        /// Worker_ProgressChanged and the final request to Worker_RunWorkerCompleted; e.Result is
        /// set at once so every return path yields the request.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            RequestDetail request = (RequestDetail)e.Argument;
            e.Result = request;

            string strIPAddress = Configuration.Instance.DockIp;
            string strUsername = Configuration.Instance.DockUsername;
            string strPassword = Configuration.Instance.DockPassword;
            string strRequest = string.Empty;

            ssh = new SshClient(strIPAddress, SSH_PORT, strUsername, strPassword);
            // A newly constructed client reports not connected, so this block runs on every call.
            if (!ssh.IsConnected)
            {
                // Step 1: Connect to the dock
                // Step 2: Generate the CSR
                // Step 3: Retrieve the CSR
                try
                {
                    request.IssueStatus = RequestDetail.eIssueStatus.CLIENT_CONNECT;
                    request.Message = string.Empty;
                    // Reported at 10 with CLIENT_CONNECT, so the panel shows the connecting
                    // message while Connect blocks.
                    Worker.ReportProgress(10, request);
                    ssh.Connect();

                    State = eState.GENERATE_REQUEST;
                    // The subject is quoted with ShellQuote; key strength and validity days are
                    // inserted as they are. The command's output is not checked; failure shows up
                    // only as an empty result from retrieve_csr.
                    ssh.RunCommand(string.Format("generate_csr {0} {1} {2}", ShellQuote(request.FormatSubject()), Configuration.Instance.RSAStrength, Configuration.Instance.DaysValid));

                    // IssueStatus is still CLIENT_CONNECT here, so the panel still shows the
                    // connecting text.
                    Worker.ReportProgress(20, request);

                    Renci.SshNet.SshCommand rResult = ssh.RunCommand("retrieve_csr");
                    strRequest = rResult.Result;

                    // An empty CSR ends the run with RX_CLIENT_FAILED; e.Result already holds the
                    // request, so the completion handler shows the retrieval failure text.
                    if (string.IsNullOrEmpty(strRequest))
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("Unable to retrieve Certificate Signing Request from docking station.");
                        }
                        request.IssueStatus = RequestDetail.eIssueStatus.RX_CLIENT_FAILED;
                        Worker.ReportProgress(30, request);
                        ssh.Disconnect();
                        return;
                    }
                    request.CertificateRequest = strRequest;

                    // If the VPN server address is configured, send the VPN server configuration command here
                    if (!string.IsNullOrEmpty(Configuration.Instance.VPNServerAddress))
                    {
                        string strCommand = string.Format("config_vpn_server {0} {1}",
                            ShellQuote(Configuration.Instance.VPNServerAddress),
                            Configuration.Instance.VPNServerPort > 0 ? Configuration.Instance.VPNServerPort : 1194);
                        if (log.IsDebugEnabled)
                        {
                            log.Debug(string.Format("Configure VPN server credentials. Command: {0}", strCommand));
                        }
                        ssh.RunCommand(strCommand);
                    }

                    request.IssueStatus = RequestDetail.eIssueStatus.RX_CLIENT_REQUEST_SUCCESS;
                    Worker.ReportProgress(30, request);
                }
                catch (Exception ex)
                {
                    log.Error(ex);
                    request.IssueStatus = RequestDetail.eIssueStatus.CLIENT_CONNECT_FAILED;
                    e.Result = request;
                    return;
                }

                // Step 4: Submit the CSR to the CA
                // Step 5: Retrieve the signed CSR
                if (!string.IsNullOrEmpty(strRequest))
                {
                    strRequest = RegexUtils.CleanRequest(strRequest);
                    // On false, SubmitRequest has already set CA_ISSUE_FAILED or
                    // CA_SERVER_CONNECT_FAIL, which the else branch hands back unchanged.
                    if (SubmitRequest(strRequest, request))
                    {
                        // Now that we've submitted, check and see if it's ready
                        request.Message = "Waiting to be issued";
                        // IssueStatus is now CA_ISSUED or CA_ACCEPTED_PENDING, neither of which
                        // has a case in Worker_ProgressChanged, so only this Message appears.
                        Worker.ReportProgress(40, request);

                        // Polls every 5 seconds until the CA reports the request as issued. The
                        // loop exits early on CA_ISSUE_FAILED, and on CA_SERVER_CONNECT_FAIL, which
                        // CheckRequest sets when it throws. The loop never checks
                        // CancellationPending.
                        while (request.IssueStatus != RequestDetail.eIssueStatus.CA_ISSUED)
                        {
                            // When Submit already returned CA_ISSUED the loop body is skipped.
                            // Otherwise each pass waits 5000 ms, so a request approved 12 seconds
                            // after submission is seen on the third check, at about 15 seconds.
                            System.Threading.Thread.Sleep(5000);
                            CheckRequest(request);
                            if (request.IssueStatus == RequestDetail.eIssueStatus.CA_ISSUE_FAILED
                                || request.IssueStatus == RequestDetail.eIssueStatus.CA_SERVER_CONNECT_FAIL)
                            {
                                if (log.IsDebugEnabled)
                                {
                                    log.Debug("CheckRequest returned " + request.IssueStatus + ".");
                                }
                                e.Result = request;
                                return;
                            }
                        }

                        // Now that it's issued, retrieve it and hand back to the dock
                        request.Message = "Retrieving from CA server";
                        Worker.ReportProgress(40, request);
                        // On false the request is marked CA_RETRIEVE_FAILED below and nothing is
                        // sent to the dock.
                        bool result = HandleSignedCertificate(request);

                        if (result)
                        {
                            request.Message = "Sending signed certificate to docking station.";
                            Worker.ReportProgress(50, request);

                            if (log.IsDebugEnabled)
                                    log.Debug("Sending to docking station.");

                            // Step 6: Transmit certificate back to dock
                            try
                            {
                                if (log.IsDebugEnabled)
                                {
                                    log.Debug("Getting ready to transfer files back to docking station.");
                                }
                                // A separate SFTP session with the same credentials; the SSH
                                // command session stays open for the install and confirmation
                                // steps.
                                sshFTP = new SftpClient(strIPAddress, SSH_PORT, strUsername, strPassword);
                                sshFTP.Connect();

                                sshFTP.BufferSize = 4096;
                                // Files go under a tmp folder of the SFTP working directory, for
                                // example /root/tmp when it is /root; the folder is created if it
                                // does not exist.
                                string remote_dir = String.Format("{0}/tmp", sshFTP.WorkingDirectory);
                                if (!sshFTP.Exists(remote_dir))
                                {
                                    sshFTP.CreateDirectory(remote_dir);
                                }

                                // The PEM text is sent as UTF-8 bytes and written as
                                // certificate.cer; ca.cer and chain.p7b follow in the same way.
                                System.IO.Stream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(request.CertificateIssued));
                                string fileName = String.Format("{0}/certificate.cer", remote_dir);
                                sshFTP.UploadFile(stream, fileName);
                                if (log.IsDebugEnabled)
                                {
                                    log.Debug("Sent 'certificate.cer'.");
                                }
                                Worker.ReportProgress(60, request);

                                System.IO.Stream stream2 = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(request.CA));
                                string fileName2 = String.Format("{0}/ca.cer", remote_dir);
                                sshFTP.UploadFile(stream2, fileName2);
                                if (log.IsDebugEnabled)
                                {
                                    log.Debug("Sent 'ca.cer'.");
                                }
                                Worker.ReportProgress(70, request);

                                // The chain is optional, but progress 80 is reported whether or
                                // not it was sent.
                                if (!string.IsNullOrEmpty(request.CertificateChain))
                                {
                                    if (log.IsDebugEnabled)
                                    {
                                        log.Debug("Upload chain:");
                                        log.Debug(request.CertificateChain);
                                    }

                                    System.IO.Stream stream3 = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(request.CertificateChain));
                                    string fileName3 = String.Format("{0}/chain.p7b", remote_dir);
                                    sshFTP.UploadFile(stream3, fileName3);
                                    if (log.IsDebugEnabled)
                                    {
                                        log.Debug("Sent 'chain.p7b'.");
                                    }
                                }
                                Worker.ReportProgress(80, request);
                            }
                            catch (Exception ex2)
                            {
                                // An upload failure is shown as a dock connection failure with the
                                // exception text, and the return skips upload_csr, so the dock is
                                // not told to install anything.
                                request.IssueStatus = RequestDetail.eIssueStatus.CLIENT_CONNECT_FAILED;
                                request.Message = ex2.Message;
                                Worker.ReportProgress(80, request);
                                log.Error(ex2);
                                return;
                            }
                            finally
                            {
                                // The finally block closes the SFTP session on both the success
                                // path and the failure return.
                                if (sshFTP != null)
                                {
                                    sshFTP.Disconnect();
                                }
                            }

                            //Step 7: Signal the dock to move all the certificates where they need to go
                            if (log.IsDebugEnabled)
                            {
                                log.Debug("Execute 'upload_csr' on docking station.");
                            }
                            // upload_csr tells the dock to install the uploaded files, and sync
                            // follows; only upload_csr's output decides success.
                            SshCommand uResult = ssh.RunCommand("upload_csr");
                            ssh.RunCommand("sync");

                            bool success = false;


                            // Success needs both "DONE" in the install output and a true result
                            // from ConfirmationBatch.Confirmed; otherwise the run ends as
                            // GENERAL_FAULT.
                            if (uResult.Result.Contains("DONE"))
                            {
                                success = global::CertificateManager.Confirmation.ConfirmationBatch.Confirmed(ssh);
                            }
                            
                            // Confirmed works through this session, so it is disconnected only
                            // after the confirmation step.
                            ssh.Disconnect();

                            if (success)
                            {
                                //Step 8: Log
                                ISaveRequestDetails loggerStrategy = new CsvResultExporter();
                                // The request is passed to CsvResultExporter before it is marked
                                // COMMISSIONED.
                                loggerStrategy.Successful(request);
                                request.IssueStatus = RequestDetail.eIssueStatus.COMMISSIONED;
                                e.Result = request;
                            }
                            else
                            {
                                if (log.IsDebugEnabled)
                                    log.Debug("General fault caught.");
                                request.IssueStatus = RequestDetail.eIssueStatus.GENERAL_FAULT;
                                e.Result = request;
                            }
                        }
                        else
                        {
                            if (log.IsDebugEnabled)
                            {
                                log.Debug("Could not retrieve cerficate and/or CA chain.");
                            }
                            request.IssueStatus = RequestDetail.eIssueStatus.CA_RETRIEVE_FAILED;
                            e.Result = request;
                        }
                    }
                    else
                    {
                        e.Result = request;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites every subject field except CommonName with the configured values and clears
        /// the request ID. btnNext_Click calls this after GetRequest, so those fields always come
        /// from configuration.
        /// </summary>
        private void LoadDefaultSettings()
        {
            _ActiveRequest.CountryName = Configuration.Instance.CountryName;
            _ActiveRequest.StateOrProvince = Configuration.Instance.StateOrProvince;
            _ActiveRequest.Locality = Configuration.Instance.LocalityName;
            _ActiveRequest.OrganizationName = Configuration.Instance.OrganizationName;
            _ActiveRequest.OrganizationUnit = Configuration.Instance.OrganizationUnit;

            _ActiveRequest.RequestId = 0;
            _ActiveRequest.RequestString = string.Empty;
        }
        /// <summary>
        /// Starts a blank request carrying the configured subject defaults, used at construction
        /// and when the wizard restarts.
        /// </summary>
        private void ResetActiveRequest()
        {
            _ActiveRequest = new RequestDetail();
            LoadDefaultSettings();
        }

        /// <summary>
        /// Both panels fill panel1 at the same position, so their Visible flags decide which one is
        /// seen; binding ActiveDetail shows the current request in the name panel.
        /// </summary>
        private void EnterStateCommonName()
        {
            btnBack.Enabled = false;
            btnBack.Visible = false;

            certificatePanelName.Enabled = true;
            certificatePanelName.Visible = true;
            certificatePanelName.ActiveDetail = _ActiveRequest;

            certificateStatus.Enabled = false;
            certificateStatus.Visible = false;
        }

        /// <summary>
        /// Leaves btnNext untouched; WorkerStarting and WorkerStopped control it while a run is in
        /// progress.
        /// </summary>
        private void EnterStateSubmit()
        {
            btnBack.Enabled = true;
            btnBack.Visible = true;
            certificatePanelName.Enabled = false;
            certificatePanelName.Visible = false;

            certificateStatus.Enabled = true;
            certificateStatus.Visible = true;
        }

        /// <summary>
        /// Blocks both navigation buttons while the worker runs; WorkerStopped, called from the
        /// completion handler, restores them.
        /// </summary>
        private void WorkerStarting()
        {
            btnBack.Enabled = false;
            btnNext.Enabled = false;
            btnNext.Text = "Please wait...";
        }
        private void WorkerStopped()
        {
            btnBack.Enabled = true;
            btnNext.Enabled = true;
            btnNext.Text = "Next";
        }

        /// <summary>
        /// Next does two jobs. On the name screen it starts a commissioning run. On the status
        /// screen, once the worker has finished, it restarts the wizard with a fresh request.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            switch (CurrentState)
            {
                case eCommissionState.COMMON_NAME:
                    _ActiveRequest = certificatePanelName.GetRequest();
                    LoadDefaultSettings();
                    // Only CommonName is checked, because the other subject fields were just
                    // filled from configuration.
                    if (string.IsNullOrEmpty(_ActiveRequest.CommonName))
                    {
                        MessageBox.Show("Please enter a valid common name.");
                    }
                    else
                    {
                        CurrentState = eCommissionState.SUBMIT;
                        // Must follow the state change, because EnterStateSubmit enables Back and
                        // WorkerStarting then disables it again for the run.
                        WorkerStarting();

                        State = eState.CONNECT_DOCK;
                        // If a run were still busy no new one starts, and the buttons stay
                        // disabled until that run completes.
                        if (!Worker.IsBusy)
                        {
                            Worker.RunWorkerAsync(_ActiveRequest);
                        }
                    }
                    break;
                case eCommissionState.SUBMIT:
                    if (Worker.IsBusy)
                    {
                        MessageBox.Show("Please wait for the current operation to complete!");
                    }
                    else
                    {
                        // Resets the button text and discards the finished request before
                        // returning to name entry.
                        WorkerStopped();
                        ResetActiveRequest();

                        CurrentState = eCommissionState.COMMON_NAME;
                    }
                    break;
            }
        }

        /// <summary>
        /// Back only acts on the status screen and is disabled while the worker runs. It keeps
        /// _ActiveRequest, so the name panel shows the previous entries for a retry.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            switch (CurrentState)
            {
                case eCommissionState.COMMON_NAME:
                    break;
                case eCommissionState.SUBMIT:
                    CurrentState = eCommissionState.COMMON_NAME;
                    break;
            }
        }

        /// <summary>
        /// A new modal settings dialog is created on each click; its Save event writes the
        /// configuration to storage.
        /// </summary>
        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SettingsForm = new SettingsForm();

            this.SettingsForm.Save += SettingsForm_Save;
            this.SettingsForm.Close += SettingsForm_Close;

            this.SettingsForm.ShowDialog();
        }

        private void SettingsForm_Close(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Writes Configuration.Instance to storage; the form's later reads of configuration use
        /// the values it holds in memory.
        /// </summary>
        private void SettingsForm_Save(object sender, EventArgs e)
        {
            Configuration.Instance.Save();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutBox about = new AboutBox();
            about.ShowDialog();
        }

        /// <summary>
        /// Closes the form.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
