namespace CertificateManager
{
    /// <summary>
    /// Records the outcome of a certificate request once commissioning has finished.
    /// </summary>
    public interface ISaveRequestDetails
    {
        /// <summary>
        /// Called when the dock has been commissioned with the issued certificate.
        /// </summary>
        void Successful(RequestDetail request);

        /// <summary>
        /// Called when the request did not end in a commissioned dock.
        /// </summary>
        void Unsuccessful(RequestDetail request);
    }
}
