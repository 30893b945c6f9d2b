/*
 * Imports a license file into the server at an admin address after two local checks. The file must
 * exist on this machine and end in .lic; failing either check sets FileNotFound or
 * InvalidLicenseFileExtension, and the SDK is not called. Only when both pass are the path, the
 * Overwrite switch as a boolean and the split credential sent to Sdklogic.ImportLicenseFile.
 * Whichever status results is returned.
 */
using System;
using System.Management.Automation;
using System.Globalization;
using System.IO;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets.Base;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    public abstract class ImportLicenseFileCmdlet : BaseCmdlet
    {
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        [Parameter(Mandatory = true)]
        public string FileName { get; set; }

        [Parameter(Mandatory = false)]
        public SwitchParameter Overwrite { set; get; }

        [Parameter(Mandatory = false)]
        public string CertHash { set; get; }

        [Parameter(Mandatory = false)]
        public PSCredential Credentials { set; get; }

        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Import-LicLicenseFile: Entry");

            SDK.LicensingAdminStatus sdkStatus = SDK.LicensingAdminStatus.Success;
            // The existence check runs first, so a missing file named x.txt reports FileNotFound
            // rather than the extension error. File.Exists resolves a relative FileName against
            // the process working directory, which may differ from the PowerShell current
            // location.
            if (!File.Exists(FileName))
            {
                sdkStatus = SDK.LicensingAdminStatus.FileNotFound;
            }
            else if (!IsLicenseFile(FileName))
            {
                sdkStatus = SDK.LicensingAdminStatus.InvalidLicenseFileExtension;
            }
            else
            {
                string username = (Credentials == null) ? (null) : Credentials.UserName;
                var password = (Credentials == null) ? (null) : Credentials.Password;

                // Overwrite.IsPresent is false unless -Overwrite is given.
                sdkStatus = Sdklogic.ImportLicenseFile(AdminAddress, FileName, Overwrite.IsPresent, CertHash, username, password);
            }

            if (sdkStatus == SDK.LicensingAdminStatus.Success)
            {
                VerboseWriter("Import-LicLicenseFile: Success");
            }
            else
            {
                VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Import-LicenseFile: Failed {0}", sdkStatus));
            }
            return ReturnRecord.CreateRecord(sdkStatus);
        }

        private static bool IsLicenseFile(string ImportFileName)
        {
            // Case-insensitive ordinal suffix test: license.LIC passes, while license.lic.bak and
            // license fail, and so does a null name.
            return ((ImportFileName != null) && (ImportFileName.EndsWith(".lic", StringComparison.OrdinalIgnoreCase)));
        }
    }

}
