using System.Globalization;
using System.Management.Automation;
using System.ServiceModel;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets.Base;
using Obrotro.Licensing.Admin.SDK;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    /// <summary>
    /// The Get-ConfigUsageSamples Cmdlet
    /// </summary>
    public abstract class GetConfigUsageSamplesCmdlet : BaseCmdlet
    {
        #region Get ConfigUsageSamples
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

        /// <summary>
        /// Returns the status record in every case; the sample data and the unit note are written
        /// only on Success.
        /// </summary>
        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Get-ConfigUsageSamples: Entry");
            WSLConfigUsageSample configUsageSamples = null;
            LicensingAdminStatus returnValue = Sdklogic.GetConfigUsageSamples(this.AdminAddress, CertHash, out configUsageSamples);
            if (returnValue == LicensingAdminStatus.Success)
            {
                // When sampling is disabled, the interval and retention are set to null before
                // writing, so the output shows no values for them.
                if (configUsageSamples.Enabled == false)
                {
                    configUsageSamples.PollingInterval = null;
                    configUsageSamples.RetentionPeriod = null;
                }
                this.WriteObject(configUsageSamples);
                // The unit note is a second pipeline object, a string, written after the sample;
                // scripts capturing the output receive both.
                this.WriteObject("Note: \nPollingInterval (in minutes)\nRetentionPeriod (in days)");
            }
            else
            {
                VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-ConfigUsageSamples: Failed {0}", returnValue));
            }

            return ReturnRecord.CreateRecord(returnValue);
        }
        #endregion
    }
}
