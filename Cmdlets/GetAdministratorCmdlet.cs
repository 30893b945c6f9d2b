using System;
using System.DirectoryServices.AccountManagement;
using System.Globalization;
using System.Management.Automation;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets.Base;
using Obrotro.Licensing.Admin.SDK;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    /// <summary>
    /// The Get Administrator Cmdlet
    /// </summary>
    public abstract class GetAdministratorCmdlet : BaseCmdlet
    {

        /// <summary>
        /// Gets or sets IP, Name and Port of Licensing Admin Service.
        /// Format is "IP:Port", "DNSName:Port",or "DNSName". 
        /// By default, port "8082" would be used.
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        /// <summary>
        /// Gets or sets the account SID.
        /// </summary>
        [Parameter]
        public string AccountSid { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether only read only administrators should be returned.
        /// </summary>
        [Parameter]
        public SwitchParameter ReadOnly { get; set; }

        /// <summary>
        /// Client certificate's hash value; If CertHash exists, Use it 
        /// else use Crendentials to authenticate otherwise use windows Authentication
        /// </summary>
        [Parameter(Mandatory = false)]
        public string CertHash { get; set; }

        /// <summary>
        /// Credentials (username/password)
        /// </summary>
        [Parameter(Mandatory = false)]
        public PSCredential Credentials { get; set; }

        /// <summary>
        /// Writes each administrator that passes the optional AccountSid and ReadOnly filters. The
        /// returned record carries the SDK status whether or not anything was written.
        /// </summary>
        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Get-LicAdministrator: Entry");
            WSLUser[] administratorList = null;
            string userName = Credentials == null ? null : Credentials.UserName;
            SecureString password = Credentials == null ? null : Credentials.Password;

            LicensingAdminStatus returnValue = Sdklogic.GetAdministrator(this.AdminAddress, CertHash, userName, password, out administratorList);
            // The list is walked only on success. A successful but empty list takes the else
            // branch and is logged with the returned status.
            if (returnValue == LicensingAdminStatus.Success && administratorList.Length > 0)
            {
                foreach (WSLUser administrator in administratorList)
                {
                    if (administrator != null)
                    {
                        //get sid of account, when possible
                        administrator.AccountSid = null;   // initialize by setting to null
                        Principal acct = null;
                        // Any failure in the domain lookup is swallowed and leaves AccountSid
                        // null, so filtering still runs for that entry.
                        try
                        {
                            if (administrator.AccountSid == null)
                            {
                                using (PrincipalContext domain = new PrincipalContext(System.DirectoryServices.AccountManagement.ContextType.Domain))
                                {
                                    // Group decides whether the lookup searches for a group or a
                                    // user by SAM account name. If no principal is found,
                                    // AccountSid stays null.
                                    acct = administrator.Group ? GroupPrincipal.FindByIdentity(domain, IdentityType.SamAccountName, administrator.Account) : UserPrincipal.FindByIdentity(domain, IdentityType.SamAccountName, administrator.Account);
                                    if (acct != null)
                                    {
                                        administrator.AccountSid = acct.Sid.ToString();
                                        acct.Dispose();
                                    }
                                }
                            }
                        }
                        catch (Exception)  
                        {
                            //do nothing, user not in domain
                        }

                        // When AccountSid is given, entries whose SID could not be resolved are
                        // null and never match, so they are skipped.
                        if (this.AccountSid != null && this.AccountSid != administrator.AccountSid)     // AccountSid must match when specified
                            continue;
                        if (this.ReadOnly.IsPresent && administrator.Permissions != PermissionLevel.ReadOnly)   // if read only is specified then administrator must be read only
                            continue;
                        this.WriteObject(administrator);
                    }
                }

                // The count is the full list length, including null entries and those dropped by
                // the filters.
                VerboseWriter(String.Format(CultureInfo.InvariantCulture, "Get-Administrator: Count is {0}", administratorList.Length));
            }
            else
            {
                VerboseWriter(String.Format(CultureInfo.InvariantCulture, "Get-LicAdministrator: Failed {0}", returnValue));
            }
            return ReturnRecord.CreateRecord(returnValue);
        }
    }
}
