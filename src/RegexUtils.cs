/*
 * Strips the armor lines from a PEM-style certificate request so that only the base64 body is left
 * for submission.
 */
using System;
using System.Text.RegularExpressions;

namespace CertificateManager
{
    public class RegexUtils
    {
        public static readonly Regex BEGIN_CERTIFICATE_REQUEST = new Regex("-*BEGIN CERTIFICATE REQUEST-*");
        public static readonly Regex END_CERTIFICATE_REQUEST = new Regex("-*END CERTIFICATE REQUEST-*");

        public static string CleanRequest(string request)
        {
            // Each marker regex also matches the dashes around the marker. For example,
            // "-----BEGIN CERTIFICATE REQUEST-----\nABC\n-----END CERTIFICATE REQUEST-----"
            // becomes "\nABC\n" before the final trim.
            MatchCollection matches = BEGIN_CERTIFICATE_REQUEST.Matches(request);
            foreach (Match match in matches)
            {
                request = request.Replace(match.Value, string.Empty);
            }
            matches = END_CERTIFICATE_REQUEST.Matches(request);
            foreach (Match match in matches)
            {
                request = request.Replace(match.Value, string.Empty);
            }
            // Only newlines, carriage returns and spaces are trimmed from the ends, so the line
            // breaks inside the base64 body stay.
            request = request.Trim('\n','\r',' ');
            return request;
        }
    }
}
