namespace CertificateManager
{
    /// <summary>
    /// Represents a client's request to commission a device.  This effectively mean to sign the client 
    /// device's certificate signing request.
    /// </summary>
    public class CommissionRequest
    {
        /// <summary>
        /// Common Name associated with certificate.  
        /// I.E. FQDN, Subdomain: 0001c1aefde6, computer.
        /// 
        /// Do not include the domain suffix as it is generated.
        /// </summary>
        public string CommonName { get; set; }
    }
}
