// Stand-in for System.DirectoryServices.AccountManagement (Active Directory), which works on Windows only.
// Its directory is this machine's local accounts: the user with uid N in /etc/passwd has the SID S-1-22-1-N,
// the group with gid N in /etc/group the SID S-1-22-2-N.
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
        /// <summary>
        /// The context type is ignored and no store is opened here, unlike the real
        /// PrincipalContext, which binds to the local machine or a domain according to it.
        /// </summary>
        public PrincipalContext(ContextType contextType)
        {
        }

        public void Dispose()
        {
        }
    }

    public abstract class Principal : IDisposable
    {
        public string SamAccountName { get; private set; }

        public string Sid { get; private set; }

        /// <summary>A user or a group; a SID names only one of them</summary>
        public static Principal FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            return (Principal)UserPrincipal.FindByIdentity(context, identityType, identityValue) ?? GroupPrincipal.FindByIdentity(context, identityType, identityValue);
        }

        protected static T Find<T>(string accounts, string sidPrefix, IdentityType identityType, string identityValue) where T : Principal, new()
        {
            string name = identityValue.Substring(identityValue.IndexOf('\\') + 1);
            foreach (string[] entry in File.ReadLines(accounts).Select(line => line.Split(':')).Where(entry => entry.Length > 2))
            {
                string sid = sidPrefix + entry[2];
                if (identityType == IdentityType.Sid ? sid == identityValue : string.Equals(entry[0], name, StringComparison.OrdinalIgnoreCase))
                {
                    return new T { SamAccountName = entry[0], Sid = sid };
                }
            }

            return null;
        }

        public void Dispose()
        {
        }
    }

    public class UserPrincipal : Principal
    {
        public static new UserPrincipal FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            return Find<UserPrincipal>("/etc/passwd", "S-1-22-1-", identityType, identityValue);
        }
    }

    public class GroupPrincipal : Principal
    {
        public static new GroupPrincipal FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            return Find<GroupPrincipal>("/etc/group", "S-1-22-2-", identityType, identityValue);
        }
    }
}
