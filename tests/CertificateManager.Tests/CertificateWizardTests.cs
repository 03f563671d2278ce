/*
 * Drives the CertificateManager wizard and the ImportCertificate form in-process through the Ui
 * helpers: controls are found by name, buttons are clicked with PerformClick, and Ui.Answering
 * returns the texts of the message boxes raised during a click. The wizard's output files are then
 * checked with openssl through Ui.Run. The import test looks for the imported certificate in the
 * local machine's personal store and removes it. Each test works in its own WorkingFolder.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Xunit;

namespace CertificateManager.Tests
{
    /// <summary>
    /// J6 and J7: the certificate wizard, with the openssl.exe, pvk.exe and user32 stand-ins
    /// beside the program, and the import of a certificate into the machine's store.
    /// </summary>
    public class CertificateWizardTests
    {
        /// <summary>
        /// Ui.Start runs before the form is made. Show followed by DoEvents lets the form finish
        /// showing before its text boxes are filled. The pass phrase is typed into both boxes, so
        /// any difference between them is never tested here.
        /// </summary>
        private static CertificateManager OpenWizard(string outputFolder, string password)
        {
            Ui.Start();
            CertificateManager wizard = new CertificateManager();
            wizard.Show();
            Application.DoEvents();
            Ui.Get<TextBox>(wizard, "CertificateNameTxt").Text = "Wizard";
            Ui.Get<TextBox>(wizard, "OutPutLocationTxt").Text = outputFolder;
            Ui.Get<TextBox>(wizard, "PassPhraseTxt").Text = password;
            Ui.Get<TextBox>(wizard, "PassPhraseConfirmTxt").Text = password;
            return wizard;
        }

        [Fact]
        public void FinishMakesTheKeyTheRequestAndThePvkFile()
        {
            using (WorkingFolder folder = new WorkingFolder())
            using (CertificateManager wizard = OpenWizard(folder.Path, "secret1"))
            {
                // "secret1" has seven characters, so it passes the length check. Next raises
                // exactly one reminder box and reveals the CertificateInfo group.
                var messages = Ui.Answering(() => Ui.Get<Button>(wizard, "NextBtn").PerformClick());
                Assert.Equal(new[] { "Please remember your PEM pass-phrase." }, messages);
                Assert.True(Ui.Get<GroupBox>(wizard, "CertificateInfo").Visible);

                Ui.Get<TextBox>(wizard, "CountryCodeTxt").Text = "GB";
                Ui.Get<TextBox>(wizard, "StateTxt").Text = "Kent";
                Ui.Get<TextBox>(wizard, "LocalityTxt").Text = "Dover";
                Ui.Get<TextBox>(wizard, "OrganizationTxt").Text = "Example Docks";
                Ui.Get<TextBox>(wizard, "OrganizationalUnitTxt").Text = "Servers";
                Ui.Get<TextBox>(wizard, "CommonNameTxt").Text = "server.example";
                Ui.Get<TextBox>(wizard, "EmailAddressTxt").Text = "ops@example.com";
                // pvk.exe asks for the PEM pass phrase and the new PVK pass phrase.
                Environment.SetEnvironmentVariable("PVK_PEM_PASSPHRASE", "secret1");
                // The pvk program reads both pass phrases from these variables. They are cleared
                // in finally so that a Finish which throws does not leave them set for later
                // tests.
                Environment.SetEnvironmentVariable("PVK_PASSPHRASE", "pvk-secret");
                try
                {
                    messages = Ui.Answering(() => Ui.Get<Button>(wizard, "FinishBtn").PerformClick());
                }
                finally
                {
                    Environment.SetEnvironmentVariable("PVK_PEM_PASSPHRASE", null);
                    Environment.SetEnvironmentVariable("PVK_PASSPHRASE", null);
                }

                // Only the last message is checked, so other boxes may come before the list of
                // created files.
                Assert.StartsWith("Following files have been created:", messages.Last());
                // The wizard then ends the application; its quit message is taken here, so that it
                // does not end the next test's message loop.
                Application.DoEvents();
                Assert.False(wizard.Visible);
                // The files are named after CertificateNameTxt ("Wizard") and written to the
                // chosen output folder.
                Assert.True(new FileInfo(folder.File("Wizard.pem")).Length > 0);
                Assert.True(new FileInfo(folder.File("Wizard.pvk")).Length > 0);
                string output;
                // -verify checks the request's signature with its own public key. -nameopt compat
                // prints the subject in the slash form that the next line matches, with the values
                // typed on the second page.
                Assert.Equal(0, Ui.Run("openssl", "req -verify -noout -subject -nameopt compat -in Wizard.csr", out output));
                Assert.Contains("/C=GB/ST=Kent/L=Dover/O=Example Docks/OU=Servers/CN=server.example", output);
                // The key file can only be read with the PEM pass phrase "secret1", which shows
                // that the key was encrypted with it.
                Assert.Equal(0, Ui.Run("openssl", "rsa -noout -text -passin pass:secret1 -in Wizard.pem", out output));
                // Matching "(2048 bit" without the closing parenthesis fits both the older "(2048
                // bit)" header and the newer "(2048 bit, 2 primes)".
                Assert.Contains("(2048 bit", output);
            }
        }

        [Fact]
        public void APasswordUnderSixCharactersStopsAtNext()
        {
            using (WorkingFolder folder = new WorkingFolder())
            using (CertificateManager wizard = OpenWizard(folder.Path, "abc"))
            {
                var messages = Ui.Answering(() => Ui.Get<Button>(wizard, "NextBtn").PerformClick());

                // "abc" has three characters. The expected text includes the two spaces after the
                // first full stop.
                Assert.Equal(new[] { "The password should be at least 6 characters.  Please retype the password." }, messages);
                Assert.False(Ui.Get<GroupBox>(wizard, "CertificateInfo").Visible);
                // Next stays enabled and the second page stays hidden, so the user can retype the
                // password and try again.
                Assert.True(Ui.Get<Button>(wizard, "NextBtn").Enabled);
            }
        }

        [Fact]
        public void ImportPutsAPfxIntoTheLocalMachinesPersonalStore()
        {
            using (WorkingFolder folder = new WorkingFolder())
            {
                string output;
                Assert.Equal(0, Ui.Run("openssl", "req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out cert.pem -days 2 -subj /CN=import-" + Guid.NewGuid().ToString("N"), out output));
                // The legacy SHA1 and 3DES algorithms are named explicitly, so the PFX does not
                // depend on OpenSSL's newer AES-based defaults, which some Windows loaders cannot
                // read.
                Assert.Equal(0, Ui.Run("openssl", "pkcs12 -export -in cert.pem -inkey key.pem -out cert.pfx -passout pass:pfx-secret -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1", out output));
                // Loaded from the PEM only to learn the thumbprint that the import should report
                // and store.
                X509Certificate2 expected = new X509Certificate2(folder.File("cert.pem"));

                Ui.Start();
                using (ImportCertificate import = new ImportCertificate())
                {
                    import.Show();
                    Ui.Get<TextBox>(import, "CertificateFileTxt").Text = folder.File("cert.pfx");
                    Ui.Get<TextBox>(import, "PasswordTxt").Text = "pfx-secret";
                    var messages = Ui.Answering(() => Ui.Get<Button>(import, "ImportBtn").PerformClick());
                    // Exactly one message box is expected, and it names the imported certificate's
                    // thumbprint.
                    Assert.Contains(expected.Thumbprint, messages.Single());
                }

                X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadWrite);
                try
                {
                    // validOnly is false, so the self-signed certificate is found even though its
                    // chain is not trusted.
                    X509Certificate2Collection found = store.Certificates.Find(X509FindType.FindByThumbprint, expected.Thumbprint, false);
                    Assert.Single(found);
                    // Removed so that the machine store is left as the test found it.
                    store.Remove(found[0]);
                }
                finally
                {
                    store.Close();
                }
            }
        }

        [Fact]
        public void ImportWithoutAFileOrWithAFileThatDoesNotLoadSaysSo()
        {
            using (WorkingFolder folder = new WorkingFolder())
            {
                // A file with the right extension but no certificate inside, to reach the load
                // failure.
                File.WriteAllText(folder.File("broken.cer"), "not a certificate");
                Ui.Start();
                using (ImportCertificate import = new ImportCertificate())
                {
                    import.Show();
                    Button importButton = Ui.Get<Button>(import, "ImportBtn");
                    // The first click comes with the file box still empty, so only the
                    // missing-file message appears.
                    Assert.Equal(new[] { "Please select a certificate file." }, Ui.Answering(() => importButton.PerformClick()));

                    Ui.Get<TextBox>(import, "CertificateFileTxt").Text = folder.File("broken.cer");
                    // Only the start of the message is fixed; the rest may carry the loader's
                    // reason.
                    Assert.StartsWith("The certificate could not be loaded", Ui.Answering(() => importButton.PerformClick()).Single());
                }
            }
        }
    }
}
