/*
 * Starts the application. log4net is set up before anything else so that the catch in Main can
 * log. Visual styles are then enabled, and the DockingCommissioning form runs the message loop
 * until it closes.
 */
using System;
using System.Windows.Forms;
using log4net;
using System.IO;
using log4net.Config;

namespace CertificateManager
{
    static class Program
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Program));

        private static void SetupLog4Net()
        {
            // The path is relative, so log4net.xml is looked up in the current working directory.
            // Without it, BasicConfigurator sends log output to the console.
            if (System.IO.File.Exists("log4net.xml"))
            {
                XmlConfigurator.Configure(new FileInfo("log4net.xml"));
            }
            else
            {
                BasicConfigurator.Configure();
            }
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            SetupLog4Net();
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new DockingCommissioning());
            }
            catch (Exception ex)
            {
                // An exception that escapes Application.Run is logged in two entries, the message
                // and then the exception, and is not rethrown.
                log.Error("An unexpected error occured:");
                log.Error(ex);
            }
        }
    }
}
