namespace CertificateManager
{
    /// <summary>
    /// The private key's base file name and the pass phrase that protects it.
    /// </summary>
    public class PrivateKeyData
    {
        public PrivateKeyData(string name, string passphrase)
        {
            PrivateKeyName = name;
            Passphrase = passphrase;
        }

        public string PrivateKeyName { get; set; }

        public string Passphrase { get; set; }
    }
}
