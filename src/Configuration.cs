/*
 * Holds the application's settings as one shared instance that Load fills from an XML settings
 * file or, when that file is absent or unreadable, from the built-in application settings. Load
 * deserializes the file into a separate Configuration object and copies its values onto the shared
 * instance. The fallback path copies values from Properties.Settings.Default and then calls Save,
 * so the next run finds a file. Save writes every public read/write property back to the same
 * expanded path. Until Load runs, the instance's strings are null and its integers are zero.
 */
namespace CertificateManager
{
    #region Using Directives

    using System;
    using System.IO;
    using System.Xml.Serialization;

    #endregion Using Directives

    public class Configuration
    {
        #region Fields

        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger(typeof (Configuration));

        /// <summary>
        /// Fallback for CertificateAttributes whenever the file or the application settings give a
        /// null or empty value.
        /// </summary>
        private static readonly string ATTR_CERT_TEMPLATE = "CertificateTemplate:Capi-Smartlock-DockSt-Computer";

        /// <summary>
        /// Fallback for CertificateServer, applied in both load paths the same way as
        /// ATTR_CERT_TEMPLATE.
        /// </summary>
        private static readonly string DEFAULT_CERT_SERVER = "10.250.12.34\\IssuingCA-STB1";

        #endregion Fields

        #region Properties

        public string DockIp { get; set; }

        public string DockUsername { get; set; }

        public string DockPassword { get; set; }

        public string CountryName { get; set; }

        public string StateOrProvince { get; set; }

        public string LocalityName { get; set; }

        public string OrganizationName { get; set; }

        public string OrganizationUnit { get; set; }

        public string CertificateServer { get; set; }

        public int RSAStrength { get; set; }

        public int DaysValid { get; set; }

        public string CertificateAttributes { get; set; }

        public string VPNServerAddress { get; set; }

        public int VPNServerPort { get; set; }

        public string FailedResults { get; set; }

        public string ServerIp { get; set; }

        public string ServerUsername { get; set; }

        public string ServerPassword { get; set; }

        #endregion Properties

        #region Singleton pattern

        /// <summary>
        /// Private, so outside code cannot construct its own copy and goes through Instance
        /// instead.
        /// </summary>
        private Configuration()
        {
        }

        #endregion Singleton pattern

        #region Class methods

        /// <summary>
        /// Copies every property from a deserialized object onto this instance, because the shared
        /// instance is readonly and cannot be swapped for the new object. A null or empty
        /// CertificateServer or CertificateAttributes falls back to its constant. For example, an
        /// empty CertificateServer element in the file yields DEFAULT_CERT_SERVER here. Integers
        /// missing from the file arrive as 0 and are copied as they are.
        /// </summary>
        private void UpdateFromConfig(Configuration other)
        {
            this.DockIp = other.DockIp;
            this.DockUsername = other.DockUsername;
            this.DockPassword = other.DockPassword;
            this.CountryName = other.CountryName;
            this.StateOrProvince = other.StateOrProvince;
            this.LocalityName = other.LocalityName;
            this.OrganizationName = other.OrganizationName;
            this.OrganizationUnit = other.OrganizationUnit;
            if (String.IsNullOrEmpty(other.CertificateServer))
            {
                this.CertificateServer = DEFAULT_CERT_SERVER;
            }
            else
            {
                this.CertificateServer = other.CertificateServer;
            }
            this.RSAStrength = other.RSAStrength;
            this.DaysValid = other.DaysValid;
            this.VPNServerAddress = other.VPNServerAddress;
            this.VPNServerPort = other.VPNServerPort;
            this.FailedResults = other.FailedResults;
            this.ServerIp = other.ServerIp;
            this.ServerUsername = other.ServerUsername;
            this.ServerPassword = other.ServerPassword;
            if (String.IsNullOrEmpty(other.CertificateAttributes))
            {
                this.CertificateAttributes = ATTR_CERT_TEMPLATE;
            }
            else
            {
                this.CertificateAttributes = other.CertificateAttributes;
            }
        }

