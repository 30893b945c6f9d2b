using System.Globalization;
using System.Management.Automation;
using System.ServiceModel;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets.Base;
using Obrotro.Licensing.Admin.SDK;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    /// <summary>
    /// The Get-CEIPOption Cmdlet
    /// </summary>
    public abstract class GetCEIPOptionCmdlet : BaseCmdlet
    {
        /// <summary>
        /// Gets or sets IP, Name and Port of Licensing Admin Service.
        /// Format is "IP:Port", "DNSName:Port",or "DNSName". 
        /// By default, port "8082" would be used.
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        /// <summary>
        /// Client certificate's hash value; If CertHash exists, Use it 
        /// else use Crendentials to authenticate otherwise use windows Authentication
        /// </summary>
        [Parameter(Mandatory = false)]
        public string CertHash { get; set; }

        #region GetCEIPOption
        /// <summary>
        /// The status is always returned in the record; the option object is written to the
        /// pipeline only on Success.
        /// </summary>
        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Get-CEIPOption: Entry");
            WSLCEIPOption ceipOption = null;
            // ceipOption is read only after a Success status, so its value on failure is never
            // used.
            LicensingAdminStatus returnValue = Sdklogic.GetCEIPOption(this.AdminAddress, CertHash, out ceipOption);
            if (returnValue == LicensingAdminStatus.Success)
            {
                this.WriteObject(ceipOption);
            }
            else
            {
                // Failures go to the verbose stream only; callers must inspect the returned record
                // to detect them.
                VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-CEIPOption: Failed {0}", returnValue));
            }

            return ReturnRecord.CreateRecord(returnValue);
        }
        #endregion
    }
}
