using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace TorveTia.ValraDex.Network
{
    /// <summary> 
    /// Certificate policy that accepts a server certificate only
    /// when no certificate problem was reported.
    /// </summary>
    public class SSLCertificatePolicy : ICertificatePolicy
    {
        //Default Policy for Certificates
        public bool CheckValidationResult(ServicePoint srvPoint, X509Certificate cert, WebRequest request, int certProblem)
        {
            // Zero means no problem was reported. Any nonzero code rejects the certificate.
            return certProblem == 0;
        }

        public static void AcceptAllCertificats()
        {
            // This policy is process-wide, so it affects every WebRequest in the application until
            // it is cleared.
            ServicePointManager.CertificatePolicy = new SSLCertificatePolicy();
        }

        public static void RemoveAllCertificates()
        {
            ServicePointManager.CertificatePolicy = null;
        }
    }
}
