// Stand-in for the Windows COM library CERTENROLLLib (certificate enrollment): the types and
// members that RequestForm calls, making the key and the PKCS#10 request with BouncyCastle.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using CERTCLILib;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;

namespace CERTENROLLLib
{
    public enum X509KeySpec
    {
        XCN_AT_SIGNATURE = 2
    }

    public enum X509PrivateKeyExportFlags
    {
        XCN_NCRYPT_ALLOW_EXPORT_FLAG = 1
    }

    public enum ObjectIdGroupId
    {
        XCN_CRYPT_HASH_ALG_OID_GROUP_ID = 1
    }

    public enum ObjectIdPublicKeyFlags
    {
        XCN_CRYPT_OID_INFO_PUBKEY_ANY = 0
    }

    public enum AlgorithmFlags
    {
        AlgorithmFlagsNone = 0
    }

    /// <summary>
    /// Key usages, with the bit values of the X.509 key usage extension.
    /// </summary>
    [Flags]
    public enum X509KeyUsageFlags
    {
        XCN_CERT_DATA_ENCIPHERMENT_KEY_USAGE = KeyUsage.DataEncipherment,
        XCN_CERT_KEY_ENCIPHERMENT_KEY_USAGE = KeyUsage.KeyEncipherment,
        XCN_CERT_NON_REPUDIATION_KEY_USAGE = KeyUsage.NonRepudiation,
        XCN_CERT_DIGITAL_SIGNATURE_KEY_USAGE = KeyUsage.DigitalSignature
    }

    public enum X509CertificateEnrollmentContext
    {
        ContextUser = 1
    }

    public enum X500NameFlags
    {
        XCN_CERT_NAME_STR_NONE = 0
    }

    public enum Pkcs10AllowedSignatureTypes
    {
        AllowedKeySignature = 1
    }

    public enum EncodingType
    {
        XCN_CRYPT_STRING_BASE64 = 1
    }

    /// <summary>
    /// The cryptographic providers of this machine; here BouncyCastle is the one provider, and it
    /// is always available.
    /// </summary>
    public class CCspInformations
    {
        /// <summary>
        /// The body is empty in this stub, whereas CertEnroll fills the collection with the
        /// machine's providers; nothing in this stub reads the collection.
        /// </summary>
        public virtual void AddAvailableCsps()
        {
        }
    }

    public class CCspInformationsClass : CCspInformations
    {
    }

    /// <summary>
    /// An RSA private key of Length bits, made by Create.
    /// </summary>
    public class CX509PrivateKey
    {
        public virtual string ProviderName { get; set; }

        public virtual bool MachineContext { get; set; }

        public virtual int Length { get; set; }

        public virtual X509KeySpec KeySpec { get; set; }

        public virtual X509PrivateKeyExportFlags ExportPolicy { get; set; }

        public virtual CCspInformations CspInformations { get; set; }

        internal AsymmetricCipherKeyPair KeyPair { get; private set; }

