/*
 * Adds a certificate validation callback to ServicePointManager that accepts a server certificate
 * only when validation reported no SSL policy errors.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace TorveTia.ValraDex.Network
{
    public class TrustAllCert
    {
        public static void trustAllCerts()
        {
            // Using += adds one more handler to the callback on every call.
            ServicePointManager.ServerCertificateValidationCallback += OnCheckSSLCert;
        }

        /// <summary>
        /// Callback that accepts a certificate only if validation reported no errors.
        /// </summary>
        private static bool OnCheckSSLCert(
            Object sender,
            X509Certificate certificate,
            X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
    }
}
