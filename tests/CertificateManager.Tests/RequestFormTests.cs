using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace CertificateManager.Tests
{
    /// <summary>
    /// J8: the request form submits client.csr to the stand-in CA (CERTCLILib in stubs/), whose
    /// administrator approves a pending request by a file in the CA's folder. The stand-in CA issues
    /// at once a request whose attributes name a certificate template, and keeps others pending.
    /// </summary>
    public class RequestFormTests
    {
        private static readonly string Settings = Path.Combine(Ui.DataFolder, "dock", "Settings.xml");

        /// <summary>
        /// Loads the working folder's settings, as the program's windows do, and opens the form.
        /// </summary>
        private static RequestForm Open()
        {
            Configuration.Instance.Load();
            Ui.Start();
            RequestForm form = new RequestForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void ARequestStaysPendingUntilApprovedAndIsThenRetrievedWithTheCaCertificate()
        {
            using (WorkingFolder folder = new WorkingFolder())
            {
                File.WriteAllText(folder.File("Settings.xml"), File.ReadAllText(Settings).Replace("CertificateTemplate:Capi-Smartlock-DockSt-Computer", "SAN:dns=client.example"));
                using (RequestForm form = Open())
                {
                    string output;
                    Assert.Equal(0, Ui.Run("openssl", "req -new -newkey rsa:2048 -nodes -keyout client.key -out client.csr -subj /CN=client-" + Guid.NewGuid().ToString("N"), out output));

                    var messages = Ui.Answering(() => Ui.Get<Button>(form, "btnRequestSignature").PerformClick());
                    int requestId = Ui.Get<int>(form, "RequestId");
                    Assert.StartsWith("The submission is pending: ", messages.Single());
                    Assert.EndsWith(" for: " + requestId, messages.Single());
                    Assert.Equal("Submitted successfully!", Ui.Get<Label>(form, "lblInfo").Text);

                    Button retrieve = Ui.Get<Button>(form, "btnGetCertificate");
                    messages = Ui.Answering(() => retrieve.PerformClick());
                    Assert.StartsWith("The submission is still pending: ", messages.Single());

                    string requests = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CertSrv", "example-ca", "requests");
                    File.WriteAllText(Path.Combine(requests, requestId + ".approve"), string.Empty);
                    messages = Ui.Answering(() => retrieve.PerformClick());
                    Assert.Empty(messages);

                    MatchCollection certificates = Regex.Matches(Ui.Get<RichTextBox>(form, "richTextBox1").Text,
                        "-----BEGIN CERTIFICATE-----[^-]+-----END CERTIFICATE-----");
                    Assert.Equal(2, certificates.Count);
                    File.WriteAllText(folder.File("issued.pem"), certificates[0].Value);
                    File.WriteAllText(folder.File("ca.pem"), certificates[1].Value);
                    Assert.Equal(0, Ui.Run("openssl", "verify -CAfile ca.pem issued.pem", out output));
                    Assert.Equal(0, Ui.Run("openssl", "x509 -noout -modulus -in issued.pem", out string issuedKey));
                    Assert.Equal(0, Ui.Run("openssl", "rsa -noout -modulus -in client.key", out string ownKey));
                    Assert.Equal(ownKey, issuedKey);
                }
            }
        }

        [Fact]
        public void ARequestNamingTheConfiguredTemplateIsIssuedAtOnce()
        {
            using (WorkingFolder folder = new WorkingFolder(Settings))
            using (RequestForm form = Open())
            {
                string output;
                Assert.Equal(0, Ui.Run("openssl", "req -new -newkey rsa:2048 -nodes -keyout client.key -out client.csr -subj /CN=client-" + Guid.NewGuid().ToString("N"), out output));

                Assert.Empty(Ui.Answering(() => Ui.Get<Button>(form, "btnRequestSignature").PerformClick()));
                Assert.Equal(2, Regex.Matches(Ui.Get<RichTextBox>(form, "richTextBox1").Text, "-----BEGIN CERTIFICATE-----").Count);
            }
        }

        [Fact]
        public void AClientCsrThatHoldsNoRequestIsDenied()
        {
            using (WorkingFolder folder = new WorkingFolder())
            using (RequestForm form = Open())
            {
                File.WriteAllText(folder.File("client.csr"), "this is no certificate request");

                var messages = Ui.Answering(() => Ui.Get<Button>(form, "btnRequestSignature").PerformClick());

                Assert.StartsWith("The submission failed: ", messages.First());
                Assert.Equal("Submission failed!", Ui.Get<Label>(form, "lblInfo").Text);
            }
        }
    }
}
