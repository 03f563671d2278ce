/*
 * Carries one store certificate's subject, expiry and thumbprint between CertificateOperation and
 * its callers.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace CertificateManager
{
    public class CertificateDTO
    {
        public string certificateName { get; set; }
        public DateTime expiryDate { get; set; }
        public string thumbPrint { get; set; }
    }
}
