/*
 * Fetches the licensing admin service's certificate from the given address and writes it to the
 * pipeline when the SDK call succeeds, turning the returned status into the cmdlet's ReturnRecord.
 */
using System.Globalization;
using System.Management.Automation;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets.Base;
using Obrotro.Licensing.Admin.SDK;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    /// <summary>
    /// The Get License Admin Certificate Cmdlet.
    /// </summary>
    public abstract class GetCertificateCmdlet : BaseCmdlet
    {
        #region GetCertificate

        /// <summary>
        /// Gets or sets IP, Name and Port of Licensing Admin Service.
        /// Format is "IP:Port", "DNSName:Port",or "DNSName". 
        /// By default, port "8082" would be used.
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Get-LicCertificate: Entry");
            try
            {
                WSLCertificate licCert;
                // AdminAddress is passed as given; unlike the sibling cmdlets, no certificate hash
                // or credentials are sent with this call.
                LicensingAdminStatus returnValue = Sdklogic.GetCertificate(this.AdminAddress, out licCert);
                if (returnValue == LicensingAdminStatus.Success)
                {
                    this.WriteObject(licCert);
                    // Logged after writing, and it dereferences licCert.Certificate, so a
                    // successful call is expected to return a populated certificate.
                    VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-LicCertificate: Cert Issuer {0}", licCert.Certificate.Issuer));
                }
                else
                {
                    VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-LicCertificate: Failed {0}", returnValue));
                }

                return ReturnRecord.CreateRecord(returnValue);
            }
            catch (System.ArgumentException)
            {
                // An ArgumentException thrown anywhere in the try block is reported as LACNotFound
                // instead of reaching PowerShell as an error.
                return ReturnRecord.CreateRecord(LicensingAdminStatus.LACNotFound);
            }
        }

        #endregion
    }
}
