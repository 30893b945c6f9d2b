/*
 * Retrieves the entitlements tied to an access code from an admin address and writes each
 * entitlement to the pipeline. It then logs their count together with the session ID from the same
 * response. Before the single Sdklogic.GetEntitlements call, the credential is split into username
 * and password, both null when it is absent.
 */
using System.Management.Automation;
using System.Globalization;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets.Base;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    public abstract class GetLicenseEntitlements : BaseCmdlet
    {
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        [Parameter(Mandatory = true)]
        public string AccessCode { set; get; }

        [Parameter(Mandatory = false)]
        public string CertHash { set; get; }

        [Parameter(Mandatory = false)]
        public PSCredential Credentials { set; get; }

        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Get-LicEntitlements: Entry");

            SDK.WSLSessionEntitlementList result = null;
            string username = (Credentials == null) ? (null) : Credentials.UserName;
            var password = (Credentials == null) ? (null) : Credentials.Password;

            var sdkStatus = Sdklogic.GetEntitlements(AdminAddress, AccessCode, CertHash, username, password, out result);

            if (sdkStatus == SDK.LicensingAdminStatus.Success)
            {
                // Only the Entitlements array is emitted, not the list wrapper, so the session ID
                // reaches the caller only through the verbose message below.
                foreach (var entitlement in result.Entitlements)
                {
                    WriteObject(entitlement);
                }
                VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-LicEntitlements:  Count is {0}, Session Id {1}",
                             result.Entitlements.GetLength(0), result.SessionID));
            }
            else
            {
                VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-LicEntitlements: Failed {0}", sdkStatus));
            }

            return ReturnRecord.CreateRecord(sdkStatus);
        }
    }
}
