/*
 * Holds one logged failure: the operation that recorded it and its detail.
 */
namespace CertificateManager
{
    public class ErrorDTO
    {
        public string source { get; set; }
        public string message { get; set; }
    }
}
