/*
 * Lists the fulfillments available at an admin address, writing each fulfillment object to the
 * pipeline and logging their count. The optional credential is split into username and password,
 * both null when it is absent. These go with the certificate hash to Sdklogic.GetLicFulfillments,
 * whose status becomes the record on every path.
 */
using System.Management.Automation;
using System.Globalization;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets.Base;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    public abstract class GetLicRenewals : BaseCmdlet
    {
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        [Parameter(Mandatory = false)]
        public string CertHash { set; get; }

        [Parameter(Mandatory = false)]
        public PSCredential Credentials { set; get; }

        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Get-LicFulfilments: Entry");

            SDK.WSLFulfillment[] result = null;
            string username = (Credentials == null) ? (null) : Credentials.UserName;
            var password = (Credentials == null) ? (null) : Credentials.Password;            

            var sdkStatus = Sdklogic.GetLicFulfillments(AdminAddress, CertHash, username, password, out result);

            if (sdkStatus == SDK.LicensingAdminStatus.Success)
            {
                // Each fulfillment is written singly so downstream commands receive individual
                // objects; the array is only read after a Success status.
                foreach (var fulfillment in result)
                {
                    WriteObject(fulfillment);
                }
                VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-LicFulfilments:  Count is {0}", result.GetLength(0)));
            }
            else
            {
                VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-LicFulfilments: Failed {0}", sdkStatus));
            }

            return ReturnRecord.CreateRecord(sdkStatus);
        }
    }
}
