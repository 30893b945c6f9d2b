/*
 * Holds an X509 certificate together with a hash string, with no constructor logic.
 */
using System.Security.Cryptography.X509Certificates;

namespace Obrotro.Licensing.Admin.SDK
{
    public class WSLCertificate
    {
        public X509Certificate2 Certificate { get; set; }
        public string CertHash { get; set; }
    }
}
