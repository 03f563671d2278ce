// Stand-in for the Windows COM class CCertConfig of CERTCLILib (Certificate Services client):
// it names the certificate authority kept on this machine by CertificateAuthority.
using System;
using System.IO;

namespace CERTCLILib
{
    /// <summary>
    /// Finds the configuration string ("host\CAName") of a certificate authority.
    /// </summary>
    public class CCertConfig
    {
        /// <summary>
        /// The CA that this stand-in uses when none has been made yet.
        /// </summary>
        public const string DEFAULT_CA_NAME = "LocalCA";

        /// <summary>
        /// Returns the config string of the CA on this machine: the first CA folder that exists,
        /// else the default CA. The flags (default, pick, local) all lead to that one CA.
        /// </summary>
        public virtual string GetConfig(int Flags)
        {
            string name = DEFAULT_CA_NAME;
            if (Directory.Exists(CertificateAuthority.Root))
            {
                string[] folders = Directory.GetDirectories(CertificateAuthority.Root);
                Array.Sort(folders, StringComparer.Ordinal);
                if (folders.Length > 0)
                {
                    name = Path.GetFileName(folders[0]);
                }
            }
            return Environment.MachineName + "\\" + name;
        }
    }
}
