/*
 * Tests CertificateOperation's binding of certificates from the local machine's personal store to
 * IP ports, with the netsh program under Ui.DataFolder put first on PATH by the constructor. Each
 * test makes fresh self-signed certificates with openssl in a WorkingFolder and adds them to the
 * store. Dispose removes those certificates, deletes the SSL binding on each of the four test
 * ports, restores PATH and disposes the folder, so what one test leaves behind is cleared before
 * the next. Results are checked through the operation's own queries (findCertificateWisePortBind,
 * IsPortUsedInAnyCertificate) and its recorded error list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Xunit;

namespace CertificateManager.Tests
{
    /// <summary>
    /// J9: certificate bindings through cmd.exe and netsh, whose stand-ins (stubs/netsh) come first
    /// on PATH, for certificates in the local machine's personal store.
    /// </summary>
    public class CertificateOperationTests : IDisposable
    {
        private const string AppId = "8f3c2a7e-1b4d-4c6a-9e2f-5a7b3c1d9e04";
        /// <summary>
        /// Dispose deletes the binding on every one of these ports, whether or not the test used
        /// it, so a test that fails halfway leaves no binding for the next.
        /// </summary>
        private static readonly int[] Ports = { 44301, 44302, 44303, 44304 };

        /// <summary>
        /// The PATH seen at construction, kept so that Dispose and the test that switches to the
        /// cmd folder can rebuild PATH from it.
        /// </summary>
        private readonly string path = Environment.GetEnvironmentVariable("PATH");
        private readonly List<X509Certificate2> added = new List<X509Certificate2>();
        private readonly WorkingFolder folder = new WorkingFolder();

        public CertificateOperationTests()
        {
            // Putting the netsh folder ahead of the rest of PATH means that a cmd.exe call to
            // netsh finds this one first.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Ui.DataFolder, "netsh") + Path.PathSeparator + path);
        }

        /// <summary>
        /// Puts a new self-signed certificate into the store and returns its thumbprint.
        /// </summary>
        private string AddCertificate()
        {
            string output;
            // A random CN per call gives the two certificates of one test different subjects. Only
            // cert.pem goes into the store, so the certificates carry no private key.
            Assert.Equal(0, Ui.Run("openssl", "req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out cert.pem -days 30 -subj /CN=binding-" + Guid.NewGuid().ToString("N"), out output));
            X509Certificate2 certificate = new X509Certificate2(folder.File("cert.pem"));
            X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadWrite);
            store.Add(certificate);
            store.Close();
            // Recorded so that Dispose can remove it from the store.
            added.Add(certificate);
            return certificate.Thumbprint;
        }

        public void Dispose()
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadWrite);
            foreach (X509Certificate2 certificate in added)
            {
                store.Remove(certificate);
            }
            store.Close();
            foreach (int port in Ports)
            {
                string output;
                // Called by full path because a test may have left PATH pointing at the cmd
                // folder. The exit code is not checked because a port may have no binding to
                // delete.
                Ui.Run(Path.Combine(Ui.DataFolder, "netsh", "netsh"), "http delete sslcert ipport=0.0.0.0:" + port, out output);
            }
            Environment.SetEnvironmentVariable("PATH", path);
            folder.Dispose();
        }

        [Fact]
        public void BindsACertificateOfTheStoreToPortsAndABindingAgainReplacesTheOldOne()
        {
            string first = AddCertificate();
            string second = AddCertificate();
            CertificateOperation operation = new CertificateOperation();
            CertificateDTO certificate = operation.GetCertificateList().Single(c => c.thumbPrint == first);

            // The list overload binds both ports to the first certificate.
            Assert.True(operation.PerformOperations(certificate, AppId, new List<int> { Ports[0], Ports[1] }));

            // Sorted because the order in which the bound ports come back is not assumed; they
            // come back as strings.
            Assert.Equal(new[] { Ports[0].ToString(), Ports[1].ToString() }, operation.findCertificateWisePortBind(first).OrderBy(p => p));
            Assert.True(operation.IsPortUsedInAnyCertificate(Ports[0]));
            Assert.True(operation.IsPortUsedInAnyCertificate(Ports[1]));
            Assert.False(operation.IsPortUsedInAnyCertificate(Ports[2]));

            CertificateDTO other = operation.GetCertificateList().Single(c => c.thumbPrint == second);
            // The single-port overload: binding Ports[0] to the second certificate takes that port
            // from the first, so the first keeps only Ports[1].
            Assert.True(operation.PerformOperations(other, AppId, Ports[0]));

            Assert.Equal(new[] { Ports[1].ToString() }, operation.findCertificateWisePortBind(first));
            Assert.Equal(new[] { Ports[0].ToString() }, operation.findCertificateWisePortBind(second));
            // Only this source is checked, so errors recorded under other sources do not fail this
            // test.
            Assert.DoesNotContain(operation.GetErrorList(), e => e.source == "Install Certificates");
        }

        [Fact]
        public void AnExpiredCertificateTouchesNoPortAndAnInvalidApplicationIdOrAFailedDeletionIsRecorded()
        {
            string thumbprint = AddCertificate();
            CertificateOperation operation = new CertificateOperation();
            CertificateDTO expired = new CertificateDTO { certificateName = "CN=expired", expiryDate = DateTime.Now.AddDays(-2), thumbPrint = thumbprint };

            Assert.False(operation.PerformOperations(expired, AppId, new List<int> { Ports[2] }));
            Assert.False(operation.IsPortUsedInAnyCertificate(Ports[2]));
            Assert.Contains(operation.GetErrorList(), e => e.source == "IsCertificateDateInvalid");

            CertificateDTO certificate = operation.GetCertificateList().Single(c => c.thumbPrint == thumbprint);
            // The return value is not checked here; what matters is the recorded message and that
            // Ports[3] stays unbound.
            operation.PerformOperations(certificate, "not an application id", Ports[3]);
            Assert.Contains(operation.GetErrorList(), e => e.message == "Invalid application id or certificate thumbprint");
            Assert.False(operation.IsPortUsedInAnyCertificate(Ports[3]));

            // Without netsh, cmd.exe writes two error lines for the deletion; both are recorded.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Ui.DataFolder, "cmd") + Path.PathSeparator + path);
            // The call still returns true; the two error lines from the failed deletion end up in
            // a single recorded message under "Bind Certificate".
            Assert.True(operation.PerformOperations(certificate, AppId, Ports[3]));
            Assert.Contains(operation.GetErrorList(), e => e.source == "Bind Certificate"
                && e.message.Contains("'netsh' is not recognized") && e.message.Contains("operable program or batch file."));
        }
    }
}
