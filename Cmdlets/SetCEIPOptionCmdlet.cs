/*
 * Sends a CEIP option to the server at AdminAddress through SdkLogic.SetCEIPOption and returns the
 * resulting status. BaseCmdlet turns that status into a terminating error unless it is Success.
 */
using System;
using System.Management.Automation;
using System.Security;
using System.Globalization;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.SDK;
using Obrotro.Licensing.Admin.Cmdlets.Base;

namespace Obrotro.Licensing.Admin.Cmdlets
{   /// <summary>
    /// Set-ConfigCEIP cmdlet
    /// This cmdlet updates the CEIP option on License Server
    /// </summary>
    public abstract class SetCEIPOptionCmdlet : BaseCmdlet
    {
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        [Parameter(Mandatory = true)]
        public string CEIPOption { get; set; }

        [Parameter(Mandatory = false)]
        public string CertHash { get; set; }

        [Parameter(Mandatory = false)]
        public PSCredential Credentials { get; set; }

        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Set-CEIPOption: Entry");
            string username = null;
            SecureString securePass = null;
            if (Credentials != null)
            {
                username = Credentials.UserName;
                securePass = Credentials.Password;
            }
            LicensingAdminStatus sdkStatus = LicensingAdminStatus.Success;
            // The option is upper-cased with the current culture's rules before sending, so a
            // caller may pass it in any case. The value itself is not checked here, and any string
            // goes to the SDK.
            sdkStatus = Sdklogic.SetCEIPOption(AdminAddress, CEIPOption.ToUpper(), CertHash, username, securePass);
            if (sdkStatus == LicensingAdminStatus.Success)
            {
                // Both outcome messages are logged under the Set-ConfigUsageSamples prefix, so
                // traces for this command appear under that text.
                VerboseWriter(String.Format(CultureInfo.InvariantCulture, "Set-ConfigUsageSamples: Succeeded  {0}", sdkStatus));
            }
            else
            {
                VerboseWriter(String.Format(CultureInfo.InvariantCulture, "Set-ConfigUsageSamples: Failed {0}", sdkStatus));
            }
            return ReturnRecord.CreateRecord(sdkStatus);
        }
    }
}
