using System;
using Renci.SshNet;

namespace CertificateManager.Confirmation
{
    /// <summary>
    /// Asks the docking station, after upload_csr, whether the certificates it now holds are in
    /// working order.
    /// </summary>
    public static class ConfirmationBatch
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ConfirmationBatch));

        /// <summary>
        /// Runs verify_certificate on the dock: true only when it exits with status 0. A command
        /// that fails or throws gives false.
        /// </summary>
        public static bool Confirmed(SshClient ssh)
        {
            try
            {
                SshCommand result = ssh.RunCommand("verify_certificate");
                if (log.IsDebugEnabled)
                {
                    log.Debug(string.Format("verify_certificate exited with {0}: {1}{2}", result.ExitStatus, result.Result, result.Error));
                }
                return result.ExitStatus == 0;
            }
            catch (Exception e)
            {
                log.Error(e);
                return false;
            }
        }
    }
}
