/*
 * Runs the DockingCommissioning window end to end against the dock program and the CA set up under
 * Ui.DataFolder, whose settings file each test copies, or edits first through OpenWith. Commission
 * types a common name, clicks Next and waits until the button is enabled again and reads "Next",
 * which marks the end of the background run. Status reads the text box inside the
 * certificateStatus control. The success test checks Issued.csv, the files saved under the pki
 * folder, and, over SSH, the certificate installed on the dock. The other tests cover a wrong
 * password, a missing address, a lost pending request, the settings dialog and the About and Exit
 * menu items.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Renci.SshNet;
using Xunit;

namespace CertificateManager.Tests
{
    /// <summary>
    /// The program's window, DockingCommissioning, run against the dock stand-in
    /// (stubs/dock/start.sh) and the stand-in CA, with the stand-ins' settings file.
    /// </summary>
    public class DockingCommissioningTests
    {
        /// <summary>
        /// The settings file that points the window at the dock and the CA.
        /// </summary>
        private static readonly string DockSettings = Path.Combine(Ui.DataFolder, "dock", "Settings.xml");

        private static DockingCommissioning Open()
        {
            Ui.Start();
            DockingCommissioning window = new DockingCommissioning();
            window.Show();
            Application.DoEvents();
            return window;
        }

        private static string Status(DockingCommissioning window)
        {
            // The status box is nested inside the certificateStatus control, so it is looked up in
            // two steps.
            return Ui.Get<TextBox>(Ui.Get<commission.CertificateStatus>(window, "certificateStatus"), "txtStatus").Text;
        }

        /// <summary>
        /// Types the common name and presses Next, then waits for the worker to finish.
        /// </summary>
        private static void Commission(DockingCommissioning window, string commonName, Action whileRunning = null)
        {
            CertificatePanelName panel = Ui.Get<CertificatePanelName>(window, "certificatePanelName");
            Ui.Get<TextBox>(panel, "txtCommonName").Text = commonName;
            Button next = Ui.Get<Button>(window, "btnNext");
            next.PerformClick();
            // Runs on the test thread right after the click and before the wait, so a test can act
            // while the run is still going.
            whileRunning?.Invoke();
            // 120 is passed to WaitUntil as its limit; a run that never restores the button fails
            // with this message.
            Assert.True(Ui.WaitUntil(() => next.Enabled && next.Text == "Next", 120), "the commissioning did not finish");
        }

        /// <summary>
        /// Opens the window with the stand-ins' settings file as changed by edit.
        /// </summary>
        private static DockingCommissioning OpenWith(WorkingFolder folder, Func<string, string> edit)
        {
            // The edited text is written into the working folder before the window is made, so the
            // window starts with the changed settings.
            File.WriteAllText(folder.File("Settings.xml"), edit(File.ReadAllText(DockSettings)));
            return Open();
        }

        [Fact]
        public void CommissioningSignsTheDocksRequestSendsTheCertificatesBackAndLogsTheResult()
        {
            using (WorkingFolder folder = new WorkingFolder(DockSettings))
            using (DockingCommissioning window = Open())
            {
                // Eight hex characters of a new GUID give each run a common name not used before.
                string name = "dock" + Guid.NewGuid().ToString("N").Substring(0, 8);
                Commission(window, name);

                Assert.StartsWith("Commissioning successful.", Status(window));
                // Single works because this WorkingFolder started with only the settings file, so
                // the one commissioning run writes the only line.
                string line = File.ReadAllLines(folder.File("Issued.csv")).Single();
                // The subject takes the other name parts from the settings file and adds
                // ".sll.corp.example" to the typed name.
                Assert.Contains(",\"" + name + "\",\"/C=GB/ST=Kent/L=Dover/O=Example Docks/OU=Commissioning/CN=" + name + ".sll.corp.example\",", line);
                // The first CSV field is the request id, which names this request's folder under
                // pki.
                string requestId = line.Substring(0, line.IndexOf(','));
                string pki = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "WelriTra", "Certificate Manager", "pki", requestId);
                foreach (string file in new[] { "request.crt", "issued.crt", "ca.crt", "chain.p7b" })
                {
                    Assert.True(new FileInfo(Path.Combine(pki, file)).Length > 0, file);
                }
                Assert.Contains("-----BEGIN CERTIFICATE REQUEST-----", File.ReadAllText(Path.Combine(pki, "request.crt")));

                Configuration settings = Configuration.Instance;
                // Connects with the same dock address and credentials that the window used.
                using (SshClient dock = new SshClient(settings.DockIp, 22, settings.DockUsername, settings.DockPassword))
                {
                    dock.Connect();
                    string subject = dock.RunCommand("openssl x509 -noout -subject -nameopt compat -in certs/certificate.cer").Result;
                    Assert.Contains("CN=" + name + ".sll.corp.example", subject);
                    // An exit status of 0 means the certificate installed on the dock verifies
                    // against the CA certificate sent with it.
                    SshCommand verify = dock.RunCommand("openssl verify -CAfile certs/ca.cer certs/certificate.cer");
                    Assert.Equal(0, verify.ExitStatus);
                }

                // Next starts again at the name page.
                Ui.Get<Button>(window, "btnNext").PerformClick();
                Assert.True(Ui.Get<CertificatePanelName>(window, "certificatePanelName").Visible);
            }
        }

        [Fact]
        public void AWrongDockPasswordFailsToConnectAndAnEmptyNameKeepsTheNamePage()
        {
            using (WorkingFolder folder = new WorkingFolder())
            {
                using (DockingCommissioning window = OpenWith(folder, settings => settings
                    .Replace("<DockPassword>dock-stand-in</DockPassword>", "<DockPassword>wrong</DockPassword>")))
                {
                    Button next = Ui.Get<Button>(window, "btnNext");
                    // The name box is still empty here, so the click only warns and stays on the
                    // name page.
                    var messages = Ui.Answering(() => next.PerformClick());
                    Assert.Equal(new[] { "Please enter a valid common name." }, messages);
                    Assert.True(Ui.Get<CertificatePanelName>(window, "certificatePanelName").Visible);

                    Commission(window, "dock-wrong-password");
                    Assert.Contains("Could not connect to docking station.", Status(window));
                    // The connection fails, so nothing is issued and no Issued.csv is written.
                    Assert.False(File.Exists(folder.File("Issued.csv")));

                    // Back returns to the name page.
                    Ui.Get<Button>(window, "btnBack").PerformClick();
                    Assert.True(Ui.Get<CertificatePanelName>(window, "certificatePanelName").Visible);
                }
            }
        }

        [Fact]
        public void ASettingsFileWithoutTheDocksAddressEndsInAFailure()
        {
            using (WorkingFolder folder = new WorkingFolder())
            using (DockingCommissioning window = OpenWith(folder, settings => settings.Replace("<DockIp>127.0.0.1</DockIp>", string.Empty)))
            {
                Commission(window, "dock-no-address");
                Assert.StartsWith("Commissioning failed.", Status(window));
            }
        }

        [Fact]
        public void APendingRequestThatTheCaCanNoLongerFindEndsTheRun()
        {
            // With no template among the attributes the stand-in CA keeps the request pending.
            using (WorkingFolder folder = new WorkingFolder())
            using (DockingCommissioning window = OpenWith(folder, settings => settings.Replace("CertificateTemplate:Capi-Smartlock-DockSt-Computer", "SAN:dns=dock.example")))
            {
                // The CA's data folder; its lastid file holds the number of the most recent
                // request.
                string authority = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CertSrv", "StandInCA");
                Commission(window, "dock-lost-request", () =>
                {
                    // Once the window shows the request as pending, the test deletes that
                    // request's file, so the window's next check with the CA cannot find it.
                    Assert.True(Ui.WaitUntil(() => Status(window) == "Waiting to be issued"));
                    File.Delete(Path.Combine(authority, "requests", File.ReadAllText(Path.Combine(authority, "lastid")).Trim() + ".csr"));
                });
                Assert.Contains("Could not connect to Certificate Authority.", Status(window));
            }
        }

        [Fact]
        public void SettingsSaveWritesTheSettingsFileAndCloseLeavesThemAsTheyWere()
        {
            using (WorkingFolder folder = new WorkingFolder(DockSettings))
            using (DockingCommissioning window = Open())
            {
                ToolStripMenuItem settings = Ui.Get<ToolStripMenuItem>(window, "settingsToolStripMenuItem");
                // The second argument acts on the form that the click opens, here the settings
                // dialog.
                Ui.Answering(() => settings.PerformClick(), form =>
                {
                    Ui.Get<TextBox>(form, "txtDockUsername").Text = "operator";
                    Ui.Get<NumericUpDown>(form, "numDaysValid").Value = 90;
                    Ui.Get<Button>(form, "btnSave").PerformClick();
                });
                Assert.Contains("<DockUsername>operator</DockUsername>", File.ReadAllText(folder.File("Settings.xml")));
                // Reloaded from the file to show that Save wrote both changed values, not only the
                // one in memory.
                Configuration.Instance.Load();
                Assert.Equal("operator", Configuration.Instance.DockUsername);
                Assert.Equal(90, Configuration.Instance.DaysValid);

                Ui.Answering(() => settings.PerformClick(), form =>
                {
                    Ui.Get<TextBox>(form, "txtDockUsername").Text = "someone else";
                    // Close drops the edit: after it neither the reloaded singleton nor the file
                    // shows the new name.
                    Ui.Get<Button>(form, "btnClose").PerformClick();
                });
                Assert.Equal("operator", Configuration.Instance.DockUsername);
                Assert.Contains("<DockUsername>operator</DockUsername>", File.ReadAllText(folder.File("Settings.xml")));
            }
        }

        [Fact]
        public void AboutShowsTheProductAndExitClosesTheWindow()
        {
            using (WorkingFolder folder = new WorkingFolder(DockSettings))
            using (DockingCommissioning window = Open())
            {
                string product = null;
                string version = null;
                Ui.Answering(() => Ui.Get<ToolStripMenuItem>(window, "aboutToolStripMenuItem").PerformClick(), form =>
                {
                    product = Ui.Get<Label>(form, "lblProductName").Text;
                    version = Ui.Get<Label>(form, "lblVersion").Text;
                    Ui.Get<Button>(form, "btnOK").PerformClick();
                });
                Assert.Equal("Certificate Issuer", product);
                // The version label is built from the program assembly's version.
                Assert.Equal("Version " + typeof(DockingCommissioning).Assembly.GetName().Version, version);

                Ui.Get<ToolStripMenuItem>(window, "exitToolStripMenuItem").PerformClick();
                // Exit disposes the window rather than only hiding it.
                Assert.True(window.IsDisposed);
            }
        }
    }
}
