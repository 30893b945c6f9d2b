/*
 * Fetches license inventory records from an admin address, writes each one to the pipeline
 * individually, then logs how many were returned. Locale falls back to the current thread culture,
 * and the credential is split into username and password. The CheckForSameSerialNumber switch
 * reaches Sdklogic.GetInventory as a plain boolean. Every path returns the SDK status wrapped in a
 * return record.
 */
using System.Management.Automation;
using System.Globalization;
using System.Threading;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets.Base;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    public abstract class GetInventoryCmdlet : BaseCmdlet
    {
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        /// <summary>
        /// When the switch is absent, IsPresent is false, so the SDK receives false unless
        /// -CheckForSameSerialNumber is given.
        /// </summary>
        [Parameter(Mandatory = false)]
        public SwitchParameter CheckForSameSerialNumber { set; get; }

        [Parameter(Mandatory = false)]
        public string Locale { set; get; }

        [Parameter(Mandatory = false)]
        public string CertHash { set; get; }

        [Parameter(Mandatory = false)]
        public PSCredential Credentials { set; get; }

        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Get-LicInventory: Entry");

            SDK.WSLInventory[] result = null;

            // Only null triggers the default here, unlike the localized-names cmdlet; an
            // explicitly empty Locale is passed through as is and kept for later pipeline records.
            if (Locale == null)
            {
                Locale = Thread.CurrentThread.CurrentCulture.Name;
            }
            VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Locale to return {0}", Locale));
            string username = (Credentials == null) ? (null) : Credentials.UserName;
            var password = (Credentials == null) ? (null) : Credentials.Password;
            
            var sdkStatus = Sdklogic.GetInventory(AdminAddress, CheckForSameSerialNumber.IsPresent,
                                              Locale, CertHash, username, password, out result);

            if (sdkStatus == SDK.LicensingAdminStatus.Success)
            {
                // Items are written one at a time rather than as a single array, so downstream
                // commands see individual inventory objects. GetLength(0) below equals Length for
                // this one-dimensional array.
                foreach (var inventory in result)
                {
                    WriteObject(inventory);
                }
                VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-LicInventory: Count is {0}", result.GetLength(0)));
            }
            else
            {
                VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-LicInventory: Failed {0}", sdkStatus));
            }

            return ReturnRecord.CreateRecord(sdkStatus);
        }
    }
}
