/*
 * Manages HTTPS certificate bindings on the local machine by reading the LocalMachine personal
 * store and running netsh http sslcert commands through cmd.exe. The constructor takes a snapshot
 * of the store's certificates as CertificateDTO objects, which callers read with
 * GetCertificateList. PerformOperations is the main path: it rejects a certificate whose expiry
 * day has passed. Then, for each port, it checks for an existing binding, deletes that binding if
 * found, and adds the new one. Failures are not thrown to the caller but collect in the shared
 * errorList, which keeps its entries across calls on the same instance and is read with
 * GetErrorList.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace CertificateManager
{
    public class CertificateOperation
    {
        /// <summary>
        /// Filled once by the constructor, so store changes made later are not reflected.
        /// </summary>
        List<CertificateDTO> certificateList = new List<CertificateDTO>();
        /// <summary>
        /// Written by every operation and never cleared, so entries from earlier calls remain.
        /// </summary>
        List<ErrorDTO> errorList = new List<ErrorDTO>();
        public CertificateOperation()
        {
            // The store is opened read-only. Any exception while opening or enumerating it is only
            // printed to the console, leaving certificateList with whatever was added before the
            // exception, possibly nothing.
            X509Store certStore = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            try
            {
                certStore.Open(OpenFlags.ReadOnly);
                foreach (var cert in certStore.Certificates)
                {
                    CertificateDTO certificateDTO = new CertificateDTO();
                    certificateDTO.certificateName = cert.Subject;
                    certificateDTO.expiryDate = cert.NotAfter;
                    certificateDTO.thumbPrint = cert.Thumbprint;
                    certificateList.Add(certificateDTO);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
            }
            finally { certStore.Close(); }
        }

        public List<CertificateDTO> GetCertificateList()
        {
            // Returns the field itself, so changes the caller makes are seen by this instance.
            return certificateList;
        }

        public List<ErrorDTO> GetErrorList()
        {
            return errorList;
        }


        /// <summary>
        /// Lists the ports whose binding uses the given thumbprint by parsing the whole netsh http
        /// show sslcert output. The hash is trimmed and then compared case-sensitively, so it must
        /// match the case netsh prints.
        /// </summary>
        public List<string> findCertificateWisePortBind(String certificateHash)
        {

            string findPortBindingCommand = "netsh http show sslcert";

            List<String> returnPortList = new List<string>();

            Process findPortBindingProcess = new Process();
            findPortBindingProcess.StartInfo.FileName = "cmd.exe";
            findPortBindingProcess.StartInfo.Arguments = "/c " + findPortBindingCommand;
            findPortBindingProcess.StartInfo.UseShellExecute = false;
            findPortBindingProcess.StartInfo.RedirectStandardOutput = true;
            findPortBindingProcess.StartInfo.RedirectStandardError = true;
            findPortBindingProcess.Start();
            var outputDataStringBuilder = new System.Text.StringBuilder();
            // ReadLine strips line breaks and nothing is inserted between lines, so the combined
            // text keeps only the spacing inside each line, which the parsing below depends on.
            while (findPortBindingProcess != null && !findPortBindingProcess.StandardOutput.EndOfStream)
            {
                outputDataStringBuilder.Append(findPortBindingProcess.StandardOutput.ReadLine());
            }

            var portBindingInfo = outputDataStringBuilder.ToString();
            
            // Each binding block starts at an "IP:port" label, so splitting on it gives one piece
            // per binding, plus the header text before the first label.
            foreach (string portInfo in portBindingInfo.Split(new string[] { "IP:port" }, StringSplitOptions.None))
            {
                // A piece that is too short or shaped differently, such as the header, throws an
                // index error that the empty catch swallows, so that piece is skipped.
                try
                {
                    // Fields are separated by runs of four spaces. The hash is read after the
                    // first colon of piece 9, and the port is the third colon-separated part of
                    // piece 5.
                    var portInfoArray = portInfo.Split(new string[] { "    " }, StringSplitOptions.None);
                    if (String.Equals(portInfoArray[9].Split(new string[] { ":" }, StringSplitOptions.None)[1].Trim(), certificateHash))
                    {
                        var portNumber = portInfoArray[5].Split(new string[] { ":" }, StringSplitOptions.None)[2];
                        returnPortList.Add(portNumber);
                    }
                }
                catch (Exception)
                {
                }
            }
            // Runs only after the output stream has reached its end, then releases the process
            // handle.
            findPortBindingProcess.WaitForExit();
            findPortBindingProcess.Close();
            return returnPortList;
        }

        /// <summary>
        /// Finds a store certificate's subject by hash, comparing case-insensitively and stopping
        /// at the first match. Returns an empty string when nothing matches.
        /// </summary>
        private string GetCertificateNameFromHash(string certificateHash)
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);

            string returnName = "";
            foreach (X509Certificate2 cert in store.Certificates)
            {
                if (cert.GetCertHashString().Equals(certificateHash, StringComparison.OrdinalIgnoreCase))
                {
                    returnName = cert.Subject.ToString();
                    break;
                }
            }
            // One error entry when no certificate matches.
            if (returnName == "")
            {
                errorList.Add(new ErrorDTO() { source = "Get Certificate Name From Hash", message = certificateHash });
            }
            store.Close();
            return returnName;
        }

        public bool IsPortUsedInAnyCertificate(int port)
        {
            string checkPortCommand = string.Format("netsh http show sslcert ipport=0.0.0.0:{0}", port);

            Process checkPortProcess = new Process();
            checkPortProcess.StartInfo.FileName = "cmd.exe";
            checkPortProcess.StartInfo.Arguments = "/c " + checkPortCommand;
            checkPortProcess.StartInfo.UseShellExecute = false;
            checkPortProcess.StartInfo.RedirectStandardOutput = true;
            checkPortProcess.StartInfo.RedirectStandardError = true;
            checkPortProcess.Start();

            var outputDataStringBuilder = new System.Text.StringBuilder();
            while (checkPortProcess != null && !checkPortProcess.StandardOutput.EndOfStream)
            {
                outputDataStringBuilder.Append(checkPortProcess.StandardOutput.ReadLine());
            }
            var output = outputDataStringBuilder.ToString();


            checkPortProcess.WaitForExit();
            checkPortProcess.Close();
            if(output.Contains("The system cannot find the file specified")) { return false; }
            return true;
        }

        /// <summary>
        /// Returns false only for an expired certificate, before any port is touched. Otherwise it
        /// returns true even when deletions or installs logged errors, so callers must check
        /// GetErrorList.
        /// </summary>
        public bool PerformOperations(CertificateDTO certificate, string appID, List<int> port)
        {
            if (IsCertificateDateInvalid(certificate.expiryDate))
            {
                errorList.Add(new ErrorDTO() { source = "IsCertificateDateInvalid", message = "Certificate Name : " + certificate.certificateName + ", Expiery Date : " + certificate.expiryDate.ToString() });
                return false;
            }
            // Ports are handled in list order, and each one is bound even if deleting its old
            // binding failed. An empty list binds nothing and still returns true.
            for (int i = 0; i < port.Count; i++)
            {
                if (IsPortUsedInAnyCertificate(port.ElementAt(i)))
                {
                    var deleteErrorList = DeleteCertificateIfExists(port.ElementAt(i));
                    foreach (KeyValuePair<int, string> entry in deleteErrorList)
                    {
                        // For port 8443 with stderr text X, the message becomes "8443 => X".
                        errorList.Add(new ErrorDTO() { source = "Bind Certificate", message = entry.Key.ToString() + " => " + entry.Value });
                    }
                }
                else {
                    errorList.Add(new ErrorDTO() { source = "IsPortUsedInAnyCertificate", message = "Port Is Used" });
                }
                InstallCertificates(port.ElementAt(i), certificate, appID);
            }
            return true;
        }

        /// <summary>
        /// Single-port form of the list overload, with the same checks, logging and return rules.
        /// </summary>
        public bool PerformOperations(CertificateDTO certificate, string appID, int port)
        {
            
            if (IsCertificateDateInvalid(certificate.expiryDate))
            {
                errorList.Add(new ErrorDTO() { source = "IsCertificateDateInvalid", message = "Certificate Name : " + certificate.certificateName + ", Expiery Date : " + certificate.expiryDate.ToString() });
                return false;
            }
            if (IsPortUsedInAnyCertificate(port))
            {
                var deleteErrorList = DeleteCertificateIfExists(port);
                foreach (KeyValuePair<int, string> entry in deleteErrorList)
                {
                    errorList.Add(new ErrorDTO() { source = "Bind Certificate", message = entry.Key.ToString() + " => " + entry.Value });
                }
            }
            else
            {
                errorList.Add(new ErrorDTO() { source = "IsPortUsedInAnyCertificate", message = "Port Is Used" });
            }
            InstallCertificates(port, certificate, appID);
            return true;
        }

        /// <summary>
        /// Compares calendar days only. An expiry at 23:59 yesterday gives 1 and is invalid, while
        /// any time today gives 0 and is still valid.
        /// </summary>
        static bool IsCertificateDateInvalid(DateTime certificateDate)
        {
            var TodayDate = DateTime.Now.Date;
            if ((TodayDate - certificateDate.Date).TotalDays >= 1)
            {
                return true;
            }
            return false;
        }

        private Dictionary<int, string> DeleteCertificateIfExists(int port)
        {
            string deleteOldSSLCommand = string.Format("netsh http delete sslcert ipport=0.0.0.0:{0}", port);
            Process deletionProcess = new Process();
            Dictionary<int, string> deletionFailureDetails = new Dictionary<int, string>();


            deletionProcess.StartInfo.FileName = "cmd.exe";
            deletionProcess.StartInfo.Arguments = "/c " + deleteOldSSLCommand;
            deletionProcess.StartInfo.UseShellExecute = false;
            deletionProcess.StartInfo.RedirectStandardOutput = true;
            deletionProcess.StartInfo.RedirectStandardError = true;
            // Runs as stderr lines arrive after BeginErrorReadLine. Each non-empty line also logs
            // an entry that names only the port.
            deletionProcess.ErrorDataReceived += (sender, e) =>
            {
                if (!string.IsNullOrEmpty(e.Data))
                {
                    // Every stderr line is kept; later lines for the port are added to its entry.
                    string earlier;
                    deletionFailureDetails[port] = deletionFailureDetails.TryGetValue(port, out earlier) ? earlier + Environment.NewLine + e.Data : e.Data;
                    errorList.Add(new ErrorDTO() { source = "DeleteCertificateIfExists", message = "port : " + port.ToString() });

                }
            };
            deletionProcess.Start();
            // Standard output is read and discarded so that the child process cannot block on a
            // full pipe.
            deletionProcess.BeginOutputReadLine();
            deletionProcess.BeginErrorReadLine();
            // WaitForExit with no timeout also waits for the asynchronous stream reads to finish,
            // so the dictionary is complete when it is returned.
            deletionProcess.WaitForExit();
            deletionProcess.Close();
            return deletionFailureDetails;
        }


        private void InstallCertificates(int port, CertificateDTO certificate, string appId)
        {
            Guid appIdValue;
            if (!Guid.TryParse(appId, out appIdValue) || string.IsNullOrEmpty(certificate.thumbPrint) || !certificate.thumbPrint.All(Uri.IsHexDigit))
            {
                errorList.Add(new ErrorDTO() { source = "Install Certificates", message = "Invalid application id or certificate thumbprint" });
                return;
            }
            // Converts whatever GUID form the caller passed into the braced hyphenated form, such
            // as "{xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}".
            string appIdGuid = "{" + appIdValue.ToString("D") + "}";
            string installCertCommand = string.Format("netsh http add sslcert ipport=0.0.0.0:{0} certhash={1} appid={2}", port, certificate.thumbPrint, appIdGuid);

            Process installProcess = new Process
            {
                StartInfo = { FileName = "cmd.exe", Arguments = "/c " + installCertCommand, Verb = "runas", UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, }
            };
            // Each non-empty stderr line becomes its own entry. The exit code is not checked, so
            // only stderr text signals a failure.
            installProcess.ErrorDataReceived += (sender, e) =>
            {
                if (!string.IsNullOrEmpty(e.Data))
                {
                    errorList.Add(new ErrorDTO() { source = "Install Certificates", message = e.Data });

                }

            };
            installProcess.Start();
            installProcess.BeginOutputReadLine();
            installProcess.BeginErrorReadLine();
            installProcess.WaitForExit();
            installProcess.Close();
        }
    }
}
