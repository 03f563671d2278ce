// Stand-in for the Windows COM class CCertRequest of CERTCLILib (Certificate Services client):
// submits requests to, and retrieves certificates from, the CA kept on this machine by
// CertificateAuthority. Nothing is sent over the network.
using System;
using System.Collections.Generic;
using Org.BouncyCastle.X509;

namespace CERTCLILib
{
    /// <summary>
    /// One conversation with a certificate authority: Submit or RetrievePending, then the Get
    /// methods describe that last call.
    /// </summary>
    public class CCertRequest
    {
        private const int E_FAIL = unchecked((int)0x80004005);

        private CertificateAuthority authority;
        private int requestId;
        private string dispositionMessage = string.Empty;
        private int lastStatus;

        /// <summary>
        /// Submits a PKCS#10 request, base64 (CR_IN_BASE64) or base64 with its header, to the CA
        /// that config names, and returns its disposition.
        /// </summary>
        public virtual int Submit(int Flags, string strRequest, string strAttributes, string strConfig)
        {
            authority = CertificateAuthority.FromConfig(strConfig);
            byte[] request;
            try
            {
                request = Convert.FromBase64String(StripHeaders(strRequest));
            }
            catch (FormatException)
            {
                request = new byte[0];
            }
            int disposition = authority.Submit(request, strAttributes, out requestId, out dispositionMessage);
            lastStatus = disposition == CertificateAuthority.CR_DISP_DENIED ? E_FAIL : 0;
            return disposition;
        }

        /// <summary>
        /// Returns the disposition of an earlier request; an unknown id throws.
        /// </summary>
        public virtual int RetrievePending(int RequestId, string strConfig)
        {
            authority = CertificateAuthority.FromConfig(strConfig);
            int disposition = authority.Retrieve(RequestId, out dispositionMessage);
            requestId = RequestId;
            lastStatus = disposition == CertificateAuthority.CR_DISP_DENIED ? E_FAIL : 0;
            return disposition;
        }

        public virtual string GetDispositionMessage()
        {
            return dispositionMessage;
        }

        public virtual int GetRequestId()
        {
            return requestId;
        }

        public virtual string GetRequestIdString()
        {
            return requestId.ToString();
        }

        /// <summary>
        /// The status code of the last call: 0 when it succeeded, else the reason it failed.
        /// </summary>
        public virtual int GetLastStatus()
        {
            return lastStatus;
        }

        /// <summary>
        /// The issued certificate of the last request, encoded as Flags ask.
        /// </summary>
        public virtual string GetCertificate(int Flags)
        {
            X509Certificate issued = authority == null ? null : authority.IssuedCertificate(requestId);
            if (issued == null)
            {
                throw new InvalidOperationException("No certificate has been issued for this request.");
            }
            return CertificateAuthority.Encode(new List<X509Certificate> { issued, authority.Certificate }, Flags);
        }

        /// <summary>
        /// The certificate of the CA that config names, encoded as Flags ask.
        /// </summary>
        public virtual string GetCACertificate(int fExchangeCertificate, string strConfig, int Flags)
        {
            CertificateAuthority ca = CertificateAuthority.FromConfig(strConfig);
            return CertificateAuthority.Encode(new List<X509Certificate> { ca.Certificate }, Flags);
        }

        private static string StripHeaders(string request)
        {
            System.Text.StringBuilder body = new System.Text.StringBuilder();
            foreach (string line in (request ?? string.Empty).Split('\n'))
            {
                if (!line.StartsWith("-----"))
                {
                    body.Append(line.Trim());
                }
            }
            return body.ToString();
        }
    }

    /// <summary>
    /// The creatable class behind CCertRequest, as the COM library names it.
    /// </summary>
    public class CCertRequestClass : CCertRequest
    {
    }
}
