/*
 * Fetches usage details for a product edition model from an admin address, emits each detail
 * object, then logs their count. It takes a certificate hash but no credential.
 */
using System.Management.Automation;
using System.Globalization;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets.Base;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    public abstract class GetUsageDetailsCmdlet : BaseCmdlet
    {
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        [Parameter(Mandatory = true)]
        public string ProductEditionModel { set; get; }

        [Parameter(Mandatory = false)]
        public string CertHash { set; get; }

        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Get-LicUsageDetails: Entry");

            SDK.WSLUsageDetails[] result = null;
            var sdkStatus = Sdklogic.GetUsageDetails(AdminAddress, ProductEditionModel, CertHash, out result);

            if (sdkStatus == SDK.LicensingAdminStatus.Success)
            {
                // A Success status with a null array is accepted: nothing is written, no count is
                // logged, and Success is still returned.
                if (result != null)
                {
                    foreach (var details in result)
                    {
                        WriteObject(details);
                    }
                    VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-LicUsageDetails: Count is {0}", result.GetLength(0)));
                }
            }
            else
            {
                VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-LicUsageDetails: Failed {0}", sdkStatus));
            }

            return ReturnRecord.CreateRecord(sdkStatus);
        }
    }
}
