/*
 * Retrieves alerts for a product edition model and SA date from the given admin address, and on
 * success writes the SDK's alert messages object to the pipeline. Before the single
 * Sdklogic.GetAlerts call, missing Locale, MetaData and FilterThreshold values are filled with
 * defaults. Whatever status that call returns is wrapped in the return record, on success or
 * failure.
 */
using System.Management.Automation;
using System.Globalization;
using System.Threading;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets.Base;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    public abstract class GetAlertsCmdlet : BaseCmdlet
    {
        /// <summary>
        /// Can be bound from pipeline input, so each piped string serves as the address for one
        /// record.
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        [Parameter(Mandatory = true)]
        public string ProductEditionModel { set; get; }

        [Parameter(Mandatory = true)]
        public string SADate { set; get; }

        [Parameter(Mandatory = false)]
        public int? FilterThreshold { set; get; }

        [Parameter(Mandatory = false)]
        public string MetaData { set; get; }

        [Parameter(Mandatory = false)]
        public string Locale { set; get; }

        [Parameter(Mandatory = false)]
        public string CertHash { set; get; }

        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Get-LicAlerts: Entry");

            SDK.WSLAlertMessages alertsResponse = null;

            // The culture default is stored back into the property, so later records handled by
            // the same cmdlet instance reuse it instead of reading the culture again.
            if (null == Locale)
            {
                VerboseWriter("Get-LicAlerts: Locale not specified, using default value");
                Locale = Thread.CurrentThread.CurrentCulture.Name;
            }

            if (MetaData == null)
            {
                VerboseWriter("Get-LicAlerts: MetaData not specified, using default value");
                // The SDK receives an empty value rather than null.
                MetaData = "";
            }

            if (FilterThreshold == null)
            {
                VerboseWriter("Get-LicAlerts: FilterThreshold not specified, using default value");
            }

            // A missing threshold becomes 90. A supplied value, even 0 or a negative one, is
            // passed unchanged; for example, -FilterThreshold 30 gives 30.
            var threshold = (null == FilterThreshold) ? (90) : (FilterThreshold.Value);
         
            VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Locale to return {0}", Locale));
            var sdkStatus = Sdklogic.GetAlerts(AdminAddress, ProductEditionModel,
                                           SADate, threshold,
                                           MetaData, Locale, CertHash, out alertsResponse);

            if (sdkStatus == SDK.LicensingAdminStatus.Success)
            {
                WriteObject(alertsResponse);
            }
            else
            {
                VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-LicAlerts: Failed {0}", sdkStatus));
            }

            return ReturnRecord.CreateRecord(sdkStatus);
        }
    }
}
