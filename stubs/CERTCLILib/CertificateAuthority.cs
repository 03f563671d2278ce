// Stand-in for Microsoft Certificate Services (the CA that CERTCLILib talks to): a certificate
// authority kept in a folder on this machine, doing the real signing with BouncyCastle.
using System;
using System.Collections.Generic;
using System.IO;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using CertificationRequestInfo = Org.BouncyCastle.Asn1.Pkcs.CertificationRequestInfo;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Extension;

namespace CERTCLILib
{
    /// <summary>
    /// One certificate authority, in the folder CertSrv/&lt;CA name&gt; under the local
    /// application data folder (~/.local/share under Mono). It holds ca.key and ca.cer, made at
    /// first use, the last request id in lastid, and per request under requests/: &lt;id&gt;.csr
    /// (the request), &lt;id&gt;.cer (once issued) or &lt;id&gt;.denied (the reason). The
    /// administrator approves a pending request by creating requests/&lt;id&gt;.approve.
    /// </summary>
    internal class CertificateAuthority
    {
        internal const int CR_DISP_DENIED = 0;
        internal const int CR_DISP_ISSUED = 0x3;
        internal const int CR_DISP_UNDER_SUBMISSION = 0x5;

        private const int CA_KEY_BITS = 2048;
        private const int CA_YEARS_VALID = 10;
        private const int ISSUED_DAYS_VALID = 365;
        private const string SIGNATURE_ALGORITHM = "SHA256WITHRSA";

        private static readonly SecureRandom Random = new SecureRandom();

        private readonly string folder;
        private readonly string requests;

        public string Name { get; private set; }

        public AsymmetricKeyParameter Key { get; private set; }

        public X509Certificate Certificate { get; private set; }

        /// <summary>
        /// The folder that holds every CA of this machine, one sub-folder per CA name.
        /// </summary>
        public static string Root
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CertSrv"); }
        }

        /// <summary>
        /// Opens the CA that a config string ("host\CAName") names; the host part is not used,
        /// the CA lives in this process's machine.
        /// </summary>
        public static CertificateAuthority FromConfig(string config)
        {
            int slash = config == null ? -1 : config.LastIndexOf('\\');
            if (slash < 0 || slash == config.Length - 1)
            {
                throw new ArgumentException("The configuration string names no certificate authority: " + config);
            }
            return new CertificateAuthority(config.Substring(slash + 1));
        }

        private CertificateAuthority(string name)
        {
            Name = name;
            folder = Path.Combine(Root, name);
            requests = Path.Combine(folder, "requests");
            Directory.CreateDirectory(requests);

            string keyPath = Path.Combine(folder, "ca.key");
            string certPath = Path.Combine(folder, "ca.cer");
            if (!File.Exists(keyPath) || !File.Exists(certPath))
            {
                CreateAuthority(keyPath, certPath);
            }
            using (TextReader reader = File.OpenText(keyPath))
            {
                Key = ((AsymmetricCipherKeyPair)new PemReader(reader).ReadObject()).Private;
            }
            using (TextReader reader = File.OpenText(certPath))
            {
                Certificate = (X509Certificate)new PemReader(reader).ReadObject();
            }
        }

        /// <summary>
        /// Makes the CA's key and its self-signed certificate.
        /// </summary>
        private void CreateAuthority(string keyPath, string certPath)
        {
            RsaKeyPairGenerator generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(Random, CA_KEY_BITS));
            AsymmetricCipherKeyPair pair = generator.GenerateKeyPair();

