// Stand-in for System.DirectoryServices.AccountManagement (Active Directory), which works on Windows only.
// Its directory is this machine's local accounts in /etc/passwd: the account with uid N has the SID S-1-22-1-N.
using System.IO;
using System.Linq;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Machine,
        Domain,
        ApplicationDirectory
    }

    public enum IdentityType
    {
        SamAccountName,
        Name,
        UserPrincipalName,
        DistinguishedName,
        Sid,
        Guid
    }

    public class PrincipalContext : IDisposable
    {
        public PrincipalContext(ContextType contextType)
        {
        }

        public void Dispose()
        {
        }
    }

    public class UserPrincipal : IDisposable
    {
        private const string SidPrefix = "S-1-22-1-";

        public string SamAccountName { get; private set; }

        public string Sid { get; private set; }

        public static UserPrincipal FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            string name = identityValue.Substring(identityValue.IndexOf('\\') + 1);
            foreach (string[] entry in File.ReadLines("/etc/passwd").Select(line => line.Split(':')).Where(entry => entry.Length > 2))
            {
                string sid = SidPrefix + entry[2];
                if (identityType == IdentityType.Sid ? sid == identityValue : string.Equals(entry[0], name, StringComparison.OrdinalIgnoreCase))
                {
                    return new UserPrincipal { SamAccountName = entry[0], Sid = sid };
                }
            }

            return null;
        }

        public void Dispose()
        {
        }
    }
}
