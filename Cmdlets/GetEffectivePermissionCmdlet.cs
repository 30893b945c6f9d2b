/*
 * Asks the admin address for the caller's effective permission, optionally authenticating with a
 * credential and a certificate hash, and on success writes the permission object to the pipeline.
 * An ArgumentException raised during the call is turned into a CommunicationError status instead
 * of propagating, so the cmdlet still ends with a return record.
 */
using System;
using System.Management.Automation;
using System.Globalization;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets.Base;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    public abstract class GetEffectivePermissionCmdlet : BaseCmdlet
    {
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        [Parameter(Mandatory = false)]
        public string CertHash { set; get; }

        [Parameter(Mandatory = false)]
        public PSCredential Credentials { set; get; }


        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Get-LicEffectivePermission: Entry");

            try
            {
                SDK.WSLPermission result = null;
                // Without Credentials, both username and password are null and the SDK call gets
                // no explicit credential. The password stays the SecureString taken from the
                // PSCredential.
                string username = (Credentials == null) ? (null) : Credentials.UserName;
                var password = (Credentials == null) ? (null) : Credentials.Password;
             
                var sdkStatus = Sdklogic.GetEffectivePermission(
                    AdminAddress, CertHash, username, password, out result);

                if (sdkStatus == SDK.LicensingAdminStatus.Success)
                {
                    WriteObject(result);
                    // Only reached on Success, where result is dereferenced for logging.
                    VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-LicEffectivePermission: User Permission {0}", result.Permissions));
                }
                else
                {
                    VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-LicEffectivePermission: Failed {0}", sdkStatus));
                }
                return ReturnRecord.CreateRecord(sdkStatus);
            }
            catch (ArgumentException)
            {
                return ReturnRecord.CreateRecord(SDK.LicensingAdminStatus.CommunicationError);
            }
        }
    }
}
