/*
 * Records each successfully issued certificate request in two places. One line is appended to a
 * CSV file at the configured IssuedFile path. A per-request folder under the user's application
 * data receives the request, the issued certificate, the CA certificate and, when present, the
 * chain. Any exception during these writes is logged and stops the remaining writes without
 * reaching the caller.
 */
namespace CertificateManager
{
    #region Using Directives

    using System;
    using System.IO;

    #endregion Using Directives

    public class CsvResultExporter : ISaveRequestDetails
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof (CsvResultExporter));

        public void Successful(RequestDetail request)
        {
            // The base folder is WelriTra\Certificate Manager inside the roaming application data
            // folder. The pki subfolder is appended later, inside the try.
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "WelriTra");
            path = Path.Combine(path, "Certificate Manager");
            string filePath = Environment.ExpandEnvironmentVariables(Properties.Settings.Default.IssuedFile);
            // Taken once in local time before any writes, so the CSV line carries the moment the
            // result was recorded.
            string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            try
            {
                // Opened in append mode, so each success adds one line, such as
                // 42,"name","subject","status","2024-01-31 09:05:00". The values are wrapped in
                // double quotes, with a quote inside doubled, so a comma inside a subject stays in
                // its column.
                using (StreamWriter writer = new StreamWriter(filePath, true))
                {
                    var fileLine = string.Format("{0},\"{1}\",\"{2}\",\"{3}\",\"{4}\"", request.RequestId, request.CommonName.Replace("\"", "\"\""), request.FormatSubject().Replace("\"", "\"\""), request.IssueStatus, now);
                    Console.WriteLine(fileLine);
                    writer.WriteLine(fileLine);
                }
                
                path = Path.Combine(path, "pki");
                // CreateDirectory also creates missing parents, so on a first run this builds
                // Certificate Manager and pki together.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // Each request gets its own folder named by RequestId, for example pki\42 for
                // request 42. A repeated id reuses that folder, and the files below overwrite the
                // earlier ones because their writers do not append.
                string reqPath = Path.Combine(path, request.RequestId.ToString());
                if (!Directory.Exists(reqPath))
                {
                    Directory.CreateDirectory(reqPath);
                }

                string crPath = Path.Combine(reqPath, "request.crt");
                using (StreamWriter writer = new StreamWriter(crPath))
                {
                    writer.Write(request.CertificateRequest);
                }
                string certPath = Path.Combine(reqPath, "issued.crt");
                using (StreamWriter writer = new StreamWriter(certPath))
                {
                    writer.Write(request.CertificateIssued);
                }
                string caPath = Path.Combine(reqPath, "ca.crt");
                using (StreamWriter writer = new StreamWriter(caPath))
                {
                    writer.Write(request.CA);
                }
                // A null or empty chain skips chain.p7b, so a folder holds either three files or
                // four.
                if (!String.IsNullOrEmpty(request.CertificateChain))
                {
                    string chainPath = Path.Combine(reqPath, "chain.p7b");
                    using (StreamWriter writer = new StreamWriter(chainPath))
                    {
                        writer.Write(request.CertificateChain);
                    }
                }

            }
            catch (Exception exc)
            {
                // If the CSV append succeeded but a later write failed, the CSV line remains while
                // the request folder is missing some files.
                log.Error("Could not save successful results.");
                log.Error(exc);
            }
        }

        public void Unsuccessful(RequestDetail request)
        {
        }
    }
}
