using System;
using System.Security.Cryptography.X509Certificates;

namespace CertificateManager
{
    /// <summary>
    /// Snapshot of one store certificate: subject, expiry and thumbprint.
    /// </summary>
    public class CertificateDTO
    {
        public string ceritificateName { get; set; }
        public DateTime expieryDate { get; set; }
        public string thumbPrint { get; set; }
    }
}