            X509Name subject = new X509Name("CN=" + Name);
            X509V3CertificateGenerator certificate = new X509V3CertificateGenerator();
            certificate.SetSerialNumber(NewSerial());
            certificate.SetIssuerDN(subject);
            certificate.SetSubjectDN(subject);
            certificate.SetNotBefore(DateTime.UtcNow.AddMinutes(-5));
            certificate.SetNotAfter(DateTime.UtcNow.AddYears(CA_YEARS_VALID));
            certificate.SetPublicKey(pair.Public);
            certificate.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(true));
            certificate.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.KeyCertSign | KeyUsage.CrlSign | KeyUsage.DigitalSignature));
            certificate.AddExtension(X509Extensions.SubjectKeyIdentifier, false, X509ExtensionUtilities.CreateSubjectKeyIdentifier(pair.Public));
            X509Certificate caCertificate = certificate.Generate(new Asn1SignatureFactory(SIGNATURE_ALGORITHM, pair.Private, Random));

            WritePem(keyPath, pair);
            WritePem(certPath, caCertificate);
        }

        private static void WritePem(string path, object value)
        {
            using (StreamWriter writer = new StreamWriter(path))
            {
                PemWriter pem = new PemWriter(writer);
                pem.WriteObject(value);
                pem.Writer.Flush();
            }
        }

        private static BigInteger NewSerial()
        {
            return new BigInteger(64, Random).Add(BigInteger.One);
        }

        private string RequestFile(int requestId, string extension)
        {
            return Path.Combine(requests, requestId.ToString() + extension);
        }

        /// <summary>
        /// Takes the next request id, kept in the file lastid, which is held exclusively while it
        /// is read and written.
        /// </summary>
        private int NextRequestId()
        {
            string path = Path.Combine(folder, "lastid");
            using (FileStream stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
            {
                StreamReader reader = new StreamReader(stream);
                string text = reader.ReadToEnd().Trim();
                int id = (text.Length == 0 ? 0 : int.Parse(text)) + 1;
                stream.SetLength(0);
                StreamWriter writer = new StreamWriter(stream);
                writer.Write(id);
                writer.Flush();
                return id;
            }
        }

        /// <summary>
        /// Records a request under a new id and decides it: a request that does not decode or
        /// whose signature fails is denied; with a certificate template among its attributes it is
        /// issued at once; otherwise it waits for the administrator.
        /// </summary>
        public int Submit(byte[] request, string attributes, out int requestId, out string message)
        {
            requestId = NextRequestId();
            File.WriteAllText(RequestFile(requestId, ".csr"), Convert.ToBase64String(request ?? new byte[0]));

            Pkcs10CertificationRequest csr;
            try
            {
                csr = new Pkcs10CertificationRequest(request);
                if (!csr.Verify())
                {
                    return Deny(requestId, "The request's signature does not verify.", out message);
                }
            }
            catch (Exception e)
            {
                return Deny(requestId, "The request could not be decoded: " + e.Message, out message);
            }

            if (NamesTemplate(attributes))
            {
                return Issue(requestId, csr, out message);
            }
            message = "Taken Under Submission";
            return CR_DISP_UNDER_SUBMISSION;
        }

        /// <summary>
        /// The disposition of an earlier request; a pending one that the administrator has
        /// approved is issued first. An unknown id throws.
        /// </summary>
        public int Retrieve(int requestId, out string message)
        {
            string csrPath = RequestFile(requestId, ".csr");
            if (!File.Exists(csrPath))
            {
                throw new System.Runtime.InteropServices.COMException("Certificate request " + requestId + " was not found.", unchecked((int)0x80070002));
            }
            if (File.Exists(RequestFile(requestId, ".cer")))
            {
                message = "Issued";
                return CR_DISP_ISSUED;
            }
            string deniedPath = RequestFile(requestId, ".denied");
            if (File.Exists(deniedPath))
            {
                message = "Denied: " + File.ReadAllText(deniedPath);
                return CR_DISP_DENIED;
            }
            if (File.Exists(RequestFile(requestId, ".approve")))
            {
                Pkcs10CertificationRequest csr = new Pkcs10CertificationRequest(Convert.FromBase64String(File.ReadAllText(csrPath)));
                return Issue(requestId, csr, out message);
            }
            message = "Taken Under Submission";
            return CR_DISP_UNDER_SUBMISSION;
        }

        /// <summary>
        /// The issued certificate of a request, or null when there is none.
        /// </summary>
        public X509Certificate IssuedCertificate(int requestId)
        {
            string path = RequestFile(requestId, ".cer");
            if (!File.Exists(path))
            {
                return null;
            }
            return new X509CertificateParser().ReadCertificate(File.ReadAllBytes(path));
        }

        private int Deny(int requestId, string reason, out string message)
        {
            File.WriteAllText(RequestFile(requestId, ".denied"), reason);
            message = "Denied: " + reason;
            return CR_DISP_DENIED;
        }

        /// <summary>
        /// Signs a certificate for the request's subject and public key, with the extensions the
        /// request asks for.
        /// </summary>
        private int Issue(int requestId, Pkcs10CertificationRequest csr, out string message)
        {
            CertificationRequestInfo info = csr.GetCertificationRequestInfo();
            X509V3CertificateGenerator certificate = new X509V3CertificateGenerator();
            certificate.SetSerialNumber(NewSerial());
            certificate.SetIssuerDN(Certificate.SubjectDN);
            certificate.SetSubjectDN(info.Subject);
            certificate.SetNotBefore(DateTime.UtcNow.AddMinutes(-5));
            certificate.SetNotAfter(DateTime.UtcNow.AddDays(ISSUED_DAYS_VALID));
            certificate.SetSubjectPublicKeyInfo(info.SubjectPublicKeyInfo);
            certificate.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(false));
            certificate.AddExtension(X509Extensions.AuthorityKeyIdentifier, false, X509ExtensionUtilities.CreateAuthorityKeyIdentifier(Certificate));
            X509Extensions requested = csr.GetRequestedExtensions();
            if (requested != null)
            {
                foreach (DerObjectIdentifier oid in requested.ExtensionOids)
                {
                    if (!oid.Equals(X509Extensions.BasicConstraints) && !oid.Equals(X509Extensions.AuthorityKeyIdentifier))
                    {
                        certificate.AddExtension(oid, requested.GetExtension(oid));
                    }
                }
            }
            X509Certificate issued = certificate.Generate(new Asn1SignatureFactory(SIGNATURE_ALGORITHM, Key, Random));
            File.WriteAllBytes(RequestFile(requestId, ".cer"), issued.GetEncoded());
            message = "Issued";
            return CR_DISP_ISSUED;
        }

        /// <summary>
        /// True when one of the request's attributes ("Name:Value" lines) names a certificate
        /// template.
        /// </summary>
        private static bool NamesTemplate(string attributes)
        {
            if (string.IsNullOrEmpty(attributes))
            {
                return false;
            }
            foreach (string attribute in attributes.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int colon = attribute.IndexOf(':');
                if (colon > 0 && attribute.Substring(0, colon).Trim().Equals("CertificateTemplate", StringComparison.OrdinalIgnoreCase)
                    && attribute.Substring(colon + 1).Trim().Length > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Encodes DER data as Certificate Services does for its output flags: PEM with its header
        /// for CR_OUT_BASE64HEADER (0), bare base64 for CR_OUT_BASE64 (1), and for CR_OUT_CHAIN
        /// (0x100) a PKCS#7 that holds the given certificates.
        /// </summary>
        public static string Encode(IList<X509Certificate> certificates, int flags)
        {
            const int CR_OUT_BASE64 = 0x1;
            const int CR_OUT_CHAIN = 0x100;
            byte[] der;
            string label;
            if ((flags & CR_OUT_CHAIN) != 0)
            {
                Asn1EncodableVector set = new Asn1EncodableVector();
                foreach (X509Certificate certificate in certificates)
                {
                    set.Add(certificate.CertificateStructure);
                }
                SignedData signedData = new SignedData(DerInteger.One, new DerSet(), new ContentInfo(CmsObjectIdentifiers.Data, null),
                    new DerSet(set), null, new DerSet());
                der = new ContentInfo(CmsObjectIdentifiers.SignedData, signedData).GetDerEncoded();
                label = "PKCS7";
            }
            else
            {
                der = certificates[0].GetEncoded();
                label = "CERTIFICATE";
            }

            string base64 = Convert.ToBase64String(der, Base64FormattingOptions.InsertLineBreaks) + "\r\n";
            if ((flags & 0xff) == CR_OUT_BASE64)
            {
                return base64;
            }
            return "-----BEGIN " + label + "-----\r\n" + base64 + "-----END " + label + "-----\r\n";
        }
    }
}
