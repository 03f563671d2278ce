/*
 * Holds the seven subject fields of a certificate signing request as settable strings, with no
 * checks, so null or empty values pass straight through.
 */
namespace CertificateManager
{
    /// <summary>
    /// The subject fields of a certificate signing request.
    /// </summary>
    public class CSRData
    {
        /// <summary>
        /// Arguments are copied in order; the country argument is stored as CountryCode, and the
        /// rest keep their names.
        /// </summary>
        public CSRData(string country, string state, string locality, string organization, string organizationalUnit, string commonName, string emailAddress)
        {
            CountryCode = country;
            State = state;
            Locality = locality;
            Organization = organization;
            OrganizationalUnit = organizationalUnit;
            CommonName = commonName;
            EmailAddress = emailAddress;
        }

        public string CountryCode { get; set; }

        public string State { get; set; }

        public string Locality { get; set; }

        public string Organization { get; set; }

        public string OrganizationalUnit { get; set; }

        public string CommonName { get; set; }

        public string EmailAddress { get; set; }
    }
}
