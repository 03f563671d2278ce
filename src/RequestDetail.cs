using System;
using System.Linq;

namespace CertificateManager
{
    /// <summary>
    /// Certificate Signing Request Details
    /// </summary>
    public class RequestDetail
    {
        /// <summary>
        /// Unique identifier relating to the client device.
        /// First unique factor of which the MAC address is the primary key.
        /// </summary>
        public string UniqueId { get; set; }

        
        /// <summary>
        /// Common Name associated with certificate.  
        /// I.E. FQDN, Subdomain: 0001c1aefde6, computer.
        /// 
        /// Do not include the domain suffix as it is generated.
        /// </summary>
        public string CommonName { get; set; }

        /// <summary>
        /// Country name
        /// </summary>
        public string CountryName { get; set; }

        /// <summary>
        /// State or Province
        /// </summary>
        public string StateOrProvince { get; set; }

        /// <summary>
        /// City, Town
        /// </summary>
        public string Locality { get; set; }

        /// <summary>
        /// Organization Name
        /// </summary>
        public string OrganizationName { get; set; }

        /// <summary>
        /// Organizational Unit (Not Mandatory)
        /// </summary>
        public string OrganizationUnit { get; set; }

        /// <summary>
        /// Certificate Issue Status
        /// </summary>
        public eIssueStatus IssueStatus { get; set; }

        /// <summary>
        /// MAC Address of client machine, this is the primary match feature.  
        /// This is the unique physical address of the machine.
        /// </summary>
        public string ClientMAC { get; set; }

        /// <summary>
        /// Request Id.  This is the unique Id associated with the request when processed through Certificate Manager.
        /// Management Studio.
        /// </summary>
        public int RequestId { get; set; }

        /// <summary>
        /// Original, concatenated request string from client. 
        /// </summary>
        public string RequestString { get; set; }

        /// <summary>
        /// The raw certificate request
        /// </summary>
        public string CertificateRequest { get; set; }

        /// <summary>
        /// The Issued Certificate in string format
        /// </summary>
        public string CertificateIssued { get; set; }

        /// <summary>
        /// Certificate Authority's FQDN
        /// </summary>
        public string CA { get; set; }

        /// <summary>
        /// The Cert Chain, if there is one.
        /// </summary>
        public string CertificateChain { get; set; }

        /// <summary>
        /// This field collects messages received from the Signing Server.
        /// It is used primarily for error messaging.  If you receive an error on Managment Studio
        /// try to have a look at the message as it could contain important information.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// The type of request, eg. Server Certificate, or Dock Certificate.
        /// </summary>
        public eRequestType RequestType { get; set; }


        /// <summary>
        /// Formats the certificate request to signing specification.
        /// </summary>
        /// <returns>Formatted String Subject</returns>
        public string FormatSubject()
        {
            // A null or empty OrganizationUnit leaves out the whole /OU= segment, so the subject
            // has five parts instead of six. Every value is inserted unchanged, and CommonName
            // gets the fixed domain suffix appended. For example, C=GB, ST=Kent, L=Dover, O=Acme
            // and CN=0001c1aefde6 give
            // "/C=GB/ST=Kent/L=Dover/O=Acme/CN=0001c1aefde6.sll.corp.example". A CommonName that
            // already carries the suffix would end up with it twice.
            if (OrganizationUnit==null|| string.IsNullOrEmpty(OrganizationUnit))
                return string.Format(
                "/C={0}/ST={1}/L={2}/O={3}/CN={4}.sll.corp.example", CountryName, StateOrProvince, Locality, OrganizationName, CommonName);
            else return string.Format(
                "/C={0}/ST={1}/L={2}/O={3}/OU={4}/CN={5}.sll.corp.example", CountryName, StateOrProvince, Locality, OrganizationName, OrganizationUnit, CommonName);
        }

       
        /// <summary>
        /// Issue Statuses - This is not a fail save. 
        /// </summary>
        public enum eIssueStatus
        {
            /// <summary>
            /// Each number is set explicitly and the groups follow the order of the request's
            /// stages, from client connection through the authority to commissioning. Changing an
            /// existing number changes the meaning of any integer already stored or sent for this
            /// status. UNKNOWN is 0, so it is the status of a RequestDetail until IssueStatus is
            /// assigned.
            /// </summary>
            UNKNOWN = 0,            // Status Unknown.
            GENERAL_FAULT = 1,      // General problem with signing.  Internal problem.
            
            CLIENT_CONNECT = 2,             // Client IoT has connected to server.
            CLIENT_CONNECT_FAILED = 3,      // Client IoT connection failed.

            RX_CLIENT_REQUEST_SUCCESS = 4,  // Client IoT request received successfully.
            RX_CLIENT_FAILED = 5,           // Client IoT request failed. (Corrupted/Incomplete Request)

            /// <summary>
            /// Values 6 to 9 cover the exchange with the certificate authority, and 10 to 12 cover
            /// issuing and retrieving the certificate afterwards.
            /// </summary>
            CA_CONNECTED = 6,            // Microsoft Active Directory Server Connected, transmit request.
            CA_ACCEPTED_PENDING = 7,     // Certificate authority accepted, not signed yet.
            CA_SERVER_CONNECT_FAIL = 8,  // Could not connect MS CA Server.
            CA_SERVER_SIGN_FAIL = 9,     // Certificate Authority failed to sign request. (Possible Permission Errors) - Manual Check Required.

            CA_ISSUE_FAILED = 10,        // IoT Server failed to issue certificate. (Database/Other Internal Error C Duplicate?)
            CA_RETRIEVE_FAILED = 11,     // IoT Server failed to retrieve certificate. (Received corrupted request text/other Internal Error) - Manual Check Required.
            CA_ISSUED = 12,              // IoT Authentication Server issued certificate.

            /// <summary>
            /// COMMISSIONED is the final stage, reached only after the client has retrieved the
            /// issued certificate.
            /// </summary>
            COMMISSIONED = 13              // Client Device has retrieved the certificate and has commissioned successfully.

        };
        /// <summary>
        /// Requests are associated with dock devices or may be used to establish certificates for server devices.
        /// </summary>
        public enum eRequestType
        {
            /// <summary>
            /// DOCK is 0, so a request whose RequestType is never set counts as a dock request.
            /// </summary>
            DOCK=0,         // Request for authentication client IoT.
            SERVER=1        // Request for web server or other server type.
        };
    }
}
