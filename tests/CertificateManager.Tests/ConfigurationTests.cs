/*
 * Checks that Configuration.Instance.Load reads Settings.xml from the working folder, writes the
 * factory defaults there when the file is missing or unreadable, and replaces an empty certificate
 * server or empty attributes with built-in values. Because Configuration is a singleton shared by
 * all tests, each test calls Load again after changing the file instead of relying on values left
 * by earlier tests.
 */
using System.IO;
using Xunit;

namespace CertificateManager.Tests
{
    /// <summary>
    /// J3: the settings come from the settings file, else from the factory defaults, which are
    /// then written back.
    /// </summary>
    public class ConfigurationTests
    {
        [Fact]
        public void LoadWritesFactoryDefaultsWhenThereIsNoFileAndReadsTheFileWhenThereIsOne()
        {
            using (WorkingFolder folder = new WorkingFolder())
            {
                // The folder is made without a source file, so this Load takes the no-file path
                // and writes the defaults.
                Configuration.Instance.Load();

                Assert.True(File.Exists(folder.File("Settings.xml")));
                Assert.Equal(2048, Configuration.Instance.RSAStrength);
                Assert.Equal(365, Configuration.Instance.DaysValid);
                Assert.False(string.IsNullOrEmpty(Configuration.Instance.DockIp));
                // The empty factory server and attributes fall back to the built-in ones.
                Assert.Equal("10.250.12.34\\IssuingCA-STB1", Configuration.Instance.CertificateServer);
                Assert.Equal("CertificateTemplate:Capi-Smartlock-DockSt-Computer", Configuration.Instance.CertificateAttributes);

                // The edits rely on the exact text the writer produced,
                // "<DaysValid>365</DaysValid>" and the self-closing "<LocalityName />". If the
                // format changes, Replace changes nothing and the asserts after the reload fail.
                string text = File.ReadAllText(folder.File("Settings.xml"))
                    .Replace("<DaysValid>365</DaysValid>", "<DaysValid>30</DaysValid>")
                    .Replace("<LocalityName />", "<LocalityName>Dover</LocalityName>");
                File.WriteAllText(folder.File("Settings.xml"), text);
                Configuration.Instance.Load();

                Assert.Equal(30, Configuration.Instance.DaysValid);
                Assert.Equal("Dover", Configuration.Instance.LocalityName);
            }
        }

        [Fact]
        public void AnEmptyServerInTheFileFallsBackAndAnUnreadableFileIsReplacedByTheDefaults()
        {
            using (WorkingFolder folder = new WorkingFolder(Path.Combine(Ui.DataFolder, "dock", "Settings.xml")))
            {
                string text = File.ReadAllText(folder.File("Settings.xml"))
                    .Replace("<CertificateServer>localhost\\StandInCA</CertificateServer>", "<CertificateServer />");
                File.WriteAllText(folder.File("Settings.xml"), text);
                Configuration.Instance.Load();
                Assert.Equal("10.250.12.34\\IssuingCA-STB1", Configuration.Instance.CertificateServer);
                // The rest of the file is still read even though the server fell back: DockIp
                // keeps the file's value.
                Assert.Equal("127.0.0.1", Configuration.Instance.DockIp);

                // Truncated XML with a non-numeric value; the asserts then check both the reloaded
                // value and the rewritten file.
                File.WriteAllText(folder.File("Settings.xml"), "<Configuration><DaysValid>not a number");
                Configuration.Instance.Load();
                Assert.Equal(365, Configuration.Instance.DaysValid);
                Assert.Contains("<DaysValid>365</DaysValid>", File.ReadAllText(folder.File("Settings.xml")));
            }
        }
    }
}
