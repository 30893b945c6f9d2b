/*
 * Adds a user or group as an administrator through SdkLogic, then reports the new administrator as
 * a WSLUser object. The account name goes to the SDK first. Only after Success is that name looked
 * up in the current domain to fill in the SID for the output. BaseCmdlet.ProcessRecord checks the
 * returned ReturnRecord and turns any status other than Success into a terminating error named
 * after that status.
 */
using System;
using System.Management.Automation;
using System.Security;
using System.DirectoryServices.AccountManagement;
using System.Globalization;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.SDK;
using Obrotro.Licensing.Admin.Cmdlets.Base;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    /// <summary>
    /// New-LicAdministrator cmdlet
    /// This cmdlet adds a user or group as an administrator
    /// </summary>
    public abstract class NewAdministratorCmdlet : BaseCmdlet
    {
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        [Parameter(Mandatory = true)]
        public string Account { get; set; }

        [Parameter(Mandatory = false)]
        public SwitchParameter Group { get; set; }

        [Parameter(Mandatory = false)]
        public SwitchParameter ReadOnly { get; set; }

        [Parameter(Mandatory = false)]
        public string CertHash { get; set; }

        [Parameter(Mandatory = false)]
        public PSCredential Credentials { get; set; }

        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("New-LicAdministrator: Entry");

            try
            {
                LicensingAdminStatus sdkStatus = LicensingAdminStatus.Success;

                // With no Credentials, both username and password stay null and are passed to the
                // SDK as null.
                string username = null;
                SecureString securePass = null;
                if (Credentials != null)
                {
                    username = Credentials.UserName;
                    securePass = Credentials.Password;
                }

                sdkStatus = Sdklogic.NewAdministrator(AdminAddress, Account, Group.IsPresent, ReadOnly.IsPresent, CertHash, username, securePass);

                // No WSLUser is written unless the SDK returned Success; on failure only the
                // status is logged and returned.
                if (sdkStatus == LicensingAdminStatus.Success)
                {
                    // Create WSLUser object and return
                    string accountSid = null;
                    try
                    {
                        Principal loggedInUser = null;
                        if (accountSid == null)
                        {
                            using (var pc = new PrincipalContext(ContextType.Domain))
                            {
                                // Group decides whether the SamAccountName is searched among
                                // groups or among users. If nothing matches, accountSid stays null
                                // and the WSLUser is still written with a null AccountSid.
                                loggedInUser = Group.IsPresent ? GroupPrincipal.FindByIdentity(pc, IdentityType.SamAccountName, Account) : UserPrincipal.FindByIdentity(pc, IdentityType.SamAccountName, Account);
                                if (loggedInUser != null)
                                {
                                    accountSid = loggedInUser.Sid.ToString();
                                    loggedInUser.Dispose();
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // A directory exception here returns
                        // ActiveDirectoryAccountResolutionFailed even though the SDK call has
                        // already returned Success, and no WSLUser is written.
                        return ReturnRecord.CreateRecord(LicensingAdminStatus.ActiveDirectoryAccountResolutionFailed);
                    }
                    // Permissions mirrors the ReadOnly switch: present gives
                    // PermissionLevel.ReadOnly, absent gives Full.
                    var wslUserObj = new WSLUser
                    {
                        Account = Account,
                        AccountSid = accountSid,
                        Group = Group.IsPresent,
                        Permissions = ReadOnly.IsPresent ? PermissionLevel.ReadOnly : PermissionLevel.Full
                    };
                    WriteObject(wslUserObj);
                    VerboseWriter("New-LicAdministrator: Success");
                }
                else
                {
                    VerboseWriter(String.Format(CultureInfo.InvariantCulture, "New-LicAdministrator: Failed {0}", sdkStatus));
                }

                return ReturnRecord.CreateRecord(sdkStatus);
            }
            catch (Exception ex) when (!(ex is PipelineStoppedException))
            {
                // PipelineStoppedException is left to propagate so that a stopped pipeline ends
                // normally. Any other exception is logged and mapped to UnknownError, which
                // BaseCmdlet then throws as a terminating error.
                VerboseWriter(String.Format(CultureInfo.InvariantCulture, "New-LicAdministrator: Failed {0}", ex));
                return ReturnRecord.CreateRecord(LicensingAdminStatus.UnknownError);
            }
        }
    }
}
