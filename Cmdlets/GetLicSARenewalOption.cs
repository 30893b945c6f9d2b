/*
 * Fetches the SA renewal option from an admin address and, on success, writes the single returned
 * object to the pipeline. It takes no credential, only the optional certificate hash.
 */
using System.Management.Automation;
using System.Globalization;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets.Base;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    public abstract class GetLicSARenewalOption : BaseCmdlet
    {
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        [Parameter(Mandatory = false)]
        public string CertHash { set; get; }

        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Get-SARenewalOption: Entry");

            SDK.WSLSARenewalOption result = null;
            // result is only written when the status is Success. Any other status is logged in
            // verbose output and still returned as the record.
            var sdkStatus = Sdklogic.GetSARenewalOption(AdminAddress, CertHash, out result);

            if (sdkStatus == SDK.LicensingAdminStatus.Success)
            {
                WriteObject(result);


            }
            else
            {
                VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-SARenewalOption: Failed {0}", sdkStatus));
            }

            return ReturnRecord.CreateRecord(sdkStatus);
        }
    }
}
