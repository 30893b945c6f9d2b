/*
 * Installs one fulfillment, identified by FulfillmentID, on the server at an admin address and
 * writes nothing to the pipeline. The outcome shows only in verbose output and the returned status
 * record. Before the single Sdklogic.InstallFulfillment call, the credential is split into
 * username and password, both null when it is absent.
 */
using System.Management.Automation;
using System.Globalization;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets.Base;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    public abstract class InstallLicRenewals : BaseCmdlet
    {
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        [Parameter(Mandatory = true)]
        public string FulfillmentID { get; set; }

        [Parameter(Mandatory = false)]
        public string CertHash { set; get; }

        [Parameter(Mandatory = false)]
        public PSCredential Credentials { set; get; }

        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("InstallLicRenewals: Entry");

            string username = (Credentials == null) ? (null) : Credentials.UserName;
            var password = (Credentials == null) ? (null) : Credentials.Password;

            // FulfillmentID is passed as given, with no local check of its form.
            var sdkStatus = Sdklogic.InstallFulfillment(AdminAddress, FulfillmentID, CertHash, username, password);

            if (sdkStatus == SDK.LicensingAdminStatus.Success)
            {
                VerboseWriter("InstallLicRenewals: success");
            }
            else
            {
                VerboseWriter(string.Format(CultureInfo.InvariantCulture, "InstallLicRenewals: Failed {0}", sdkStatus));
            }
            return ReturnRecord.CreateRecord(sdkStatus);
        }
    }
}
