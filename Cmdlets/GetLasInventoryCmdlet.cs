/*
 * Reads LAS inventory entries from an admin address, emits each entry separately, then logs the
 * count under the CmdName label. Unlike the other inventory cmdlet, it hands the PSCredential
 * itself to Sdklogic.GetLasInventory instead of splitting it into username and password. A null
 * credential is passed through unchanged.
 */
using System.Management.Automation;
using System.Globalization;
using System.Threading;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets.Base;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    public abstract class GetLasInventoryCmdlet : BaseCmdlet
    {
     
        /// <summary>
        /// Prefix used in the count and failure verbose messages.
        /// </summary>
        private const string CmdName = "GetLasInventoryCmdlet";

        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        [Parameter(Mandatory = false)]
        public string Locale { set; get; }

        [Parameter(Mandatory = false)]
        public string CertHash { set; get; }

        [Parameter(Mandatory = false)]
        public PSCredential Credentials { set; get; }

        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("GetLasInventoryCmdlet: Entry");

            // Only null is replaced, and the culture name stays in the property for later pipeline
            // records.
            if (Locale == null)
            {
                Locale = Thread.CurrentThread.CurrentCulture.Name;
            }
            VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Locale to return " + Locale));
            SDK.WSLLasInventory[] result;
            // result is only read on Success; on any other status it is left untouched.
            var sdkStatus = Sdklogic.GetLasInventory(AdminAddress, Locale, CertHash, Credentials, out result);

            if (sdkStatus == SDK.LicensingAdminStatus.Success)
            {
                foreach (var lasInventory in result)
                {
                    WriteObject(lasInventory);
                }
                VerboseWriter(string.Format(CultureInfo.InvariantCulture, "{0}: Count is {1}", CmdName, result.Length));
            }
            else
            {
                VerboseWriter(string.Format(CultureInfo.InvariantCulture, "{0}: Failed {1}", CmdName, sdkStatus));
            }
            return ReturnRecord.CreateRecord(sdkStatus);
        }
    }
}
