/*
 * Changes the permission level of an existing administrator on the server at AdminAddress and
 * writes the updated administrator as a WSLUser. Account and AccountSid are both optional:
 * whichever one is missing is looked up in the current domain from the other, searching groups
 * when Group is set and users otherwise. The SDK call receives the account name, never the SID;
 * the SID serves only the lookup and the output object. BaseCmdlet throws a terminating error for
 * any returned status other than Success.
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
    /// Set-LicAdministrator cmdlet
    /// This cmdlet updates the permission of an already existing administrator user or group.
    /// </summary>
    public abstract class SetAdministratorCmdlet : BaseCmdlet
    {
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        [Parameter]
        public string Account { get; set; }

        [Parameter]
        public string AccountSid { get; set; }

        [Parameter(Mandatory = false)]
        public SwitchParameter Group { get; set; }

        [Parameter]
        public SwitchParameter ReadOnly { get; set; }

        [Parameter(Mandatory = false)]
        public string CertHash { get; set; }

        [Parameter(Mandatory = false)]
        public PSCredential Credentials { get; set; }

        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Set-LicAdministrator: Entry");

            //  We look up AD Sid for the user as it will be used to identify in the License Server
            if (String.IsNullOrEmpty(Account) && !String.IsNullOrEmpty(AccountSid))
            {
                try
                {
                    Principal loggedInUser = null;
                    if (String.IsNullOrEmpty(Account))
                    {
                        using (var pc = new PrincipalContext(ContextType.Domain))
                        {
                            // Only a SID was given, so it is resolved to a SamAccountName, which
                            // is written back into Account for the SDK call.
                            loggedInUser = Group.IsPresent ? GroupPrincipal.FindByIdentity(pc, IdentityType.Sid, AccountSid) : UserPrincipal.FindByIdentity(pc, IdentityType.Sid, AccountSid);
                            if (loggedInUser != null)
                            {
                                Account = loggedInUser.SamAccountName;
                                loggedInUser.Dispose();
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    return ReturnRecord.CreateRecord(LicensingAdminStatus.ActiveDirectoryAccountResolutionFailed);
                }

                // A SID with no match leaves Account empty, and this returns
                // ActiveDirectoryAccountResolutionFailed before the SDK is called.
                if (String.IsNullOrEmpty(Account))
                {
                    return ReturnRecord.CreateRecord(LicensingAdminStatus.ActiveDirectoryAccountResolutionFailed);
                }
            }

            else if (String.IsNullOrEmpty(AccountSid) && !String.IsNullOrEmpty(Account))
            {
                try
                {
                    Principal loggedInUser = null;
                    if (AccountSid == null)
                    {
                        using (var pc = new PrincipalContext(ContextType.Domain))
                        {
                            // Only a name was given, so its SID is fetched just for the output
                            // object. A name that finds no match leaves AccountSid null and
                            // processing continues with the name unchanged. A directory exception
                            // still stops with ActiveDirectoryAccountResolutionFailed.
                            loggedInUser = Group.IsPresent ? GroupPrincipal.FindByIdentity(pc, IdentityType.SamAccountName, Account) : UserPrincipal.FindByIdentity(pc, IdentityType.SamAccountName, Account);
                            if (loggedInUser != null)
                            {
                                AccountSid = loggedInUser.Sid.ToString();
                                loggedInUser.Dispose();
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    return ReturnRecord.CreateRecord(LicensingAdminStatus.ActiveDirectoryAccountResolutionFailed);
                }
            }



            // When both or neither of Account and AccountSid were given, no lookup ran and Account
            // reaches the SDK as bound, possibly null. Missing Credentials likewise become a null
            // username and password.
            string username = null;
            SecureString securePass = null;
            if (Credentials != null)
            {
                username = Credentials.UserName;
                securePass = Credentials.Password;
            }

            LicensingAdminStatus sdkStatus = Sdklogic.SetAdministrator(AdminAddress, Account, Group.IsPresent, ReadOnly.IsPresent, CertHash, username, securePass);

            if (sdkStatus == LicensingAdminStatus.Success)
            {
                // ReadOnly present maps to PermissionLevel.ReadOnly and absent maps to Full,
                // matching what was sent to the SDK.
                var wslUser = new WSLUser() { Account = Account, AccountSid = AccountSid, Group = Group.IsPresent, Permissions = ReadOnly.IsPresent ? PermissionLevel.ReadOnly : PermissionLevel.Full };
                WriteObject(wslUser);
                VerboseWriter(String.Format(CultureInfo.InvariantCulture, "Set-LicAdministrator: User {0}", wslUser.Account));
            }
            else
            {
                VerboseWriter(String.Format(CultureInfo.InvariantCulture, "Set-LicAdministrator: Failed {0}", sdkStatus));
            }

            return ReturnRecord.CreateRecord(sdkStatus);

        }
    }
}