        public void Load()
        {
            // Stays true unless a file was read and deserialized to a Configuration, so a missing
            // file, a parse failure or any other exception all end in the factory-default branch.
            bool useFactoryDefaults = true;
            // Environment variables in the configured path are expanded, so a value such as
            // %APPDATA%\settings.xml resolves per user. Save expands the same setting, so both
            // methods use one file.
            string settingsPath = Environment.ExpandEnvironmentVariables(Properties.Settings.Default.SettingsFile);
            try
            {
                if (File.Exists(settingsPath))
                {
                    Configuration other = null;
                    using (FileStream fs = File.OpenRead(settingsPath))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof (Configuration));
                        // The as cast yields null rather than throwing if the deserialized object
                        // is not a Configuration. A malformed document throws instead and is
                        // caught below.
                        other = serializer.Deserialize(fs) as Configuration;
                    }
                    if (other != null)
                    {
                        useFactoryDefaults = false;
                        this.UpdateFromConfig(other);
                    }
                }
            }
            catch (Exception exc)
            {
                // The error is logged and not rethrown, so a bad file is replaced by defaults
                // rather than failing the caller.
                log.Error(exc);
            }
            
            if (useFactoryDefaults)
            {
                if (log.IsDebugEnabled) log.Debug("Generating settings file from factory defaults."); 
                this.DockIp = Properties.Settings.Default.DockIP;
                this.DockUsername = Properties.Settings.Default.DockUser;
                this.DockPassword = Properties.Settings.Default.DockPassword;
                this.CountryName = Properties.Settings.Default.CountryName;
                this.StateOrProvince = Properties.Settings.Default.StateOrProvince;
                this.LocalityName = Properties.Settings.Default.LocalityName;
                this.OrganizationName = Properties.Settings.Default.OrganizationName;
                this.OrganizationUnit = Properties.Settings.Default.OrganizationUnitName;
                // Same blank-value fallback as UpdateFromConfig, so both sources end with a
                // non-empty certificate server.
                if (String.IsNullOrEmpty(Properties.Settings.Default.CertificateServer))
                {
                    this.CertificateServer = DEFAULT_CERT_SERVER;
                }
                else
                {
                    this.CertificateServer = Properties.Settings.Default.CertificateServer;
                }
                this.RSAStrength = Properties.Settings.Default.RSAStrength;
                this.DaysValid = Properties.Settings.Default.DaysValid;
                this.VPNServerAddress = Properties.Settings.Default.VPNServerAddress;
                this.VPNServerPort = Properties.Settings.Default.VPNServerPort;
                this.FailedResults = Properties.Settings.Default.FailedResults;
                this.ServerIp = Properties.Settings.Default.ServerIp;
                this.ServerUsername = Properties.Settings.Default.ServerUsername;
                this.ServerPassword = Properties.Settings.Default.ServerPassword;
                if (String.IsNullOrEmpty(Properties.Settings.Default.CertificateAttributes))
                {
                    this.CertificateAttributes = ATTR_CERT_TEMPLATE;
                }
                else
                {
                    this.CertificateAttributes = Properties.Settings.Default.CertificateAttributes;
                }

                // Writes the defaults to the settings path, replacing any unreadable file there,
                // so the next Load takes the file branch if this write succeeds.
                this.Save();
            }
        }

        /// <summary>
        /// Serializes every public read/write property as XML to the expanded settings path. Any
        /// existing file is overwritten, because the StreamWriter is not opened in append mode.
        /// </summary>
        public void Save()
        {
            try
            {
                string settingsPath = Environment.ExpandEnvironmentVariables(Properties.Settings.Default.SettingsFile);
                using (StreamWriter writer = new StreamWriter(settingsPath))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());
                    xmlSerializer.Serialize(writer, this);
                    writer.Flush();
                }
            }
            catch (Exception exc)
            {
                // Failures such as a missing directory or denied access are only logged. Callers,
                // including Load, get no signal that the file was not written.
                log.Error(exc);
            }
        }
        #endregion Class methods

        #region Singleton access:
        /// <summary>
        /// Created during type initialization with null strings and zero integers, so Load must run
        /// before the values mean anything.
        /// </summary>
        private static readonly Configuration _Instance = new Configuration();

        public static Configuration Instance
        {
            get { return _Instance; }
        }
        #endregion Singleton access
    }
}
