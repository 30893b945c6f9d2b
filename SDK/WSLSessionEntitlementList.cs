/*
 * Copies a client entitlement list for one session. It keeps the SessionID and wraps each client
 * entitlement in a WSLEntitlement in array order. Entitlements must be a non-null array, because
 * its length is read first.
 */
namespace Obrotro.Licensing.Admin.SDK
{
    public class WSLSessionEntitlementList
    {
        public WSLSessionEntitlementList(WSL.SDK.Client.SessionEntitlementList entList)
        {
            this.SessionID = entList.SessionID;
            this.Entitlements = new WSLEntitlement[entList.Entitlements.GetLength(0)];
            int i = 0;
            foreach (WSL.SDK.Client.Entitlement ent in entList.Entitlements)
            {
                this.Entitlements[i++] = new WSLEntitlement(ent);
            }
        }
        public WSLEntitlement[] Entitlements { get; set; }
        public string SessionID { get; set; }

    }
}
