/*
 * Holds a single PermissionLevel value, with no constructor logic.
 */
namespace Obrotro.Licensing.Admin.SDK
{
    public class WSLPermission
    {
        public PermissionLevel Permissions { get; set; }
    }

}
