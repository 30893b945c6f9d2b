/*
 * Requests localized names from an admin address for a locale and, on success, writes the returned
 * names object to the pipeline. Locale defaults to the current thread culture before the
 * Sdklogic.GetLicLocalizedNames call. No credential is taken, only the optional certificate hash.
 */
using System.Management.Automation;
using System.Globalization;
using System.Threading;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets.Base;

using System;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    public abstract class GetLicenseLocalizedNamesCmdlet : BaseCmdlet
    {
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        [Parameter(Mandatory = false)]
        public string Locale { set; get; }

        [Parameter(Mandatory = false)]
        public string CertHash { set; get; }

        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("GetLicenseLocalizedNames: Entry");

            SDK.WSLLocalizedNames nameList = null;
            // Both null and empty Locale take the default here, so -Locale '' still yields the
            // thread culture name, such as en-US on a machine set to that culture. The value is
            // stored back for later pipeline records.
            if (String.IsNullOrEmpty(Locale))
            {
                VerboseWriter("GetLicenseLocalizedNames: Locale not specified, using default value");
                Locale = Thread.CurrentThread.CurrentCulture.Name;
            }

           var sdkStatus = Sdklogic.GetLicLocalizedNames(AdminAddress, Locale, CertHash, out nameList);

            if (sdkStatus == SDK.LicensingAdminStatus.Success)
            {
                WriteObject(nameList);
                
            }
            else
            {
                VerboseWriter(string.Format(CultureInfo.InvariantCulture, "GetLicenseLocalizedNames: Failed {0}", sdkStatus));
            }

            return ReturnRecord.CreateRecord(sdkStatus);
        }
    }
}
