/*
 * Holds server and caller details as plain settable properties with no constructor logic:
 * versions, locale, host, user and permission level.
 */
using Obrotro.Licensing.Cmdlets;
using Obrotro.Licensing.Admin.SDK;


namespace Obrotro.Licensing.Admin.SDK
{
    public class WSLServerInfo
    {
        public string WSLVersion { get; set; }

        public string LSVersion { get; set; }

        public string Locale { get; set; }

        public string HostName { get; set; }

        public string HostIP { get; set; }

        public string UserName { get; set; }

        public string UserDomain { get; set; }

        public PermissionLevel Permissions { get; set; }

    }

}
