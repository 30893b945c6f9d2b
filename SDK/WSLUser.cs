/*
 * Describes an account with its AccountSid, a group flag and a permission level.
 */
using System;

namespace Obrotro.Licensing.Admin.SDK
{

    public class WSLUser
    {
        public string Account { get; set; }
        public string AccountSid { get; set; }
        public Boolean Group { get; set; }
        public PermissionLevel Permissions { get; set; }
    }
}
