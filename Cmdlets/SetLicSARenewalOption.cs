/*
 * Sends an SA renewal option to the server at AdminAddress through SdkLogic.SetSARenewalOption and
 * returns its status. BaseCmdlet turns that status into a terminating error unless it is Success.
 * Nothing is written to the pipeline.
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
    /// Set-SARenewalOption cmdlet
    /// This cmdlet updates SARenewalOption containing SARenewalOption information on License Server
    /// </summary>
    public abstract class SetLicSARenewalOption : BaseCmdlet
    {
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        [Parameter(Mandatory = true)]
        public string Option { get; set; }

        [Parameter(Mandatory = false)]
        public string CertHash { get; set; }

        [Parameter(Mandatory = false)]
        public PSCredential Credentials { get; set; }
        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Set-SARenewalOption: Entry");
            LicensingAdminStatus sdkStatus = LicensingAdminStatus.Success;
            // Missing Credentials leave the username and password null for the SDK.
            string username = null;
            SecureString securePass = null;
            if (Credentials != null)
            {
                username = Credentials.UserName;
                securePass = Credentials.Password;
            }
            // Option is upper-cased with the current culture's rules before sending, so any letter
            // case is accepted. No set of allowed values is enforced in this method.
            sdkStatus = Sdklogic.SetSARenewalOption(AdminAddress, Option.ToUpper(), CertHash, username, securePass);
            if (sdkStatus == LicensingAdminStatus.Success)
            {
                // Success and failure are both logged with the status before it is returned.
                VerboseWriter(String.Format(CultureInfo.InvariantCulture, "Set-SARenewalOption: Succeeded  {0}", sdkStatus));
            }
            else
            {
                VerboseWriter(String.Format(CultureInfo.InvariantCulture, "Set-SARenewalOption: Failed {0}", sdkStatus));
            }
            return ReturnRecord.CreateRecord(sdkStatus);
        }
    }
}
