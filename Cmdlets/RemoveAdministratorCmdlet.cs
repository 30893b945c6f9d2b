/*
 * Removes an administrator from the server at AdminAddress by account name. Callers give either
 * the name (byName set) or the SID (bySid set). A SID is first resolved to its SamAccountName in
 * the current domain, and the resolved name is stored back into Account before
 * SdkLogic.RemoveAdministrator is called. BaseCmdlet turns any status other than Success,
 * including a failed directory lookup, into a terminating error.
 */
using System;
using System.Linq;
using System.Management.Automation;
using System.Security;
using System.Globalization;
using System.DirectoryServices.AccountManagement;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.SDK;
using Obrotro.Licensing.Admin.Cmdlets.Base;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    /// <summary>
    /// Remove-LicAdministrator cmdlet
    /// Removes administrator user or group from provided License Server.
    /// </summary>
    public abstract class RemoveAdministratorCmdlet : BaseCmdlet
    {
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        [Parameter(ParameterSetName = "byName", Mandatory = true, Position = 1)]
        [ValidateNotNull]
        public string Account { get; set; }

        /// <summary>
        /// Binding by property name lets objects with an AccountSid property be piped in directly,
        /// such as the WSLUser written by New-LicAdministrator and Set-LicAdministrator.
        /// </summary>
        [Parameter(ParameterSetName = "bySid", Mandatory = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNull]
        public string AccountSid { get; set; }

        [Parameter(Mandatory = false)]
        public string CertHash { get; set; }

        [Parameter(Mandatory = false)]
        public PSCredential Credentials { get; set; }

        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Remove-LicAdministrator: Entry");

            // Account is unset only in the bySid set, so this branch runs the SID lookup.
            if (String.IsNullOrEmpty(Account))
            {
                PrincipalContext pc = null;
                Principal loggedInUser = null;
                try
                {
                    pc = new PrincipalContext(ContextType.Domain);
                    // Principal.FindByIdentity searches any kind of principal, so the SID may
                    // belong to a user or a group. A SID with no match, or any directory
                    // exception, returns ActiveDirectoryAccountResolutionFailed without calling
                    // the SDK.
                    loggedInUser = Principal.FindByIdentity(pc, IdentityType.Sid, AccountSid);

                    if (loggedInUser != null)
                    {
                        Account = loggedInUser.SamAccountName;
                        loggedInUser.Dispose();
                    }
                    else
                    {
                        return ReturnRecord.CreateRecord(
                            LicensingAdminStatus.ActiveDirectoryAccountResolutionFailed);
                    }
                }
                catch (Exception)
                {
                    return ReturnRecord.CreateRecord(
                        LicensingAdminStatus.ActiveDirectoryAccountResolutionFailed);
                }
                finally
                {
                    // The finally block disposes the context on every path, including the early
                    // returns above.
                    if (pc != null)
                        pc.Dispose();
                }
            }

            string username = null;
            SecureString securePass = null;
            if (Credentials != null)
            {
                username = Credentials.UserName;
                securePass = Credentials.Password;
            }

            LicensingAdminStatus sdkStatus = Sdklogic.RemoveAdministrator(AdminAddress, Account, CertHash, username, securePass);

            if (sdkStatus == LicensingAdminStatus.Success)
            {
                VerboseWriter("Remove-LicAdministrator: Success");
            }
            else
            {
                VerboseWriter(String.Format(CultureInfo.InvariantCulture, "Remove-LicAdministrator: Failed {0}", sdkStatus));
            }

            return ReturnRecord.CreateRecord(sdkStatus);
        }
    }
}
