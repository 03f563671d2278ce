/*
 * Groups an application id, certificate name, port and error text for one binding.
 */
namespace CertificateManager
{
    public class UsedPortDTO
    {
        public string applicationId { get; set; }
        public string certificateName { get; set; }
        public int port { get; set; }
        public string errorString { get; set; }
    }
}