        /// <summary>
        /// This stub makes an in-memory RSA key from Length alone and ignores ProviderName,
        /// MachineContext, KeySpec, ExportPolicy and CspInformations; CertEnroll creates the key in
        /// the named provider under those settings.
        /// </summary>
        public virtual void Create()
        {
            RsaKeyPairGenerator generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), Length));
            KeyPair = generator.GenerateKeyPair();
        }
    }

    public class CX509PrivateKeyClass : CX509PrivateKey
    {
    }

    /// <summary>
    /// An object identifier, given by its dotted value or, for a hash, by the algorithm's name.
    /// </summary>
    public class CObjectId
    {
        internal DerObjectIdentifier Oid { get; private set; }

        internal string AlgorithmName { get; private set; }

        public virtual void InitializeFromAlgorithmName(ObjectIdGroupId GroupId, ObjectIdPublicKeyFlags KeyFlags, AlgorithmFlags AlgFlags, string strAlgorithmName)
        {
            Oid = DigestUtilities.GetObjectIdentifier(strAlgorithmName);
            if (Oid == null)
            {
                throw new ArgumentException("Unknown hash algorithm: " + strAlgorithmName);
            }
            AlgorithmName = DigestUtilities.GetAlgorithmName(Oid);
        }

        public virtual void InitializeFromValue(string strValue)
        {
            Oid = new DerObjectIdentifier(strValue);
            AlgorithmName = strValue;
        }
    }

    public class CObjectIdClass : CObjectId
    {
    }

    public class CObjectIds
    {
        internal List<CObjectId> Items = new List<CObjectId>();

        public virtual void Add(CObjectId pVal)
        {
            Items.Add(pVal);
        }
    }

    public class CObjectIdsClass : CObjectIds
    {
    }

    /// <summary>
    /// A certificate extension: its identifier, whether it is critical, and its encoded value.
    /// </summary>
    public class CX509Extension
    {
        internal DerObjectIdentifier Oid;
        internal bool Critical;
        internal Asn1Encodable Value;
    }

    public class CX509ExtensionKeyUsage : CX509Extension
    {
        public virtual void InitializeEncode(X509KeyUsageFlags UsageFlags)
        {
            Oid = X509Extensions.KeyUsage;
            Critical = true;
            Value = new KeyUsage((int)UsageFlags);
        }
    }

    public class CX509ExtensionKeyUsageClass : CX509ExtensionKeyUsage
    {
    }

    public class CX509ExtensionEnhancedKeyUsage : CX509Extension
    {
        public virtual void InitializeEncode(CObjectIds pValue)
        {
            Asn1EncodableVector usages = new Asn1EncodableVector();
            foreach (CObjectId id in pValue.Items)
            {
                usages.Add(id.Oid);
            }
            Oid = X509Extensions.ExtendedKeyUsage;
            Critical = false;
            Value = new DerSequence(usages);
        }
    }

    public class CX509ExtensionEnhancedKeyUsageClass : CX509ExtensionEnhancedKeyUsage
    {
    }

    public class CX509Extensions
    {
        internal List<CX509Extension> Items = new List<CX509Extension>();

        public virtual void Add(CX509Extension pVal)
        {
            Items.Add(pVal);
        }
    }

    /// <summary>
    /// A subject name, taken from its string form ("CN=..., O=...").
    /// </summary>
    public class CX500DistinguishedName
    {
        internal X509Name Name { get; private set; }

        public virtual void Encode(string strName, X500NameFlags NameFlags)
        {
            Name = new X509Name(strName);
        }
    }

    public class CX500DistinguishedNameClass : CX500DistinguishedName
    {
    }

    /// <summary>
    /// A PKCS#10 request for a private key's public key; Encode signs it with that key.
    /// </summary>
    public class CX509CertificateRequestPkcs10
    {
        private CX509PrivateKey privateKey;

        public virtual CX500DistinguishedName Subject { get; set; }

        public virtual CX509Extensions X509Extensions { get; private set; }

        public virtual CObjectId HashAlgorithm { get; set; }

        internal Pkcs10CertificationRequest Request { get; private set; }

        public CX509CertificateRequestPkcs10()
        {
            X509Extensions = new CX509Extensions();
        }

        /// <summary>
        /// Context and strTemplate are ignored here; CertEnroll uses them for the request's context
        /// and template.
        /// </summary>
        public virtual void InitializeFromPrivateKey(X509CertificateEnrollmentContext Context, CX509PrivateKey pPrivateKey, string strTemplate)
        {
            privateKey = pPrivateKey;
        }

        public virtual void Encode()
        {
            X509ExtensionsGenerator extensions = new X509ExtensionsGenerator();
            foreach (CX509Extension extension in X509Extensions.Items)
            {
                extensions.AddExtension(extension.Oid, extension.Critical, extension.Value);
            }
            Asn1Set attributes = extensions.IsEmpty ? new DerSet()
                : new DerSet(new AttributePkcs(PkcsObjectIdentifiers.Pkcs9AtExtensionRequest, new DerSet(extensions.Generate())));
            string hash = HashAlgorithm == null ? "SHA1" : HashAlgorithm.AlgorithmName.Replace("-", "");
            X509Name subject = Subject == null ? new X509Name(new List<DerObjectIdentifier>(), new List<string>()) : Subject.Name;
            Request = new Pkcs10CertificationRequest(new Asn1SignatureFactory(hash + "WITHRSA", privateKey.KeyPair.Private),
                subject, privateKey.KeyPair.Public, attributes);
        }

        /// <summary>
        /// Throws when the encoded request's signature does not verify.
        /// </summary>
        public virtual void CheckSignature(Pkcs10AllowedSignatureTypes AllowedSignatureTypes)
        {
            // AllowedSignatureTypes is ignored in this stub; only the request's own signature is
            // verified.
            if (Request == null || !Request.Verify())
            {
                throw new CryptographicException("The request's signature does not verify.");
            }
        }
    }

    public class CX509CertificateRequestPkcs10Class : CX509CertificateRequestPkcs10
    {
    }

    /// <summary>
    /// Enrollment of a request with the certificate authority. InitializeFromRequest takes the
    /// request; CreateRequest encodes it; Enroll submits it to the CA of this machine.
    /// </summary>
    public class CX509Enrollment
    {
        private const int CR_IN_BASE64 = 0x1;
        private const int CR_DISP_ISSUED = 0x3;
        private const int CR_DISP_UNDER_SUBMISSION = 0x5;

        private CX509CertificateRequestPkcs10 request;

        public virtual string CertificateFriendlyName { get; set; }

        public virtual void InitializeFromRequest(CX509CertificateRequestPkcs10 pRequest)
        {
            request = pRequest;
        }

        /// <summary>
        /// Encoding is ignored here: the stub always returns base64 with line breaks and a final
        /// CRLF, whereas CertEnroll encodes as the argument asks.
        /// </summary>
        public virtual string CreateRequest(EncodingType Encoding)
        {
            if (request.Request == null)
            {
                request.Encode();
            }
            return Convert.ToBase64String(request.Request.GetEncoded(), Base64FormattingOptions.InsertLineBreaks) + "\r\n";
        }

        /// <summary>
        /// This stub only submits the request and checks the disposition; unlike CertEnroll's
        /// Enroll, it installs no issued certificate.
        /// </summary>
        public virtual void Enroll()
        {
            CCertRequest submission = new CCertRequest();
            int disposition = submission.Submit(CR_IN_BASE64, CreateRequest(EncodingType.XCN_CRYPT_STRING_BASE64), string.Empty, new CCertConfig().GetConfig(0));
            if (disposition != CR_DISP_ISSUED && disposition != CR_DISP_UNDER_SUBMISSION)
            {
                throw new CryptographicException(submission.GetDispositionMessage());
            }
        }
    }

    public class CX509EnrollmentClass : CX509Enrollment
    {
    }
}
