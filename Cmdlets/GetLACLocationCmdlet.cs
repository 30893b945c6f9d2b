/*
 * Looks up the LAC location from a license server and writes the returned string to the pipeline.
 * Address and port are optional and get defaults before the single Sdklogic.GetLocation call,
 * which always receives the fixed type "LAC".
 */
using System.Management.Automation;
using System.Globalization;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets.Base;


namespace Obrotro.Licensing.Admin.Cmdlets
{
    public abstract class GetLACLocationCmdlet : BaseCmdlet
    {
        [Parameter(Mandatory = false, Position = 0)]
        public string LicenseServerAddress { set; get; }

        [Parameter(Mandatory = false, Position = 1)]
        public int LicenseServerPort { set; get; }

        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Get-LicLACLocation: Entry");
           
            string result = null;
            // A null or empty address becomes "localhost".
            if (string.IsNullOrEmpty(LicenseServerAddress))
                LicenseServerAddress = "localhost";

            // An omitted int parameter is 0, so 0 counts as not given and is replaced with 27000.
            // Any other value, including a negative one, is passed unchanged.
            if (0 == LicenseServerPort)
                LicenseServerPort = 27000;

            var sdkStatus = Sdklogic.GetLocation(LicenseServerAddress, LicenseServerPort, "LAC", out result);

            if (sdkStatus == SDK.LicensingAdminStatus.Success)
            {
                WriteObject(result);
                VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-LicLACLocation: location is {0}", result));
            }
            else
            {
                VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-LicLACLocation: Failed {0}", sdkStatus));

            }

            return ReturnRecord.CreateRecord(sdkStatus);
        }
    }
}
