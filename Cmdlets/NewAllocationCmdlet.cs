/*
 * Requests a new allocation of Count units of an entitlement for a session on the server at
 * AdminAddress. Every value goes to SdkLogic.NewAllocation, and its status is returned; BaseCmdlet
 * turns any non-Success status into a terminating error. Nothing is written to the pipeline. There
 * is no catch here, so an exception from the SDK leaves ProcessRecordInternal unhandled.
 */
using System;
using System.Management.Automation;
using System.Security;
using System.Globalization;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.SDK;
using Obrotro.Licensing.Admin.Cmdlets.Base;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    /// <summary>
    /// NewLicAllocation cmdlet
    /// Creates a new LAS allocation using the parameter values provided.
    /// </summary>
    public abstract class NewAllocationCmdlet : BaseCmdlet
    {
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        [Parameter(Mandatory = true)]
        public string EntitlementId { get; set; }

        [Parameter(Mandatory = true)]
        public int Count { get; set; }

        [Parameter(Mandatory = true)]
        public string SessionId { get; set; }

        [Parameter(Mandatory = false)]
        public string CertHash { get; set; }

        [Parameter(Mandatory = false)]
        public PSCredential Credentials { get; set; }

        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("NewLicAllocation: Entry");

            // Credentials is optional; when it is absent, the SDK receives null for both username
            // and password.
            string username = null;
            SecureString securePass = null;
            if (Credentials != null)
            {
                username = Credentials.UserName;
                securePass = Credentials.Password;
            }

            LicensingAdminStatus sdkStatus = LicensingAdminStatus.Success;
            // Count, EntitlementId and SessionId reach the SDK exactly as bound, with no checks in
            // this method.
            sdkStatus = Sdklogic.NewAllocation(AdminAddress, EntitlementId, Count, SessionId, CertHash, username, securePass);

            if (sdkStatus == LicensingAdminStatus.Success)
            {
                VerboseWriter("NewLicAllocation: success");
            }
            else
            {
                VerboseWriter(
                    String.Format(CultureInfo.InvariantCulture, "NewLicAllocation: Failed {0}",
                    sdkStatus));
            }

            return ReturnRecord.CreateRecord(sdkStatus);
        }
    }
}
